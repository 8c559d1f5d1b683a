/*
 * An archive entry whose Core is an FWDocument, adding File as a string; because IArchiveEntry is
 * covariant, it also serves as an IArchiveEntry<FWSord>.
 */
using System;
using System.ComponentModel;
using System.IO;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.Wrapper;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.Interfaces.Archive.Entries;

public interface IArchiveDocument : IArchiveEntry<FWDocument>, INotifyPropertyChanged, IDisposable
{
    string File { get; }
}
