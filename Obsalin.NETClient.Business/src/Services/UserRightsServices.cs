using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.IX;

namespace Obsalin.NETClient.Business.Services
{

    /// <summary>
    /// Provides checks of user rights.
    /// </summary>
    public partial class UserRightsServices : IUserRightsServices
    {

        #region [- Constants [Private] -]

        private const int ReadAccess = 1;

        private const int WriteAccess = 2;

        private const int DeleteAccess = 4;

        private const int EditAccess = 8;

        private const int EditFolderAccess = 16;

        #endregion

        #region [- Constructors [Public]-]

        /// <summary>
        /// Initializes a new instance of the <see cref="UserRightsServices"/> class.
        /// </summary>
        public UserRightsServices()
        {
            
        }

        #endregion

        #region [- Properties [Public] -]

        /// <summary>
        /// Return true if user has the right to start a workflow.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has start workflow right; otherwise, <c>false</c>.
        /// </value>
        public bool HasStartWorkflowRight => IsSetInUserRightsFlags(256);

        /// <summary>
        /// Gets a value indicating whether this instance has delete document right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has delete document right; otherwise, <c>false</c>.
        /// </value>
        public bool HasDeleteDocumentRight => this.IsSetInUserRightsFlags(512);

        /// <summary>
        /// Gets a value indicating whether this instance has delete doc version right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has delete doc version right; otherwise, <c>false</c>.
        /// </value>
        public bool HasDeleteDocVersionRight => this.IsSetInUserRightsFlags(268435456);

        /// <summary>
        /// Gets a value indicating whether this instance has delete structure right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has delete structure right; otherwise, <c>false</c>.
        /// </value>
        public bool HasDeleteStructureRight => this.IsSetInUserRightsFlags(1024);

        /// <summary>
        /// Gets a value indicating whether this instance has edit structure right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has edit structure right; otherwise, <c>false</c>.
        /// </value>
        public bool HasEditStructureRight => this.IsSetInUserRightsFlags(4);

        /// <summary>
        /// Gets a value indicating whether this instance has document file access rights.
        /// </summary>
        /// <value><c>true</c> if this instance has document file access rights; otherwise, <c>false</c>.</value>
        public bool HasDocumentFileAccessRight => this.IsSetInUserRightsFlags(1073741824);

        /// <summary>
        /// Gets a value indicating whether this instance has edit document right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has edit document right; otherwise, <c>false</c>.
        /// </value>
        public bool HasEditDocumentRight => this.IsSetInUserRightsFlags(8);

        /// <summary>
        /// Gets a value indicating whether this instance has right to change doc mask of already existing entry in archive.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has right to change doc mask of already existing entry in archive; otherwise, <c>false</c>.
        /// </value>
        public bool HasRightToChangeDocMaskOfAlreadyExistingEntryInArchive => this.IsSetInUserRightsFlags(16777216);

        /// <summary>
        /// Gets a value indicating whether this instance has change expiry date right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has change expiry date right; otherwise, <c>false</c>.
        /// </value>
        public bool HasChangeExpiryDateRight => this.IsSetInUserRightsFlags(131072);

        /// <summary>
        /// Gets a value indicating whether this instance has change revision level right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has change revision level right; otherwise, <c>false</c>.
        /// </value>
        public bool HasChangeRevisionLevelRight => this.IsSetInUserRightsFlags(32);

        /// <summary>
        /// Gets a value indicating whether this instance has change permissions right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has change permissions right; otherwise, <c>false</c>.
        /// </value>
        public bool HasChangePermissionsRight => this.IsSetInUserRightsFlags(2097152);

        /// <summary>
        /// Gets a value indicating whether this instance has keyword list edit right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has keyword list edit right; otherwise, <c>false</c>.
        /// </value>
        public bool HasEditKeywordListsRight => this.IsSetInUserRightsFlags(262144);

        /// <summary>
        /// Gets a value indicating whether this instance has import right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has import right; otherwise, <c>false</c>.
        /// </value>
        public bool HasImportRight => this.IsSetInUserRightsFlags(8192);

        /// <summary>
        /// Gets a value indicating whether this instance has export right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has export right; otherwise, <c>false</c>.
        /// </value>
        public bool HasExportRight => this.IsSetInUserRightsFlags(16384);

        /// <summary>
        /// Gets a value indicating whether this instance has right to change password.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has right to change password; otherwise, <c>false</c>.
        /// </value>
        public bool HasChangePasswordRight => this.IsSetInUserRightsFlags(16);

