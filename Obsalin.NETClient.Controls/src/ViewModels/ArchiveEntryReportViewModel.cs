/*
 * Reads the whole report history of one archive entry from the index server into an observable
 * list. Initialize stores the entry and business layer and then calls Load. Load opens a search
 * with findFirstReportInfos and pages with findNextReportInfos while moreResults is set. It closes
 * the search id in a finally block and only then fills ReportEntries.
 */
using System.Collections.ObjectModel;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// The report (history of actions) of one archive entry, read from the index server.
    /// </summary>
    public class ArchiveEntryReportViewModel
    {
        private const int BlockSize = 200;

        public IBusinessLayer BusinessLayer { get; private set; }

        public FWSord ArchiveEntry { get; private set; }

        public ObservableCollection<ReportInfo> ReportEntries { get; } = new ObservableCollection<ReportInfo>();

        public void Initialize(FWSord archiveEntry, IBusinessLayer businessLayer)
        {
            ArchiveEntry = archiveEntry;
            BusinessLayer = businessLayer;
            Load();
        }

        /// <summary>
        /// Reads all report entries of the archive entry, block by block.
        /// </summary>
        public void Load()
        {
            // Cleared before any server call, so if a call throws, ReportEntries stays empty
            // rather than half filled.
            ReportEntries.Clear();
            var ix = ArchiveEntry.Conn.Ix;
            var result = ix.findFirstReportInfos(new FindReportInfo { objId = ArchiveEntry.Id.ToString() }, BlockSize);
            var entries = (result.reportInfos ?? new ReportInfo[0]).ToList();
            try
            {
                while (result.moreResults)
                {
                    // The second argument is the offset of the next block, so entries.Count moves
                    // it forward: after two full blocks of 200 the next call asks from 400.
                    result = ix.findNextReportInfos(result.searchId, entries.Count, BlockSize);
                    entries.AddRange(result.reportInfos ?? new ReportInfo[0]);
                }
            }
            finally
            {
                // Runs even when a next-block call throws, so the server-side search is closed on
                // both paths.
                if (result.searchId != null)
                {
                    ix.findClose(result.searchId);
                }
            }

            foreach (var entry in entries)
            {
                ReportEntries.Add(entry);
            }
        }
    }
}
