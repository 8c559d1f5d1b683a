/*
 * Start takes an interval and runs the service until Stop; each automatic check-in is reported
 * through DocumentCheckedIn, and IsRunning shows the state.
 */
using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using log4net;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services;

public interface IAutomaticallyCheckInService : INotifyPropertyChanged, IDisposable
{
    event EventHandler<AutomaticallyCheckInServiceEventArgs> DocumentCheckedIn;
    bool IsDisposed { get; }

    bool IsRunning { get; }

    void Start(int interval);
    void Stop();
}
