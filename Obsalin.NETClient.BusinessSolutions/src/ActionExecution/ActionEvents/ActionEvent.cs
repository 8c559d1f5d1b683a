/*
 * Turns one JSON event from a business solution action result into an object the client can run.
 * The constructor reads the event's id, component, condition and configuration from the token.
 * Execute first calls CheckExecution, which may reload the sord or workflow status into the shared
 * ActionEventContext and compare one of them with the condition. It then dispatches on EventType
 * to the refresh, go-to, dialog, error, feedback or action handler. Only the Action branch returns
 * arguments for a server call; every other path returns null. Dialog and Action events mark the
 * context's sord and workflow state dirty, so a later CheckExecution on the same context fetches
 * them again when its condition names an object or workflow.
 */
namespace Obsalin.NETClient.BusinessSolutions.ActionExecution.ActionEvents
{
    using Common.Extensions;
    using Common.Helpers;
    using Common.Helpers.Archive;
    using Common.IndexServerFW.Content;
    using Common.Interfaces.Business;
    using Controls.Common.Extensions;
    using Controls.Common.Functions.ArchiveManagementFunctions;
    using Controls.Common.Interfaces.Functions;
    using Obsalin.NETClient.BusinessSolutions.FunctionArgs;
    using Obsalin.NETClient.BusinessSolutions.Interfaces;
    using EloixClient.IndexServer;
    using Helper;
    using Common.Services;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Text;
    using System.Windows;
    using Controls.ViewModels;
    using Controls.Windows;

    /// <summary>
    /// Concrete implementation of an action event
    /// </summary>
    public class ActionEvent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionEvent" /> class.
        /// </summary>
        /// <param name="actionEventToken">The json object of an action event.</param>
        /// <param name="localizedActionName">Calculated name of action for client usage</param>
        public ActionEvent(JToken actionEventToken, string localizedActionName)
        {
            // A null name becomes empty, so titles and log texts built from ActionName never
            // contain null.
            this.ActionName = localizedActionName ?? string.Empty;
            // Both the lower-case and upper-case key are accepted. When both are missing, the
            // empty string fails to parse and the type becomes Unknown.
            this.EventType = this.GetActionEventType((string)actionEventToken["id"] ?? (string)actionEventToken["ID"] ?? string.Empty);
            this.ServerComponent = BusinessSolutionHelper.GetServerComponent((string)actionEventToken["component"] ?? (string)actionEventToken["COMPONENT"] ?? string.Empty);

            // The condition is optional. When it is null, CheckExecution passes as long as a
            // connection exists.
            var condToken = actionEventToken["on"] ?? actionEventToken["ON"];
            this.ActionEventCondition = condToken != null ? new ActionEventCondition(condToken) : null;
            // Only the lower-case "obj" key is read here. Without it Configuration stays null, and
            // each handler except Execute's dispatch then returns without doing anything.
            this.Configuration = actionEventToken["obj"] != null ? new ActionEventConfiguration(actionEventToken["obj"]) : null;
        }

        /// <summary>
        /// Gets the localized name of the action that determined this event
        /// </summary>
        public string ActionName { get; }

        /// <summary>
        /// Gets the type of the action event
        /// </summary>
        public ActionEventType EventType { get; }

        /// <summary>
        /// Gets the server component that determined this event
        /// </summary>
        public ActionExecutionServerComponent ServerComponent { get; }

        /// <summary>
        /// Gets the action event condition that has to be fulfilled when executing this event
        /// </summary>
        public ActionEventCondition ActionEventCondition { get; }

        /// <summary>
        /// Gets the action event configuration
        /// </summary>
        public ActionEventConfiguration Configuration { get; }

        /// <summary>
        /// Gets or sets the name of the processed business solution
        /// </summary>
        public string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether an action should be started asynchronously or not.
        /// </summary>
        public bool IsAsync { get; set; }

