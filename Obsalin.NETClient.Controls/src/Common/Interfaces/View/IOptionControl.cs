/*
 * Declares a disposable option control that notifies property changes, exposes a WPF control, and
 * is initialized with a business layer and an optional IOption.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
    public interface IOptionControl : INotifyPropertyChanged, IDisposable
    {
        Control Control { get; }

        /// <summary>
        /// option defaults to null, so callers may initialize the control without an option.
        /// </summary>
        void Initialize(IBusinessLayer businessLayer, IOption option = null);
    }
}
