/*
 * Call Initialize before the lookups. GetAppInfoFor and GetFocusedViewFor take any FWSord, so
 * documents and folders are handled alike.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Preview;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using log4net;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
    public interface IArchiveEntryViewOptionsService : IDisposable
    {
        bool IsInitialized { get; }
        bool IsDisposed { get; }
        void Initialize();

        WebAppInfo GetAppInfoFor(FWSord archiveEntry);
        ClientInfoViewFocus GetFocusedViewFor(FWSord archiveEntry);

        /// <summary>
        /// Resets archive entry app user preferences to default state
        /// </summary>
        void Reset();
    }
}