        /// <summary>
        /// Dispatches action event handling
        /// </summary>
        /// <param name="dataProvider">The execution data provider</param>
        /// <param name="context">The execution data</param>
        /// <returns>Function arguments implementation for dlls or null if used server component is Automation Service</returns>
        public IServerComponentFunctionArgs Execute(IFunctionExecutionDataProvider dataProvider, ActionEventContext context)
        {
            // A failed check returns null, which is the same value the non-Action event types
            // return.
            if (!CheckExecution(dataProvider, context))
            {
                return null;
            }

            // This stays null for every event type except Action.
            IServerComponentFunctionArgs serverExecutionArgs = null;
            switch (this.EventType)
            {
                case ActionEventType.Refresh:
                    this.ExecuteRefresh(dataProvider);
                    break;
                case ActionEventType.GoTo:
                    this.ExecuteGoTo(dataProvider);
                    break;
                case ActionEventType.Dialog:
                    this.ExecuteShowDialog(dataProvider, context);
                    break;
                case ActionEventType.Error:
                    this.ExecuteShowError(dataProvider);
                    break;
                case ActionEventType.Action:
                    serverExecutionArgs = this.ExecuteAction(context);
                    break;
                case ActionEventType.Feedback:
                    this.ExecuteShowFeedback(dataProvider);
                    break;
                default:
                    // Unknown lands here, as does any numeric value that Enum.TryParse accepted
                    // but the enum does not define. Such events are only logged.
                    this.LogInfo($"Can't handle business solution event type {this.EventType}.");
                    break;
            }

            return serverExecutionArgs;
        }

        /// <summary>
        /// Gets the action event type from a string value.
        /// </summary>
        /// <param name="actionEventString">The action event type as string.</param>
        /// <returns>An action event type if parsing worked, unkown otherwise.</returns>
        private ActionEventType GetActionEventType(string actionEventString)
        {
            // Parsing ignores case, so "refresh" and "REFRESH" both give Refresh. Enum.TryParse
            // also accepts numeric strings such as "2".
            if (!Enum.TryParse(actionEventString, true, out ActionEventType actionEventType))
            {
                actionEventType = ActionEventType.Unknown;
                this.LogDebug($"Could not parse action event type '{actionEventString}'.");
            }

            return actionEventType;
        }