        /// <summary>
        /// Gets a value indicating whether this instance has edit replication sets right.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has edit replication sets right; otherwise, <c>false</c>.
        /// </value>
        public bool HasEditReplicationSetsRight => this.IsSetInUserRightsFlags(1048576);

        /// <summary>
        /// Gets a value indicating whether this instance has administrator rights.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has administrator rights; otherwise, <c>false</c>.
        /// </value>
        public bool HasAdminRights => this.IsSetInUserRightsFlags(1);

        /// <summary>
        /// Gets a value indicating whether this instance has right to edit scan settings.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has edit scan settings right; otherwise, <c>false</c>.
        /// </value>
        public bool HasEditScanSettingsRight => this.IsSetInUserRightsFlags(8388608);

        /// <summary>
        /// Gets a value indicating whether this instance has ignorance to user rights case show all archive entries.
        /// </summary>
        /// <value>
        /// <c>true</c> if the given user ignore user rights while "showing all archive entries"; otherwise, <c>false</c>.
        /// </value>
        public bool IgnoreUserRightsShowAllArchiveEntries => this.IsSetInUserRightsFlags(4194304);

        /// <summary>
        /// Gets a value indicating whether this instance has right to limited user client.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has right to limited user client; otherwise, <c>false</c>.
        /// </value>
        public bool HasOnlyRightToUseLimitedClient => this.IsSetInUserRightsFlags2(128);

        #endregion

        #region [- Methods [Public] -]

        /// <summary>
        /// Return true if the specified user has the specified right.
        /// </summary>
        /// <param name="userFlags"></param>
        /// <param name="flag">Right to controll, Pls. notice:In version 11 it is not ensured using editInfo that the member UserInfo.Flags was loaded during getUserInfo(id="-1"). This method works for the currently loggedd in user only.</param>
        /// <returns><c>true</c> if [has right] [the specified user flags]; otherwise, <c>false</c>.</returns>
        public virtual bool HasRight(int userFlags, int flag)
        {
            return (userFlags & flag) != 0;
        }

        /// <summary>
        /// Tests if the given user has a specific user right on a specific archive entry.
        /// </summary>
        /// <param name="archiveEntry">The archive entry.</param>
        /// <param name="user">The user</param>
        /// <param name="right">The right</param>
        /// <returns><c>true</c> if the given user has the given user right, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">archiveEntry</exception>
        public virtual bool HasUserRightOn(FWSord archiveEntry, UserInfo user, int right)
        {
            return HasUserRight(archiveEntry.AclItems, user, right);
        }

        /// <summary>
        /// Tests if the given user has a specific user right on a specific <see cref="AclItem"/>.
        /// </summary>
        /// <param name="aclItems">The acl items.</param>
        /// <param name="user">The user.</param>
        /// <param name="right">The right.</param>
        /// <returns><c>true</c> if the given user has the given user right, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// aclItems
        /// or
        /// user
        /// </exception>
        public bool HasUserRight(FWAclItems aclItems, UserInfo user, int right)
        {
            return HasUserRight(aclItems.Items, user, right);
        }

        /// <summary>
        /// Tests if the given user has a specific user right on a specific <see cref="AclItem"/>.
        /// </summary>
        /// <param name="aclItems">The acl items.</param>
        /// <param name="user">The user.</param>
        /// <param name="right">The right.</param>
        /// <returns><c>true</c> if the given user has the given user right, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// aclItems
        /// or
        /// user
        /// </exception>
        public bool HasUserRight(IEnumerable<AclItem> aclItems, UserInfo user, int right)
        {
            if (aclItems == null)
            {
                throw new ArgumentNullException("aclItems");
            }

            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            IReadOnlyList<int> ids = BusinessLayer.UserService.GetGroupIdsRecursive(user);
            var hashSet = new HashSet<int>(ids);
            hashSet.Add(user.id);

            foreach (var aclItem in aclItems)
            {
                if (this.HasRight(aclItem.access, right) && hashSet.Contains(aclItem.id))
                {
                    if (aclItem.andGroups == null)
                    {
                        return true;
                    }

                    var idNames = aclItem.andGroups.Select((group) => group.id);
                    if (hashSet.IsSupersetOf(idNames))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests if the user has the right to read the given archive entry.
        /// </summary>
        /// <param name="archiveEntry">The archive entry.</param>
        /// <returns><c>true</c> if the user has the right to read the archive entry, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">archiveEntry</exception>
        public virtual bool HasUserRightReadOn(FWSord archiveEntry)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            return HasRight(archiveEntry.Core.access, ReadAccess);
        }

        /// <summary>
        /// Tests if the user has the right to write on the given archive entry.
        /// </summary>
        /// <param name="archiveEntry">The archive entry.</param>
        /// <returns><c>true</c> if the user has the right to write on the archive entry, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">archiveEntry</exception>
        public virtual bool HasUserRightWriteOn(FWSord archiveEntry)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            return HasRight(archiveEntry.Core.access, WriteAccess);
        }

        /// <summary>
        /// Tests if the user has the right to delete the given archive entry.
        /// </summary>
        /// <param name="archiveEntry">The archive entry.</param>
        /// <returns><c>true</c> if the user has the right to delete the archive entry, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">archiveEntry</exception>
        public virtual bool HasUserRightDeleteOn(FWSord archiveEntry)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            return HasRight(archiveEntry.Core.access, DeleteAccess);
        }

