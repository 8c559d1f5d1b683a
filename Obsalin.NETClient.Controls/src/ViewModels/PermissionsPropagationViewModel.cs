using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Writes the changed permissions of an archive folder and passes them on to its sub entries:
    /// not at all, only the differences between the old and the new permissions, or all of them.
    /// Runs in the background and raises PropagationDone when finished.
    /// </summary>
    public class PermissionsPropagationViewModel
    {
        private const int BlockSize = 500;

        private readonly FWConnection _connection;
        private readonly AclItem[] _originalAclItems;
        private readonly AclItem[] _newAclItems;
        private readonly Sord _rootArchiveEntry;
        private readonly bool _propagateOnFolders;
        private readonly bool _propagateOnDocuments;

        /// <param name="connection">Connection to the archive.</param>
        /// <param name="originalAclItems">Permissions of the folder before the change.</param>
        /// <param name="newAclItems">Permissions of the folder after the change.</param>
        /// <param name="rootArchiveEntry">The folder.</param>
        /// <param name="propagateOnFolders">True to pass the permissions on to sub folders.</param>
        /// <param name="propagateOnDocuments">True to pass the permissions on to documents.</param>
        public PermissionsPropagationViewModel(FWConnection connection, AclItem[] originalAclItems, AclItem[] newAclItems, Sord rootArchiveEntry,
                                               bool propagateOnFolders, bool propagateOnDocuments)
        {
            _connection = connection;
            _originalAclItems = originalAclItems ?? new AclItem[0];
            _newAclItems = newAclItems ?? new AclItem[0];
            _rootArchiveEntry = rootArchiveEntry;
            _propagateOnFolders = propagateOnFolders;
            _propagateOnDocuments = propagateOnDocuments;
        }

        public event EventHandler<PermissionsPropagationEventArgs> PropagationDone;

        public void PropagatePermissionsOnlyOnRootArchiveEntry()
        {
            Run(() => true);
        }

        public void PropagatePermissionDifferencesOnSubEntries()
        {
            Run(() => ApplyOnSubEntries(acl => ApplyDifferences(acl, _originalAclItems, _newAclItems)));
        }

        public void PropagateArchiveEntryPermissionsOnSubEntries()
        {
            Run(() => ApplyOnSubEntries(acl => _newAclItems.Select(a => new AclItem(a)).ToArray()));
        }

        /// <summary>
        /// Gives the permissions of a sub entry with the differences between the old and the new
        /// permissions of the folder applied: lines the folder lost are removed, lines it got or
        /// whose rights changed are set; other lines of the sub entry stay.
        /// </summary>
        public static AclItem[] ApplyDifferences(AclItem[] aclOfSubEntry, AclItem[] originalAclItems, AclItem[] newAclItems)
        {
            var result = (aclOfSubEntry ?? new AclItem[0]).Select(a => new AclItem(a)).ToList();
            foreach (var removed in originalAclItems.Where(o => !newAclItems.Any(n => SameHolder(n, o))))
            {
                result.RemoveAll(a => SameHolder(a, removed));
            }
            foreach (var changed in newAclItems.Where(n => !originalAclItems.Any(o => SameHolder(n, o) && o.access == n.access)))
            {
                result.RemoveAll(a => SameHolder(a, changed));
                result.Add(new AclItem(changed));
            }
            return result.ToArray();
        }

        private static bool SameHolder(AclItem a, AclItem b)
        {
            return a.id == b.id && a.type == b.type;
        }

        private void Run(Func<bool> propagation)
        {
            Task.Run(() =>
            {
                bool successful = false;
                Exception error = null;
                try
                {
                    _rootArchiveEntry.aclItems = _newAclItems.Select(a => new AclItem(a)).ToArray();
                    _connection.Ix.checkinSord(_rootArchiveEntry, SordC.mbAll, LockC.NO);
                    successful = propagation();
                }
                catch (Exception ex)
                {
                    this.LogError("Passing on the permissions of an archive folder failed.", ex);
                    error = ex;
                }
                PropagationDone?.Invoke(this, new PermissionsPropagationEventArgs(successful, error != null));
            });
        }

        /// <summary>
        /// Writes the permissions to every sub entry; gives false if an entry could not be written.
        /// </summary>
        private bool ApplyOnSubEntries(Func<AclItem[], AclItem[]> newAclOf)
        {
            var findInfo = new FindInfo { findChildren = new FindChildren { parentId = _rootArchiveEntry.id.ToString(), endLevel = -1, mainParent = true } };
            var subEntries = new List<Sord>();
            var result = _connection.Ix.findFirstSords(findInfo, BlockSize, SordC.mbAll);
            try
            {
                subEntries.AddRange(result.sords ?? new Sord[0]);
                while (result.moreResults)
                {
                    result = _connection.Ix.findNextSords(result.searchId, subEntries.Count, BlockSize, SordC.mbAll);
                    subEntries.AddRange(result.sords ?? new Sord[0]);
                }
            }
            finally
            {
                if (result.searchId != null)
                {
                    _connection.Ix.findClose(result.searchId);
                }
            }

            bool successful = true;
            foreach (var sord in subEntries)
            {
                bool isDocument = sord.type >= Obsalin.NETClient.Common.IndexServerFW.Content.FWContentClassFactory.FIRST_DOCUMENT_TYPE;
                if (isDocument ? !_propagateOnDocuments : !_propagateOnFolders)
                {
                    continue;
                }
                try
                {
                    sord.aclItems = newAclOf(sord.aclItems);
                    _connection.Ix.checkinSord(sord, SordC.mbAll, LockC.NO);
                }
                catch (Exception ex)
                {
                    this.LogError($"Passing on the permissions to archive entry {sord.id} failed.", ex);
                    successful = false;
                }
            }
            return successful;
        }
    }

    /// <summary>
    /// Result of passing on permissions.
    /// </summary>
    public class PermissionsPropagationEventArgs : EventArgs
    {
        public PermissionsPropagationEventArgs(bool successfullyPropagated, bool exceptionOccuredWhilePropagation)
        {
            SuccessfullyPropagated = successfullyPropagated;
            ExceptionOccuredWhilePropagation = exceptionOccuredWhilePropagation;
        }

        public bool SuccessfullyPropagated { get; }

        public bool ExceptionOccuredWhilePropagation { get; }
    }
}
