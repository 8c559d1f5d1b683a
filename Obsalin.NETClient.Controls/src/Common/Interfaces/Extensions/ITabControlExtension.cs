/*
 * Declares a disposable tab extension identified by a Guid that supplies UIElements for its header
 * and content.
 */
using System;
using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Extensions
{
    public interface ITabControlExtension : IDisposable
    {
        Guid Id { get; }
        UIElement Header { get; }
        UIElement Control { get; }
    }
}