        /// <summary>
        /// Tests if the user has the right to edit the document on the archive entry.
        /// </summary>
        /// <param name="archiveEntry">The archive entry.</param>
        /// <returns><c>true</c> if the user has the right to edit the document, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">archiveEntry</exception>
        public virtual bool HasUserRightEditDocumentOn(FWSord archiveEntry)
        {
            if (archiveEntry == null)
            {
                throw new ArgumentNullException("archiveEntry");
            }

            return HasRight(archiveEntry.Core.access, EditAccess);
        }

        /// <summary>
        /// Tests if the user has the right to edit the folder entries on the folder archive entry.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns><c>true</c> if the user has the right to edit the folder entries, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">folder</exception>
        public virtual bool HasUserRightEditFolderEntriesOn(FWSord folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            if (!(folder is FWFolder))
            {
                return false;
            }

            return HasRight(folder.Core.access, EditFolderAccess);
        }

        /// <summary>
        /// Tests if the use has necessary rights to access the given archive entry.
        /// </summary>
        /// <param name="archiveEntry">The archive entry.</param>
        /// <param name="functionToExecute">The function to execute.</param>
        /// <param name="type">The type of the archive entry.</param>
        /// <returns><c>true</c> if the user has the required user right (rights), otherwise <c>false</c>.</returns>
        public virtual bool HasUserRightToExecuteFunctionFor(FWSord archiveEntry, Functions functionToExecute, ArchiveElementTypes type = ArchiveElementTypes.Unspecified)
        {
            if (RightFunctionsOfCommands.TryGetValue(functionToExecute, out UserRightFunctions mappedFunction))
                return HasUserRightToExecuteFunctionFor(archiveEntry, mappedFunction, type);

            // Other commands are checked under the rights function of the same name (case and
            // underscores aside: CheckIn is Check_in).
            string name = functionToExecute.ToString();
            foreach (UserRightFunctions rightFunction in Enum.GetValues(typeof(UserRightFunctions)))
            {
                if (string.Equals(rightFunction.ToString().Replace("_", string.Empty), name, StringComparison.OrdinalIgnoreCase))
                    return HasUserRightToExecuteFunctionFor(archiveEntry, rightFunction, type);
            }
            return false;
        }

        /// <summary>
        /// Commands whose right is the one of a rights function of another name.
        /// </summary>
        private static readonly Dictionary<Functions, UserRightFunctions> RightFunctionsOfCommands = new Dictionary<Functions, UserRightFunctions>
        {
            { Functions.AddArchiveEntry, UserRightFunctions.New },
            { Functions.CreateFolder, UserRightFunctions.New },
            { Functions.AddDocVersion, UserRightFunctions.Check_in },
            { Functions.CancelChangesOnCheckedOutDocumentFunction, UserRightFunctions.Check_in },
            { Functions.ChangeSortOrder, UserRightFunctions.Modify },
            { Functions.MapAndAddLink, UserRightFunctions.Modify },
            { Functions.Delete, UserRightFunctions.Remove },
            { Functions.DocumentAccess, UserRightFunctions.View },
            { Functions.DocumentMail, UserRightFunctions.View },
            { Functions.SendToSmtpAddress, UserRightFunctions.View },
            { Functions.EditUserPermissions, UserRightFunctions.Permissions },
            { Functions.Print, UserRightFunctions.View },
            { Functions.ToClipboard, UserRightFunctions.New },
            { Functions.DocumentVersionManagement, UserRightFunctions.Modify },
            { Functions.Indexing, UserRightFunctions.ChangeIndex },
        };