        /// <summary>
        /// Checks the execution conditions and gets sord or workflow state if specified in condition
        /// </summary>
        /// <param name="dataProvider">Current execution data provider</param>
        /// <param name="context">Current execution data context</param>
        /// <returns>True, if execution conditions are fulfilled, false otherwise</returns>
        private bool CheckExecution(IFunctionExecutionDataProvider dataProvider, ActionEventContext context)
        {
            // Without an index server connection nothing runs, even for events that have no
            // condition.
            var ixConnection = dataProvider?.BusinessLayer?.DataBase?.IXConnection;
            if (ixConnection == null)
            {
                return false;
            }

            if (this.ActionEventCondition == null)
            {
                return true;
            }

            // The sord is reloaded only when it is marked dirty and the condition names an object.
            // Otherwise the existing context.Sord is compared.
            if (context.IsDirtySord && !string.IsNullOrEmpty(this.ActionEventCondition.ObjectId))
            {
                context.Sord = ixConnection.Content.GetSord(this.ActionEventCondition.ObjectId);
                context.IsDirtySord = false;
            }

            if (context.IsDirtyWfState && !string.IsNullOrEmpty(this.ActionEventCondition.WorkflowId))
            {
                // The registered function receives {"flowId": <WorkflowId>}, and its "status"
                // property becomes the cached workflow state.
                var obj = new JObject();
                obj.Add("flowId", this.ActionEventCondition.WorkflowId);

                string jsonString = JsonConvert.SerializeObject(obj);
                var jsonResult = BusinessSolutionHelper.ExecuteRegisteredFunction(ixConnection, "RF_sol_common_service_GetWorkflowMetadata", jsonString);
                context.WfState = BusinessSolutionHelper.GetPropertyValueFromJson<string>(jsonResult, "status");
                context.IsDirtyWfState = false;
            }

            // For an unknown condition type this stays null. The final comparison is then true
            // only if ConditionValue is also null.
            var actualConditionValue = (string)null;
            switch (this.ActionEventCondition.ConditionType)
            {
                case ActionExecutionConditionType.WfStatus:
                    actualConditionValue = context.WfState;
                    break;
                case ActionExecutionConditionType.Group:
                    // Group compares the sord's index field whose name is the condition key,
                    // converted to a string.
                    actualConditionValue = ObjKeyHelper.DataToString(ObjKeyHelper.TryGetObjKeyDataFor(context.Sord.Core.objKeys, this.ActionEventCondition.Key));
                    break;
                case ActionExecutionConditionType.Sord:
                    // Sord compares the entry id as a decimal string, so id 4711 matches a
                    // ConditionValue of "4711".
                    actualConditionValue = context.Sord.Id.ToString();
                    break;
                case ActionExecutionConditionType.Map:
                    // Reads the single map field named by the condition key for the current sord,
                    // without taking a lock.
                    var dbMask = ixConnection.Ix.checkoutMap("objekte", context.Sord.Id.ToString(), new string[] { this.ActionEventCondition.Key }, LockC.NO);
                    var mapItems = dbMask?.items;
                    // When the map returns no items, the value stays null and the condition fails
                    // unless ConditionValue is null.
                    if (!mapItems.IsNullOrEmpty())
                    {
                        actualConditionValue = mapItems[0].value;
                    }

                    break;
                default:
                    this.LogDebug($"Event defines non existing action event condition type ({this.ActionEventCondition.ConditionType}). Condition will be ignored");
                    break;
            }

            // The comparison uses the invariant culture and ignores case, so a status of "Done"
            // matches a ConditionValue of "DONE".
            return string.Equals(actualConditionValue, this.ActionEventCondition.ConditionValue, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Executes refresh based on configuration
        /// </summary>
        /// <param name="dataProvider">The execution data provider</param>
        private void ExecuteRefresh(IFunctionExecutionDataProvider dataProvider)
        {
            // Execute only calls this for Refresh, so the guard is reached only by a call from
            // some other place.
            if (this.EventType != ActionEventType.Refresh)
            {
                throw new Exception(string.Format("Unexpected event type. Expected type was 'Refresh', given type is {0}", this.EventType));
            }

            if (this.Configuration == null)
            {
                return;
            }

            // Only object refreshes are handled. When a TaskId is set or objId is absent, nothing
            // happens.
            if (string.IsNullOrEmpty(this.Configuration.TaskId) && this.Configuration.ObjectId != null)
            {
                object refreshParameter = null;
                int[] objectIds = this.GetObjectIds();

                // Exactly one id yields a one-element collection holding that sord. Zero ids or
                // several ids, such as [5,7], leave the parameter null for RefreshFunction.
                if (objectIds != null && objectIds.Length == 1)
                {
                    var sord = dataProvider?.BusinessLayer?.DataBase?.IXConnection?.Content?.GetSord(objectIds[0]);
                    refreshParameter = new System.Collections.ObjectModel.ObservableCollection<FWSord>(new FWSord[] { sord });
                }

                // Some function availability checks of other solutions may depend on tree refreshing or same function task has to be executed again after re-form activation. Async.
                DispatcherHelper.CheckInvokeOnUI(() =>
                {
                    try
                    {
                        // All three conditions are handled the same way: a missing function, a
                        // false CanExecute or a throw is logged and swallowed.
                        var refresh = dataProvider?.FunctionsManager?.GetFunction<RefreshFunction>();
                        if (refresh?.CanExecute(refreshParameter) == true)
                        {
                            refresh.Execute(refreshParameter);
                        }
                        else
                        {
                            this.LogError($"Action '{this.ActionName}': Could not refresh entries because function was not available or could not be executed.");
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogError($"While refreshing archive entry/entries an error has occured.", ex);
                    }
                });
            }
        }

        /// <summary>
        /// Executes go to based on configuration
        /// </summary>
        /// <param name="dataProvider">The execution data provider</param>
        private void ExecuteGoTo(IFunctionExecutionDataProvider dataProvider)
        {
            if (this.EventType != ActionEventType.GoTo)
            {
                throw new Exception(string.Format("Unexpected event type. Expected type was 'GoTo', given type is {0}", this.EventType));
            }

            // Without a connection or configuration the go-to is skipped silently.
            var ixConnection = dataProvider?.BusinessLayer?.DataBase?.IXConnection;
            if (ixConnection == null || this.Configuration == null)
            {
                return;
            }

            var objectIds = this.GetObjectIds();

            // Only the first id is navigated to, even when objId lists several.
            if (string.IsNullOrEmpty(this.Configuration.TaskId) && objectIds != null && objectIds.Length != 0)
            {
                var sord = ixConnection.Content.GetSord(objectIds[0]);
                if (sord == null)
                {
                    return;
                }

                // Some function availability checks of other solutions may depend on tree refreshing or same function task has to be executed again after re-form activation. Async.
                var parentId = sord.ParentId;
                // The parent entry is refreshed before navigating to the entry itself.
                var parentFwSord = ixConnection.Content.GetSord(parentId.ToString());
                // This captured variable is read only after CheckInvokeOnUI returns, so it
                // reflects the refresh only if the delegate has run by then.
                Exception refreshExcecption = null;
                DispatcherHelper.CheckInvokeOnUI(() =>
                {
                    try
                    {
                        var param = new System.Collections.ObjectModel.ObservableCollection<FWSord>(new FWSord[] { parentFwSord });
                        var refresh = dataProvider.FunctionsManager?.GetFunction<RefreshFunction>();
                        if (refresh?.CanExecute(param) == true)
                        {
                            refresh.Execute(param);
                        }
                        else
                        {
                            // An unavailable refresh is only logged and does not set
                            // refreshExcecption, so the go-to still runs.
                            this.LogError($"Action '{this.ActionName}': Could not refresh entry because function was not available or could not be executed.");
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogError($"An error occured while executing refresh on parent sord '{parentFwSord?.Name}' with id {parentId}", ex);
                        refreshExcecption = ex;
                    }
                });

                // refresh failed, no further steps
                if (refreshExcecption != null)
                {
                    return;
                }

                Exception goToException = null;
                DispatcherHelper.CheckInvokeOnUI(() =>
                {
                    try
                    {
                        // Navigation uses the sord fetched above, not the refreshed parent.
                        dataProvider.BusinessLayer.GoToService.GoToArchiveEntry(new GoToRequest(sord));
                    }
                    catch (Exception ex)
                    {
                        this.LogError($"An error occured while executing go to sord '{sord.Name}' with id {sord.Id}", ex);
                        goToException = ex;
                    }
                });

                // go to failed, no further steps
                if (goToException != null)
                {
                    return;
                }

                // Check-out happens only after both refresh and navigation finished without an
                // exception.
                if (this.Configuration.RequiresCheckOut)
                {
                    FWDocument fwDoc = null;
                    try
                    {
                        fwDoc = ixConnection.Content.GetDocument(sord.Id);
                    }
                    catch (Exception ex)
                    {
                        this.LogError($"Could not get document with id {sord.Id}.", ex);
                    }

                    // This single check covers both a GetDocument exception and a null result.
                    if (fwDoc == null)
                    {
                        this.LogDebug($"Can not check out document with id {sord.Id}");
                        return;
                    }

                    DispatcherHelper.CheckInvokeOnUI(() =>
                    {
                        try
                        {
                            var checkOut = dataProvider.FunctionsManager?.GetFunction<CheckOutFunction>();
                            // CheckOutFunction expects a tuple of the document collection and the
                            // business layer.
                            var param = new Tuple<System.Collections.ObjectModel.ObservableCollection<FWSord>, IBusinessLayer>(
                                new System.Collections.ObjectModel.ObservableCollection<FWSord>(new FWSord[] { fwDoc }), dataProvider.BusinessLayer);

                            if (checkOut?.CanExecute(param) == true)
                            {
                                checkOut.Execute(param);
                            }
                            else
                            {
                                this.LogError($"Action '{this.ActionName}': Could not checkout entry '{sord.Name}' (Id: {sord.Id}) because function was not available or could not be executed.");
                            }
                        }
                        catch (Exception ex)
                        {
                            this.LogError($"An error occured while trying to checkout entry.", ex);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Executes show dialog based on configuration
        /// <param name="dataProvider">The execution data provider</param>
        /// <param name="actionEventContext">The execution data context</param>
        /// </summary>
        private void ExecuteShowDialog(IFunctionExecutionDataProvider dataProvider, ActionEventContext actionEventContext)
        {
            if (this.EventType != ActionEventType.Dialog)
            {
                throw new Exception(string.Format("Unexpected event type. Expected type was 'Dialog', given type is {0}", this.EventType));
            }

            // The dirty flags are set even when Configuration is null, because the dialog may
            // change the entry or the workflow.
            actionEventContext.IsDirtySord = true;
            actionEventContext.IsDirtyWfState = true;

            if (this.Configuration != null)
            {
                bool isDialogCanceled = false;

                DispatcherHelper.CheckInvokeOnUI(() =>
                {
                    WorkflowDialogWindow dialogWindow = null;

                    try
                    {
                        // An empty DialogTitle falls back to the localized action name.
                        string title = string.IsNullOrEmpty(this.Configuration.DialogTitle) ? this.ActionName : this.Configuration.DialogTitle;
                        WorkflowDialogViewModel viewModel = new WorkflowDialogViewModel(dataProvider, title, null);

                        // A Url takes precedence over a workflow form. When neither a Url nor both
                        // ids (anything other than -1) are given, the window opens without
                        // content.
                        if (!string.IsNullOrEmpty(this.Configuration.Url))
                        {
                            viewModel.SetUrl(this.Configuration.Url);
                            this.LogDebug($"Showing Business Solution Dialog with url {this.Configuration.Url}.");
                        }
                        else if (this.Configuration.WorkflowId != -1 && this.Configuration.NodeId != -1)
                        {
                            viewModel.LoadWorkflowForm(dataProvider.BusinessLayer, this.Configuration.WorkflowId, this.Configuration.NodeId);
                            this.LogDebug($"Showing Business Solution Dialog with workflow id {this.Configuration.WorkflowId} and node id {this.Configuration.NodeId}.");
                        }

                        dialogWindow = new WorkflowDialogWindow() { DataContext = viewModel, WindowId = this.Configuration.DialogId };

                        // The window is registered with the state manager only once that manager
                        // is initialized.
                        if (dataProvider.BusinessLayer?.WindowStateManager?.IsInitialized == true)
                        {
                            dataProvider.BusinessLayer.WindowStateManager.Register(dialogWindow);
                        }

                        CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(dialogWindow);
                        dialogWindow.ShowDialog();
                        // A DialogResult of null, such as a window closed without a result, counts
                        // as canceled, just like false.
                        isDialogCanceled = dialogWindow.DialogResult != true;
                    }
                    catch (Exception ex)
                    {
                        // An exception here leaves isDialogCanceled false, so no cancel call is
                        // sent.
                        this.LogError($"An error occured while showing business solutions action event dialog. Url: " + this.Configuration.Url + "," + $"WfId: {this.Configuration.WorkflowId}, NodeId: {this.Configuration.NodeId}", ex);
                    }
                    finally
                    {
                        try
                        {
                            // Errors from Dispose are swallowed so they cannot replace an
                            // exception from the try block.
                            dialogWindow?.Dispose();
                        }
                        catch
                        {
                        }
                    }
                });

                // Abort workflow if dialog has been canceled.
                if (isDialogCanceled)
                {
                    // The payload has the form {"flowId": 12, "nodeId": 3}, built from the
                    // configured workflow id and node id.
                    try
                    {
                        var obj = new JObject();
                        obj.Add("flowId", this.Configuration.WorkflowId);
                        obj.Add("nodeId", this.Configuration.NodeId);

                        string jsonString = JsonConvert.SerializeObject(obj);
                        BusinessSolutionHelper.ExecuteRegisteredFunction(dataProvider.DataBaseLayer.IXConnection, "RF_sol_common_service_ActionCancelForm", jsonString);
                    }
                    catch (Exception ex)
                    {
                        this.LogError($"An error occured while cancelling form after dialog has been aborted.", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Executes show error based on configuration
        /// <param name="dataProvider">The execution data provider</param>
        /// </summary>
        private void ExecuteShowError(IFunctionExecutionDataProvider dataProvider)
        {
            if (this.EventType != ActionEventType.Error)
            {
                throw new Exception(string.Format("Unexpected event type. Expected type was 'Error', given type is {0}", this.EventType));
            }

            if (this.Configuration == null)
            {
                return;
            }

            // The action name serves as the fallback title when no connection exists or the
            // translation throws.
            string title = this.ActionName;

            try
            {
                var ixConnection = dataProvider?.BusinessLayer?.DataBase?.IXConnection;
                if (ixConnection != null)
                {
                    title = BusinessSolutionHelper.TranslateKey(ixConnection, "sol.common.client.ActionHandler.errordlg.title");
                }
            }
            catch
            {
            }

            // The action name is passed alongside the translated title, together with the
            // configured message, an error icon and a single OK button.
            CommonServiceManager.Instance.MessageBoxService.Show(null, this.ActionName, title, this.Configuration.Message, MessageBoxImage.Hand, MessageBoxButton.OK);
        }

        /// <summary>
        /// Executes a dll based variant of a business solution on indexserver or middleware returns the parameters needed for execution
        /// or an a automation service based solution executed and returns null.
        /// </summary>
        /// <param name="actionEventContext">The current context of the action execution</param>
        /// <returns>The filled action params for indexserver or null if automation service based solution has been executed.</returns>
        private IServerComponentFunctionArgs ExecuteAction(ActionEventContext actionEventContext)
        {
            if (this.EventType != ActionEventType.Action)
            {
                throw new Exception(string.Format("Unexpected event type. Expected type was 'Action', given type is {0}", this.EventType));
            }

            actionEventContext.IsDirtySord = true;
            actionEventContext.IsDirtyWfState = true;

            // This stays null when Configuration is missing or the server component is neither IX
            // nor AS.
            IServerComponentFunctionArgs serverComponentArgs = null;

            if (this.Configuration == null)
            {
                return serverComponentArgs;
            }

            // IX builds arguments from the registered function name. AS uses SolutionName,
            // DirectRule and IsAsync, which the caller must set before calling Execute.
            switch (this.ServerComponent)
            {
                case ActionExecutionServerComponent.IX:
                    serverComponentArgs = new IndexServerFunctionArgs(this.ActionName, this.Configuration.RegisteredFunctionName, this.Configuration.Parameter, null);
                    break;
                case ActionExecutionServerComponent.AS:
                    serverComponentArgs = new AutomationServiceFunctionArgs(this.ActionName, this.SolutionName, this.Configuration.DirectRule, this.Configuration.Parameter, null, this.IsAsync);
                    break;
            }

            return serverComponentArgs;
        }

        /// <summary>
        /// Executes show feedback based on configuration. Either notification or modal dialog
        /// </summary>
        /// <param name="dataProvider">The execution data provider</param>
        private void ExecuteShowFeedback(IFunctionExecutionDataProvider dataProvider)
        {
            if (this.EventType != ActionEventType.Feedback)
            {
                throw new Exception(string.Format("Unexpected event type. Expected type was 'Feedback', given type is {0}", this.EventType));
            }

            // Show message box or unmodal notification text
            if (this.Configuration != null && !string.IsNullOrEmpty(this.Configuration.Message))
            {
                // A permanent message is shown in a modal box after markup handling. A
                // non-permanent message appears as a notification.
                if (this.Configuration.Permanent)
                {
                    // Messagebox
                    var documentParser = new System.Xml.XmlDocument().CreateDocumentFragment();
                    try
                    {
                        documentParser.InnerXml = this.Configuration.Message;
                    }
                    catch (System.Xml.XmlException)
                    {
                        // When the markup is malformed, for example "a < b", the whole message
                        // becomes one literal text node and its text is kept unchanged.
                        documentParser.RemoveAll();
                        documentParser.AppendChild(documentParser.OwnerDocument.CreateTextNode(this.Configuration.Message));
                    }

                    string title = null;
                    var sb = new StringBuilder();

                    // Only the top-level nodes are visited. Markup nested inside them contributes
                    // its InnerText, and nested <br> elements add no line break.
                    for (int i = 0; i < documentParser.ChildNodes.Count; i++)
                    {
                        var node = documentParser.ChildNodes[i];

                        // First heading will be title
                        if (title == null)
                        {
                            // The first heading among the top-level nodes becomes the title and is
                            // left out of the body, even if text comes before it. Later headings
                            // count as body text.
                            if (node.Name == "h1" || node.Name == "h2" || node.Name == "h3" || node.Name == "h4" || node.Name == "h5" || node.Name == "h6")
                            {
                                title = node.InnerText;
                                continue;
                            }
                        }

                        // Detect newlines
                        if (node.Name == "br")
                        {
                            // For example, "<h2>Done</h2>Saved<br/>3 items" gives the title "Done"
                            // and the body "Saved", a newline, then "3 items".
                            sb.AppendLine();
                        }
                        else
                        {
                            sb.Append(node.InnerText);
                        }
                    }

                    // Trim
                    this.TrimWhitespace(sb);

                    // When no heading exists, the title is null. The same value is passed for both
                    // of the first two text arguments.
                    CommonServiceManager.Instance.MessageBoxService.Show(null, title, title, sb.ToString(), MessageBoxImage.Asterisk);
                }
                else
                {
                    // The raw message is shown, including any markup, with a value of 4000 passed
                    // to the notification service.
                    CommonServiceManager.Instance.NotificationService.ShowNotificationText(this.Configuration.Message, 4000);
                }
            }
        }

        /// <summary>
        /// Does a conversion from JToken of different types to an int array
        /// </summary>
        /// <returns>The object ids as int array</returns>
        private int[] GetObjectIds()
        {
            // This empty array is what callers receive when neither parse below succeeds,
            // including when objId is null.
            int[] objectIds = new int[0];

            // Parse as int
            try
            {
                // A single number such as 5 gives [5].
                objectIds = new int[] { this.Configuration.ObjectId.ToObject<int>() };
            }
            catch
            {
                // Parse as multiple token integers
                try
                {
                    // An array such as [5,7] fails the single-int parse and lands here as [5,7].
                    objectIds = this.Configuration.ObjectId.ToObject<int[]>();
                }
                catch
                {
                    // Both failures are only logged, and the empty array returned makes the
                    // refresh and go-to paths skip their work.
                    this.LogDebug($"Could not obtain object id from {this.Configuration.ObjectId}");
                }
            }

            return objectIds;
        }

        /// <summary>
        /// Trims whitespace in a string builder
        /// </summary>
        /// <param name="s">String builder object to be trimmed</param>
        private void TrimWhitespace([Common.Annotations.NotNull] StringBuilder s)
        {
            // Trim start
            for (int i = 0; i < s.Length; i++)
            {
                // The first non-whitespace index equals the count of leading whitespace
                // characters. For "  ab \n", i=2 and two characters are removed, leaving "ab \n".
                if (!this.IsWhitespace(s[i]))
                {
                    s.Remove(0, i);
                    break;
                }
            }

            // Trim end
            for (int i = s.Length - 1; i >= 0; i--)
            {
                if (!this.IsWhitespace(s[i]))
                {
                    // The method removes everything after index i. For "ab \n", i=1 and 3-1=2
                    // characters are removed, leaving "ab". A buffer made only of whitespace
                    // matches neither loop and stays unchanged.
                    s.Remove(i + 1, (s.Length - 1) - i);
                    break;
                }
            }
        }

        /// <summary>
        /// Checks if character is an mlt deviate whitespace character
        /// </summary>
        /// <param name="c">Char to be tested</param>
        /// <returns>True, if a mlt delivate whitespace character, false otherwise.</returns>
        private bool IsWhitespace(char c)
        {
            // Only these four characters count. Other whitespace, such as a non-breaking space, is
            // kept.
            return c == '\r' || c == '\n' || c == '\t' || c == ' ';
        }
    }
}
