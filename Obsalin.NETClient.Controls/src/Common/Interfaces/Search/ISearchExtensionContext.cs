/*
 * Declares a disposable context that notifies property changes and gives search extensions the
 * business layer, the search view model and the archive management view model.
 */
using System.ComponentModel;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels;
using System;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Search
{
    public interface ISearchExtensionContext : INotifyPropertyChanged, IDisposable
    {
        IBusinessLayer BusinessLayer { get; }

        SearchViewModel SearchViewModel { get; }

        ArchivManagementViewModel ArchiveManagementViewModel { get; }
    }
}