        /// <summary>
        /// Tests if the use has necessary rights to execute the given rights function on the archive entry.
        /// </summary>
        public virtual bool HasUserRightToExecuteFunctionFor(FWSord archiveEntry, UserRightFunctions functionToExecute, ArchiveElementTypes type = ArchiveElementTypes.Unspecified)
        {
            if (archiveEntry == null)
            {
                return false;
            }

            try
            {
                Sord sord = DataBase.IXConnection.Ix.checkoutSord(archiveEntry.Id.ToString(CultureInfo.InvariantCulture), new SordZ(1099511627776L), LockC.NO);

                int access = sord.access;
                switch (functionToExecute)
                {
                    case UserRightFunctions.Action:
                        return HasRight(access, EditFolderAccess) && HasEditStructureRight && type == ArchiveElementTypes.Folder;
                    case UserRightFunctions.AssignWorkflow:
                    case UserRightFunctions.Check_out:
                    case UserRightFunctions.Check_in:
                    case UserRightFunctions.Checkin:
                    case UserRightFunctions.History:
                    case UserRightFunctions.Lock:
                    case UserRightFunctions.Unlock:
                        {
                            return HasRight(access, EditFolderAccess) && (!type.IncludesFolders() || HasEditStructureRight) && (!type.IncludesDocuments() || HasEditDocumentRight);
                        }

                    case UserRightFunctions.New:
                        {
                            return HasRight(access, EditFolderAccess) && HasEditDocumentRight;
                        }

                    case UserRightFunctions.ChangeDocMask:
                        {
                            return HasEditDocumentRight && HasRight(access, ReadAccess) && HasRight(access, EditAccess) && type == ArchiveElementTypes.Document;
                        }

                    case UserRightFunctions.ChangeIndex:
                        {
                            if (archiveEntry.IsDocument())
                            {
                                return HasEditDocumentRight && HasRight(access, EditAccess);
                            }
                            else
                            {
                                return HasEditDocumentRight && HasEditStructureRight;
                            }
                        }

                    case UserRightFunctions.Copy:
                        {
                            return HasEditDocumentRight && type == ArchiveElementTypes.Document;
                        }

                    case UserRightFunctions.CreateOf:
                        {
                            return true;
                        }

                    case UserRightFunctions.DeleteAllVersions:
                        {
                            return HasRight(access, ReadAccess) && type == ArchiveElementTypes.Document;
                        }

                    case UserRightFunctions.DisplayAfterStoring:
                        {
                            return HasRight(access, ReadAccess);
                        }

                    case UserRightFunctions.Modify:
                    case UserRightFunctions.ReadWrite:
                        {
                            return HasEditDocumentRight && HasRight(access, EditAccess);
                        }

                    case UserRightFunctions.Move:
                        {
                            if (archiveEntry.IsDocument())
                            {
                                return HasRight(access, WriteAccess) && HasEditDocumentRight;
                            }
                            else
                            {
                                return HasRight(access, WriteAccess) && HasEditStructureRight;
                            }
                        }

                    case UserRightFunctions.Permissions:
                        {
                            return HasRight(access, WriteAccess) && (HasChangePermissionsRight || HasAdminRights);
                        }

                    case UserRightFunctions.Remove:
                        {
                            if (archiveEntry.IsDocument())
                            {
                                return HasRight(access, DeleteAccess) && HasDeleteDocumentRight;
                            }
                            else
                            {
                                return HasRight(access, DeleteAccess) && HasDeleteStructureRight;
                            }
                        }

                    case UserRightFunctions.RemoveVersion:
                        {
                            return HasEditDocumentRight && HasDeleteDocVersionRight && HasRight(access, WriteAccess) && HasRight(access, EditAccess);
                        }

                    case UserRightFunctions.Properties:
                        {
                            return HasRight(access, ReadAccess);
                        }

                    case UserRightFunctions.SearchHigherObject:
                        {
                            return HasEditDocumentRight && HasRight(access, WriteAccess) && HasRight(access, EditAccess);
                        }

                    case UserRightFunctions.ShowIndex:
                        {
                            return HasRight(access, ReadAccess);
                        }

                    case UserRightFunctions.View:
                        {
                            return HasRight(access, ReadAccess);
                        }

                    case UserRightFunctions.ViewLog:
                    case UserRightFunctions.Watchdog:
                        {
                            return HasRight(access, ReadAccess);
                        }

                    case UserRightFunctions.PDFExport:
                        {
                            return HasRight(access, ReadAccess);
                        }

                    case UserRightFunctions.Programm:
                        {
                            return HasRight(access, ReadAccess);
                        }

                    case UserRightFunctions.EditKeywords:
                        {
                            return HasEditDocumentRight && HasRight(access, WriteAccess);
                        }

                    case UserRightFunctions.ShowInArchiveStructure:
                        {
                            return HasRight(access, EditFolderAccess) && (!type.IncludesFolders() || HasEditStructureRight);
                        }

                    case UserRightFunctions.HelpIndexSearch:
                        {
                            return HasRight(access, EditFolderAccess);
                        }

                    case UserRightFunctions.MoveAll:
                        {
                            return HasUserRightWriteOn(archiveEntry) && HasEditStructureRight;
                        }
                }

                return false;
            }
            catch (Exception exception)
            {
                this.LogError("While checking if user has necessary rights for a specific user action an error has occured.", exception);
                return false;
            }
        }

