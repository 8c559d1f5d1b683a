/*
 * Keeps the current business solution action definitions and refreshes them in the background from
 * the index server. A refresh calls a registered function, stores the returned JSON in the
 * connected archive's profile folder and builds the definitions. It then attaches button icons
 * found in the archive and publishes the result through the ActionDefinitions setter, which
 * recomputes ActionNames and raises ActionDefinitionsUpdated. A cancellation token source guarded
 * by _updateLock ensures only the newest refresh, or a reset, decides the final value. The class
 * also maintains the registry list of recently connected archives.
 */
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.BusinessSolutions.EventArgs;
using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.Common;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Workflows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Obsalin.NETClient.BusinessSolutions.Managers
{
    /// <summary>
    /// Manages the <see cref="BusinessSolutionActionDefinitions"/>.
    /// </summary>
    public class BusinessSolutionActionDefinitionManager
    {
        /// <summary>
        /// Parent folder id used by SearchForIconsOnIx to locate ScriptButton icon documents.
        /// </summary>
        private const string JAVA_CLIENT_SCRIPTING_BASE_FOLDER_GUID = "(E10E1000-E100-E100-E100-E10E10E10E11)";

        private BusinessSolutionActionDefinitions _actionDefinitions;
        /// <summary>
        /// Belongs to the latest refresh; replaced by each new refresh and cancelled by a newer
        /// refresh or a reset, always under _updateLock.
        /// </summary>
        private CancellationTokenSource _cancelUpdateTokenSource;
        /// <summary>
        /// Guards both the token source swap and the final assignment of ActionDefinitions, so
        /// check-and-assign cannot interleave with a cancel.
        /// </summary>
        private readonly object _updateLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessSolutionActionDefinitionManager"/> class.
        /// </summary>
        public BusinessSolutionActionDefinitionManager()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessSolutionActionDefinitionManager"/> class.
        /// </summary>
        /// <param name="businessLayer">A <see cref="IBusinessLayer"/>.</param>
        public BusinessSolutionActionDefinitionManager(IBusinessLayer businessLayer)
        {
            // The field is already null here, so the setter's equality check means no event is
            // raised and ActionNames stays null until the first real change.
            ActionDefinitions = null;
            if (businessLayer?.DataBase?.IXConnection == null)
            {
                this.LogDebug("No ixConnection was available. Could not initialize ActionDefinitions.");
                return;
            }

            // Returns at once; the loaded definitions arrive later through
            // ActionDefinitionsUpdated on a thread-pool thread.
            UpdateActionDefinitionsAsyncFromServer(businessLayer);
        }

        /// <summary>
        /// Raised when <see cref="ActionDefinitions"/> have been updated.
        /// </summary>
        public event EventHandler<ActionDefinitionsUpdatedEventArgs> ActionDefinitionsUpdated;

        /// <summary>
        /// Gets the action definitions.
        /// </summary>
        public BusinessSolutionActionDefinitions ActionDefinitions
        {
            get
            {
                return _actionDefinitions;
            }

            private set
            {
                // Assigning the value already held does nothing, so repeated nulls after failures
                // raise no further events.
                if (_actionDefinitions != value)
                {
                    var oldActionDefinitions = _actionDefinitions;
                    _actionDefinitions = value;
                    // Names are recomputed before the event fires, so handlers see ActionNames
                    // consistent with the new definitions.
                    ActionNames = GetAvailableActionNames();
                    // Runs synchronously and, when reached from a refresh or reset, while
                    // _updateLock is held; handlers must not block on or call back into this
                    // manager.
                    OnActionDefinitionsUpdated(new ActionDefinitionsUpdatedEventArgs(oldActionDefinitions, _actionDefinitions));
                }
            }
        }

        /// <summary>
        /// Gets the available action names based on <see cref="ActionDefinitions"/>.
        /// </summary>
        public IReadOnlyList<string> ActionNames { get; private set; }

        /// <summary>
        /// Updates the <see cref="ActionDefinitions"/> async for the given ix connection.
        /// </summary>
        /// <param name="businessLayer">A <see cref="IBusinessLayer"/>.</param>
        public void UpdateActionDefinitionsAsyncFromServer(IBusinessLayer businessLayer)
        {
            CancellationToken cancellationToken;
            lock (_updateLock)
            {
                // Cancelling the previous source makes any refresh still in flight discard its
                // result at its next check.
                _cancelUpdateTokenSource?.Cancel();
                _cancelUpdateTokenSource = new CancellationTokenSource();
                cancellationToken = _cancelUpdateTokenSource.Token;
            }

            // Passing the token means a refresh cancelled before it starts never runs; all
            // exceptions inside are caught, so the task itself never faults.
            Task.Run(() =>
            {
                try
                {
                    // These checks run inside the task so that a bad argument clears the
                    // definitions and is logged instead of being thrown to the caller.
                    if (businessLayer == null)
                    {
                        throw new ArgumentNullException(nameof(businessLayer));
                    }

                    if (businessLayer.DataBase?.IXConnection == null)
                    {
                        throw new ArgumentException("IxConnection is not available");
                    }

                    // The server's reply is used as the whole definitions JSON; an empty reply
                    // arrives as "{}".
                    string newActionDefinitionsString = BusinessSolutionHelper.ExecuteRegisteredFunction(businessLayer.DataBase.IXConnection, Constants.GET_ACTION_DEFINITIONS_REGISTERED_FUNCTION_NAME, "{}");

                    // The server call can take a while, so superseded work is dropped before it
                    // touches local files.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // return silently, because a new task must run which should not be cancelled
                        this.LogDebug("Updating action definitions was cancelled.");
                        return;
                    }

                    // the connected archive's profile folder, among the profiles the add-in reads at its start
                    string profilesDirectory = businessLayer.DataBase.ApplicationProfilesDirectory;
                    // For profiles directory "D:\\Profiles" and archive "Sales" this is
                    // "D:\\Profiles\\Sales"; with no profiles directory it is null,
                    // UpdateLocalData only logs, and the definitions are built with a null path.
                    string profileFolderPath = string.IsNullOrEmpty(profilesDirectory) ? null : Path.Combine(profilesDirectory, businessLayer.DataBase.IXConnection.ArcName);

                    UpdateLocalData(profileFolderPath, newActionDefinitionsString);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        // return silently, because a new task must run which should not be cancelled
                        this.LogDebug("Updating action definitions was cancelled.");
                        return;
                    }

                    BusinessSolutionActionDefinitions updatedActionDefinitions = new BusinessSolutionActionDefinitions(profileFolderPath, newActionDefinitionsString);

                    // Icons are only looked up when the definitions object produced a list of
                    // actions.
                    if (updatedActionDefinitions.ActionDefinitions != null)
                    {
                        LoadButtonIcons(updatedActionDefinitions, businessLayer);
                    }

                    if (cancellationToken.IsCancellationRequested)
                    {
                        // return silently, because a new task must run which should not be cancelled
                        this.LogDebug("Updating action definitions was cancelled.");
                        return;
                    }

                    lock (_updateLock)
                    {
                        // Rechecked under the lock because a reset or newer refresh may cancel
                        // between the check above and here; since cancellation also happens under
                        // this lock, a superseded refresh can never overwrite a newer value.
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            ActionDefinitions = updatedActionDefinitions;
                        }
                    }
                }
                catch (Exception ex)
                {
                    lock (_updateLock)
                    {
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            // A failed refresh clears the definitions unless it has already been
                            // superseded, in which case the newer refresh decides.
                            ActionDefinitions = null;
                        }
                    }

                    this.LogInfo("Could not load and update action definitions", ex);
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Cancels the running update task and sets action definitions explicitly to null.
        /// </summary>
        public void ResetActionDefinitions()
        {
            lock (_updateLock)
            {
                // The source is dropped after cancelling so a later refresh has nothing to cancel;
                // the null assignment raises the event only if definitions were set.
                _cancelUpdateTokenSource?.Cancel();
                _cancelUpdateTokenSource = null;
                ActionDefinitions = null;
            }
        }

        /// <summary>
        /// Adds the given archive name to the last connected archives registry key.
        /// </summary>
        /// <param name="archiveName">The last connected archive name.</param>
        public void AddLastConnectedArchiveNameToRegistry(string archiveName)
        {
            if (string.IsNullOrEmpty(archiveName))
            {
                throw new ArgumentException(nameof(archiveName));
            }

            // The registry getter returns null when the stored array is empty, hence the fallback
            // to a fresh list.
            var currentLastConnectedArchives = BusinessSolutionsRegistrySettingsDataBase.LastConnectedArchives ?? new List<string>();

            // Moves the name to the front: ["A","B"] with "B" becomes ["B","A"], with "C" becomes
            // ["C","A","B"], and with "A" stays unchanged.
            if (currentLastConnectedArchives.IndexOf(archiveName) != 0)
            {
                currentLastConnectedArchives.Remove(archiveName);
                currentLastConnectedArchives.Insert(0, archiveName);
            }

            // only the last 10 archives are kept
            if (currentLastConnectedArchives.Count > 10)
            {
                for (int i = 10; i < currentLastConnectedArchives.Count; i++)
                {
                    currentLastConnectedArchives.RemoveAt(i);
                }
            }

            // The list is written back as a JSON array string in the registry.
            BusinessSolutionsRegistrySettingsDataBase.LastConnectedArchives = currentLastConnectedArchives;
        }

        private void UpdateLocalData(string appFilesRootDirectory, string actionDefinitionString)
        {
            // The parameter is the archive's profile folder, not the business solution subfolder.
            if (string.IsNullOrEmpty(appFilesRootDirectory))
            {
                this.LogError("Could not update local data, because app files root directory is null or empty.");
                return;
            }

            string businessSolutionFolderPath = GetBusinessSolutionFolderPath(appFilesRootDirectory);

            // clean local business solution folder
            try
            {
                // Clearing removes every file and subfolder, including the previous
                // ActionDefinitions.json; a failure here is only logged so writing is still
                // attempted.
                if (!string.IsNullOrEmpty(businessSolutionFolderPath) && Directory.Exists(businessSolutionFolderPath))
                {
                    FileSystemHelper.DeleteDirectoryContent(businessSolutionFolderPath);
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while cleaning business solution folder path.", ex);
            }

            // create local folder and write action definitions to file
            try
            {
                // Recreated when missing, for example on the first refresh for a profile.
                if (!string.IsNullOrEmpty(businessSolutionFolderPath) && !Directory.Exists(businessSolutionFolderPath))
                {
                    Directory.CreateDirectory(businessSolutionFolderPath);
                }

                // The reply is written as received, even when it is just "{}".
                File.WriteAllText(BusinessSolutionHelper.GetActionDefinitionFilePath(appFilesRootDirectory), actionDefinitionString);
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while saving business solution action definitions as file.", ex);
            }
        }

        private IReadOnlyList<string> GetAvailableActionNames()
        {
            // Always returns a list, possibly empty, in definition order; duplicate names are kept
            // and empty ones skipped.
            var names = new List<string>();
            if (ActionDefinitions?.ActionDefinitions != null)
            {
                foreach (var actionDefinition in ActionDefinitions.ActionDefinitions)
                {
                    string name = actionDefinition?.Ribbon?.Button?.Name;
                    if (!string.IsNullOrEmpty(name))
                    {
                        names.Add(name);
                    }
                }
            }

            return names.AsReadOnly();
        }

        private string GetBusinessSolutionFolderPath(string appFilesRootDirectory)
        {
            return Path.Combine(appFilesRootDirectory, "BusinessSolutionData");
        }

        private void LoadButtonIcons(BusinessSolutionActionDefinitions actionDefinitions, IBusinessLayer businessLayer)
        {
            // Any failure is logged and the definitions are still published, just without icons.
            try
            {
                var iconNamesActionDefDictionary = GetNeededIconsDictionary(actionDefinitions);

                FWFindSordsCache<FWSord> iconSearchResult = SearchForIconsOnIx(businessLayer);

                if (iconSearchResult != null)
                {
                    foreach (var foundSord in iconSearchResult)
                    {
                        // The prefix test and the dictionary lookup are case-sensitive, while the
                        // server search pattern is "ScriptButton*".
                        bool foundSordIsDocumentAndNameIsDefined = foundSord.IsDocument() && foundSord.Name.StartsWith("ScriptButton") && iconNamesActionDefDictionary.ContainsKey(foundSord.Name);
                        if (foundSordIsDocumentAndNameIsDefined)
                        {
                            var doc = foundSord as FWDocument;
                            if (doc != null)
                            {
                                var neededDefinitions = iconNamesActionDefDictionary[doc.Name];
                                LoadIconInButtonDefinitions(doc, neededDefinitions);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while loading script icons from java scripting base folder in archive.", ex);
            }
        }

        private Dictionary<string, List<ActionDefinition.ActionDefinition>> GetNeededIconsDictionary(BusinessSolutionActionDefinitions actionDefinitions)
        {
            // ButtonId "42" gives key "ScriptButton42", plus "ScriptButton42_16" when the button
            // group is small; definitions sharing a ButtonId collect under the same key.
            var iconNamesActionDefDictionary = new Dictionary<string, List<ActionDefinition.ActionDefinition>>();

            foreach (var actionDef in actionDefinitions.ActionDefinitions)
            {
                string buttonId = actionDef?.Ribbon?.Button?.JavaClientConfig?.ButtonId;
                if (!string.IsNullOrEmpty(buttonId))
                {
                    string normalIconName = "ScriptButton" + buttonId;
                    iconNamesActionDefDictionary.AddValueToDictionaryListValue(normalIconName, actionDef);

                    if (actionDef.Ribbon.ButtonGroup.Size == BusinessSolutionButtonSizeMode.Small)
                    {
                        string smallIconName = "ScriptButton" + buttonId + "_16";
                        iconNamesActionDefDictionary.AddValueToDictionaryListValue(smallIconName, actionDef);
                    }
                }
            }

            return iconNamesActionDefDictionary;
        }

        private FWFindSordsCache<FWSord> SearchForIconsOnIx(IBusinessLayer businessLayer)
        {
            FWConnection ixConn = businessLayer.DataBase.IXConnection;
            EloixClient.IndexServer.FindInfo neededInfo = new EloixClient.IndexServer.FindInfo();
            // Searches below the scripting base folder, with endLevel bounding how deep the search
            // goes.
            EloixClient.IndexServer.FindChildren findChildren = new EloixClient.IndexServer.FindChildren
            {
                parentId = JAVA_CLIENT_SCRIPTING_BASE_FOLDER_GUID,
                endLevel = 3
            };

            neededInfo.findByIndex = new EloixClient.IndexServer.FindByIndex
            {
                name = "ScriptButton*"
            };
            neededInfo.findChildren = findChildren;

            FWFindSordsCache<FWSord> findInfo = null;
            try
            {
                // A failed search returns null, which makes LoadButtonIcons skip icons altogether.
                findInfo = ixConn.Content.FindSords(neededInfo);
            }
            catch (Exception)
            {
                this.LogError("Could not get image button sords for business solutions from indexserver.");
            }

            return findInfo;
        }

        private void LoadIconInButtonDefinitions(FWDocument icon, List<ActionDefinition.ActionDefinition> actionDefinitions)
        {
            try
            {
                if (icon == null || !icon.HasFile)
                {
                    return;
                }

                byte[] bytes = null;
                try
                {
                    // The document is downloaded and then read from its local copy; ReadFile
                    // returns null for oversized files, which ends processing for this icon below.
                    icon.Download();
                    bytes = FileSystemHelper.ReadFile(icon.LocalFile);
                }
                catch (Exception ex)
                {
                    this.LogError($"An error occured while getting button image for button {icon.Name}.", ex);
                }

                if (bytes == null)
                {
                    return;
                }

                foreach (var actionDefinition in actionDefinitions)
                {
                    // If ActionDefinition comes from elb file, no icon is available
                    // Use fallback icon in that case.
                    // If icon is small, but icon name does not explicitly specify small icon and actionDef button group size
                    // is also not small: don't add. Otherwise UI would show two icons for button group size small.
                    if (actionDefinition.Ribbon.Button.Glyph == null || (IsSmallIcon(icon.Name) && actionDefinition.Ribbon.ButtonGroup.Size == BusinessSolutionButtonSizeMode.Small))
                    {
                        // For a small group, "ScriptButton42" and "ScriptButton42_16" both match:
                        // whichever comes first fills the empty glyph, and the _16 icon then wins
                        // either way, so the result does not depend on search order.
                        actionDefinition.Ribbon.Button.Glyph = bytes;
                        // DisplaySize follows the icon actually stored, so it stays consistent
                        // with Glyph.
                        actionDefinition.Ribbon.Button.DisplaySize = IsSmallIcon(icon.Name) ? BusinessSolutionButtonSizeMode.Small : BusinessSolutionButtonSizeMode.Big;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while getting button image for business solutions.", ex);
            }
        }

        private bool IsSmallIcon(string name)
        {
            // Unlike the dictionary keys, the suffix test ignores case, so "_16" and any other
            // casing both count as small.
            return name.EndsWith("_16", StringComparison.InvariantCultureIgnoreCase);
        }

        #region Events

        /// <summary>
        /// Invokes the <see cref="ActionDefinitionsUpdated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ActionDefinitionsUpdatedEventArgs"/>.</param>
        protected virtual void OnActionDefinitionsUpdated(ActionDefinitionsUpdatedEventArgs e)
        {
            // Handlers run synchronously on the calling thread.
            ActionDefinitionsUpdated?.Invoke(this, e);
        }

        #endregion
    }
}
