/*
 * Wraps an FWSord subtype as Core, and the out parameter lets an IArchiveEntry<FWDocument> be
 * passed where an IArchiveEntry<FWSord> is expected.
 */
using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Archive.Entries;

public interface IArchiveEntry<out T> : INotifyPropertyChanged, IDisposable where T : FWSord
{
    T Core { get; }

    bool IsDisposed { get; }
}