        /// <summary>
        /// Determines whether this instance [can user access on] the specified directory.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <returns><c>true</c> if this instance [can user access on] the specified directory; otherwise, <c>false</c>.</returns>
        public virtual FunctionResult<bool, Exception> CanUserAccessOn(string directory)
        {
            var result = new FunctionResult<bool, Exception> { IsSuccessfullyExecuted = true, Result = true };
            FileStream fileStream = null;
            string fileName = string.Format("{0}\\{1}", directory, string.Format("access_test_{0}{1}", Guid.NewGuid().ToString(), "_.txt"));

            this.LogDebug("Prooving if user has neccessary rights to access on a given directory ...");
            try
            {
                if (directory == null)
                {
                    throw new ArgumentNullException("directory");
                }

                if (!Directory.Exists(directory))
                {
                    throw new InvalidOperationException("User has no access on given directory. Directory could not be found or does not exists.");
                }

                Directory.GetFiles(path: directory);
                fileStream = File.Create(fileName);
                this.LogDebug("Actually user has neccessary rights to access on a specific directory ...");
            }
            catch (UnauthorizedAccessException executionException)
            {
                result.Exception = executionException;
                result.Result = false;
                this.LogDebug("While prooving if user has neccessary rights to access on specific directory following error has occured: " + executionException.ToString());
            }
            catch (ArgumentException executionException)
            {
                result.Exception = executionException;
                result.Result = false;
                this.LogDebug("While prooving if user has neccessary rights to access on specific directory following error has occured: " + executionException.ToString());
            }
            catch (DirectoryNotFoundException executionException)
            {
                result.Exception = executionException;
                result.Result = false;
                this.LogDebug("While prooving if user has neccessary rights to access on specific directory following error has occured: " + executionException.ToString());
            }
            catch (Exception executionException)
            {
                result.Exception = executionException;
                result.Result = false;
                this.LogDebug("While prooving if user has neccessary rights to access on specific directory following error has occured: " + executionException.ToString());
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }

                try
                {
                    if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                    {
                        var file = new FileInfo(fileName);
                        if (file.Exists)
                        {
                            file.Attributes = FileAttributes.Normal;
                            file.Delete();
                        }
                    }
                }
                catch (Exception executionException)
                {
                    this.LogError("Deleting access test file failed., Following error has occured.", executionException);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if the given user has access to the given folder path.
        /// </summary>
        /// <param name="path"><see cref="IdPath"/> to the folder.</param>
        /// <returns><c>true</c> if every entry of the path can be read, otherwise <c>false</c>.</returns>
        public bool CheckAccessPath(IdPath path)
        {
            return CheckAccessPathAsync(path, CancellationToken.None).Result;
        }

        /// <summary>
        /// Checks if the given user has access to the given folder path.
        /// </summary>
        /// <param name="path"><see cref="IdPath"/> to the folder.</param>
        /// <param name="token">A cancellation token to abort any pending operation.</param>
        /// <returns><c>true</c> if every entry of the path can be read, otherwise <c>false</c>.</returns>
        public async Task<bool> CheckAccessPathAsync(IdPath path, CancellationToken token)
        {
            if (this.DataBase?.IXConnection == null)
            {
                throw new InvalidOperationException("Cannot check the access to a path without an ix connection.");
            }

            this.LogDebug($"Verifying if the user can access the path {path}");

            if (this.IgnoreUserRightsShowAllArchiveEntries)
            {
                return true;
            }

            var calls = new List<IxTask<EditInfo>>(path.Length);
            foreach (var id in path)
            {
                var task = new IxTask<EditInfo>();
                this.DataBase.IXConnection.Ix.checkoutSord(id.ToString(), EditInfoC.mbOnlyId, EloixClient.IndexServer.LockC.NO, task.SetAsyncResult);
                calls.Add(task);
            }

            token.ThrowIfCancellationRequested();

            foreach (var task in calls)
            {
                try
                {
                    await task.GetResult(token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Proofs if the given user (or his groups) to have a defined access described in the given <see cref="AclItem">items</see>.
        /// </summary>
        /// <param name="aclItems">The ACL items.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="access">The access.</param>
        /// <returns>A value indicating whether the given user has the right to reach for the given access.</returns>
        public virtual bool HasUserAccess(IEnumerable<AclItem> aclItems, int userId, int access)
        {
            var result = false;
            try
            {
                var aclItemsIsNotNull = aclItems != null;
                var userInfoItemisNotNull = this.BusinessLayer != null && this.BusinessLayer.UserService != null;

                if (aclItemsIsNotNull && userInfoItemisNotNull)
                {
                    var showAllArchiveEntriesForThisUser = this.IsSetInUserRightsFlags(4194304, userId);
                    if (showAllArchiveEntriesForThisUser)
                    {
                        result = true;
                    }
                    else
                    {
                        var ids = this.BusinessLayer.UserService.GetGroupIdsRecursive(userId);
                        var idList = new List<int>(ids);
                        idList.Add(userId);

                        foreach (var item in aclItems)
                        {
                            if ((item.access & access) != 0)
                            {
                                var foundItem = false;
                                foreach (var id in idList)
                                {
                                    if (item.id == id)
                                    {
                                        foundItem = true;
                                        if (item.andGroups != null)
                                        {
                                            break;
                                        }

                                        result = true;
                                        break;
                                    }
                                }

                                if (item.andGroups != null && foundItem)
                                {
                                    var hasAllGroups = true;
                                    foreach (var idName in item.andGroups)
                                    {
                                        var isFound = false;
                                        foreach (var id in idList)
                                        {
                                            if (idName.id == id)
                                            {
                                                isFound = true;
                                                break;
                                            }
                                        }

                                        if (isFound == false)
                                        {
                                            hasAllGroups = false;
                                            break;
                                        }
                                    }

                                    if (hasAllGroups)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }

                            if (result)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError($"An error occured while checking access for user with id {userId}: ", ex);
            }

            return result;
        }

        /// <summary>
        /// Determines whether [has user limited client rights] [the specified user identifier].
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        public bool HasUserLimitedClientRights(int userId)
        {
            return this.IsSetInUserRightsFlags2(128, userId);
        }

        /// <summary>
        /// Verifies if rights for user are set with given flag.
        /// </summary>
        /// <param name="flag">Flag enum.</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns>Returns true if with user has given flag set.</returns>
        protected virtual bool IsSetInUserRightsFlags(int flag, int userId = -1)
        {
            try
            {
                UserInfo userInfo = null;
                if (this.BusinessLayer != null && this.BusinessLayer.UserService != null)
                {
                    if (userId == -1)
                    {
                        userInfo = this.BusinessLayer.UserService.CurrentUser;
                    }
                    else
                    {
                        userInfo = this.BusinessLayer.UserService.GetUser(userId);
                    }
                }

                return userInfo != null && (userInfo.flags & flag) != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Verifies if rights for user are set with given flag.
        /// </summary>
        /// <param name="flag">Flag enum.</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns>Returns true if with user has given flag set.</returns>
        protected virtual bool IsSetInUserRightsFlags2(int flag, int userId = -1)
        {
            try
            {
                UserInfo userInfo = null;
                if (this.BusinessLayer != null && this.BusinessLayer.UserService != null)
                {
                    if (userId == -1)
                    {
                        userInfo = this.BusinessLayer.UserService.CurrentUser;
                    }
                    else
                    {
                        userInfo = this.BusinessLayer.UserService.GetUser(userId);
                    }
                }

                return userInfo != null && (userInfo.flags2 & flag) != 0;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region [- Properties[Public] -]

        /// <summary>
        /// Gets or sets the business layer.
        /// </summary>
        /// <value>The business layer.</value>
        public IBusinessLayer BusinessLayer { get; set; }

        #endregion
    }
}
