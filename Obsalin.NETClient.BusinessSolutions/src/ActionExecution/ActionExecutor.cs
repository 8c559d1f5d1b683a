namespace Obsalin.NETClient.BusinessSolutions.ActionExecution
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ActionDefinition;
    using ActionEvents;
    using Common.Extensions;
    using Common.IndexServerFW;
    using Common.IndexServerFW.Content;
    using Controls.Common.Interfaces.Functions;
    using FunctionArgs;
    using Helper;
    using Interfaces;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Executes the action of a business solution for an archive entry: checks its preconditions, lets the user select the solution type
    /// and an entry of the archive tree if the action asks for it, calls the registered function on the index server or the rule
    /// on the automation service and hands the result on. The result's events are executed through <see cref="ExecuteEvents"/>.
    /// </summary>
    public class ActionExecutor
    {
        private readonly FWConnection _ixConnection;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionExecutor"/> class.
        /// </summary>
        /// <param name="ixConnection">The connection to the index server</param>
        /// <param name="solutionTypeSelector">Lets the user choose one of several solution types; null if canceled</param>
        /// <param name="treeEntrySelector">Lets the user choose an entry below the given root folder; null if canceled</param>
        /// <param name="errorPresenter">Shows an error to the user (title, message)</param>
        public ActionExecutor(FWConnection ixConnection,
                              Func<IList<SolutionType>, ActionDefinitionLocale, SolutionType> solutionTypeSelector,
                              Func<ActionDefinitionSelectTree, string, ActionDefinitionLocale, TreeSelection> treeEntrySelector,
                              Action<string, string> errorPresenter)
        {
            _ixConnection = ixConnection ?? throw new ArgumentNullException(nameof(ixConnection));
            SolutionTypeSelector = solutionTypeSelector;
            TreeEntrySelector = treeEntrySelector;
            ErrorPresenter = errorPresenter;
        }

        /// <summary>
        /// Gets the selection of a solution type out of several.
        /// </summary>
        public Func<IList<SolutionType>, ActionDefinitionLocale, SolutionType> SolutionTypeSelector { get; }

        /// <summary>
        /// Gets the selection of an entry in the archive tree; the second argument is the object id of the root.
        /// </summary>
        public Func<ActionDefinitionSelectTree, string, ActionDefinitionLocale, TreeSelection> TreeEntrySelector { get; }

        /// <summary>
        /// Gets the presentation of an error (title, message).
        /// </summary>
        public Action<string, string> ErrorPresenter { get; }

        /// <summary>
        /// Executes the action of the given definition for the given archive entry.
        /// </summary>
        /// <param name="actionDefinition">The definition of the clicked action</param>
        /// <param name="archiveEntry">The selected archive entry</param>
        /// <param name="callback">Gets the result of the action; not called if a precondition fails or the user cancels</param>
        public void Execute(ActionDefinition actionDefinition, FWSord archiveEntry, ActionResultCallback callback)
        {
            var action = actionDefinition?.Action ?? throw new ArgumentException("Action definition has no action.", nameof(actionDefinition));
            if (archiveEntry == null)
            {
                throw new ArgumentNullException(nameof(archiveEntry));
            }

            string actionName = actionDefinition.Ribbon?.Button?.Name ?? action.FunctionName;
            string errorTitle = action.Locale?.ErrorDialogTitle ?? actionName;

            JToken targetId = archiveEntry.Id.ToString();
            ActionExecutionPreconditionResult precondition = null;

            // preconditions
            if (!string.IsNullOrEmpty(action.Preconditions?.FunctionName))
            {
                precondition = new ActionExecutionPreconditionResult(this.ExecuteRegisteredFunction(action.Preconditions.FunctionName, new JObject { { Constants.OBJECT_ID_PROPERTY_NAME, targetId } }));
                if (!precondition.IsValid)
                {
                    this.LogInfo($"Action '{actionName}' is not executed, because its preconditions are not fulfilled. {precondition.ErrorMessage}");
                    if (!string.IsNullOrEmpty(precondition.ErrorMessage))
                    {
                        this.ErrorPresenter?.Invoke(errorTitle, precondition.ErrorMessage);
                    }

                    return;
                }

                if (precondition.TargetId != null && precondition.TargetId.Type != JTokenType.Null)
                {
                    targetId = precondition.TargetId;
                }
            }

            // type selection
            SolutionType solutionType = null;
            if (action.SelectSolutionType != null)
            {
                var solutionTypes = precondition?.SolutionTypes;
                if ((solutionTypes == null || solutionTypes.Count == 0) && !string.IsNullOrEmpty(action.SelectSolutionType.FunctionName))
                {
                    solutionTypes = BusinessSolutionHelper.GetSolutionTypes(this.ExecuteRegisteredFunction(action.SelectSolutionType.FunctionName, new JObject { { Constants.OBJECT_ID_PROPERTY_NAME, targetId } }));
                }

                if (solutionTypes == null || solutionTypes.Count == 0)
                {
                    this.ErrorPresenter?.Invoke(errorTitle, action.Locale?.TypesDialogNoTypes ?? action.Locale?.TypesDialogText);
                    return;
                }

                solutionType = solutionTypes.Count == 1 ? solutionTypes[0] : this.SolutionTypeSelector?.Invoke(solutionTypes, action.Locale);
                if (solutionType == null)
                {
                    this.LogDebug($"Action '{actionName}' has been canceled in type selection.");
                    return;
                }
            }

            // tree selection
            var treeSelection = new TreeSelection(string.Empty, string.Empty);
            if (action.SelectTree != null)
            {
                treeSelection = this.TreeEntrySelector?.Invoke(action.SelectTree, this.GetTreeRoot(action.SelectTree), action.Locale);
                if (treeSelection == null)
                {
                    this.LogDebug($"Action '{actionName}' has been canceled in tree selection.");
                    return;
                }
            }

            var configuration = new ActionExecutionConfiguration
            {
                ObjectId = targetId,
                SolutionType = solutionType?.OriginalObject ?? JValue.CreateNull(),
                PreconditionResult = precondition?.OriginalObject ?? (JToken)JValue.CreateNull(),
                TreeSelection = treeSelection,
            };
            string configurationJson = JsonConvert.SerializeObject(configuration);

            if (!string.IsNullOrEmpty(action.ConfigurationTemplate))
            {
                configurationJson = this.ExecuteRegisteredFunction(Constants.HANDLEBARS_REGISTERED_FUNCTION_NAME, new JObject
                {
                    { "template", action.ConfigurationTemplate },
                    { "data", JObject.FromObject(configuration) },
                });
            }

            IServerComponentFunctionArgs args = action.ServerComponent == ActionExecutionServerComponent.AS
                ? (IServerComponentFunctionArgs)new AutomationServiceFunctionArgs(actionName, action.SolutionName, action.FunctionName, configurationJson, callback)
                : new IndexServerFunctionArgs(actionName, action.FunctionName, configurationJson, callback);

            this.Execute(args, action.SolutionName, errorTitle);
        }

        /// <summary>
        /// Calls the index server function or the automation service rule of the given arguments and hands its result to their callback.
        /// An asynchronous automation service call returns at once.
        /// </summary>
        /// <param name="args">The server function to call</param>
        /// <param name="solutionName">The name of the business solution, for the events of the result</param>
        /// <param name="errorTitle">Title of an error shown when the automation service refuses</param>
        public void Execute(IServerComponentFunctionArgs args, string solutionName, string errorTitle = null)
        {
            if (args is AutomationServiceFunctionArgs automationServiceArgs && automationServiceArgs.IsAsync)
            {
                Task.Run(() => this.ExecuteServerFunction(args, solutionName, errorTitle));
                return;
            }

            this.ExecuteServerFunction(args, solutionName, errorTitle);
        }

        /// <summary>
        /// Executes the events of an action result in order. An event that asks for a further action gets it called, and that result's
        /// events are executed in turn.
        /// </summary>
        /// <param name="executionResult">The result of an action</param>
        /// <param name="dataProvider">The execution data provider</param>
        /// <param name="solutionName">The name of the business solution</param>
        public void ExecuteEvents(ActionExecutionResult executionResult, IFunctionExecutionDataProvider dataProvider, string solutionName)
        {
            var context = new ActionEventContext { IsDirtySord = true, IsDirtyWfState = true };

            foreach (var actionEvent in executionResult.Events)
            {
                actionEvent.SolutionName = solutionName;
                var furtherAction = actionEvent.Execute(dataProvider, context);

                if (furtherAction is IndexServerFunctionArgs indexServerArgs)
                {
                    furtherAction = new IndexServerFunctionArgs(indexServerArgs.LocalizedActionName, indexServerArgs.FunctionName, indexServerArgs.ConfigurationJsonString,
                                                                result => this.ExecuteEvents(result, dataProvider, solutionName));
                }
                else if (furtherAction is AutomationServiceFunctionArgs automationServiceArgs)
                {
                    furtherAction = new AutomationServiceFunctionArgs(automationServiceArgs.LocalizedActionName, automationServiceArgs.SolutionName, automationServiceArgs.DirectRuleName,
                                                                      automationServiceArgs.Parameter, result => this.ExecuteEvents(result, dataProvider, solutionName), automationServiceArgs.IsAsync);
                }

                if (furtherAction != null)
                {
                    this.Execute(furtherAction, solutionName);
                }
            }
        }

        private void ExecuteServerFunction(IServerComponentFunctionArgs args, string solutionName, string errorTitle)
        {
            try
            {
                string resultJson;
                if (args is AutomationServiceFunctionArgs automationServiceArgs)
                {
                    var parameter = new AutomationServiceExecutionParameter(automationServiceArgs.SolutionName ?? solutionName, automationServiceArgs.DirectRuleName,
                                                                            automationServiceArgs.Parameter, this._ixConnection.Session.LoginResult.clientInfo.language);
                    var response = new AutomationServiceResponse(this.ExecuteRegisteredFunction(Constants.EXECUTE_AUTOMATION_SERVICE_ACTION_REGISTERED_FUNCTION_NAME, JsonConvert.SerializeObject(parameter)));
                    if (!response.IsResponseOk)
                    {
                        this.LogError($"Automation service refused action '{args.LocalizedActionName}' with code {response.ResponseCode}: {response.Content}");
                        this.ErrorPresenter?.Invoke(errorTitle ?? args.LocalizedActionName, response.Content ?? response.ResponseCode);
                        return;
                    }

                    resultJson = string.IsNullOrEmpty(response.Content) ? Constants.EMPTY_JSON_STRING : response.Content;
                }
                else
                {
                    var indexServerArgs = (IndexServerFunctionArgs)args;
                    resultJson = this.ExecuteRegisteredFunction(indexServerArgs.FunctionName, indexServerArgs.ConfigurationJsonString);
                }

                args.Callback?.Invoke(new ActionExecutionResult(resultJson, args.LocalizedActionName));
            }
            catch (Exception ex)
            {
                this.LogError($"An error occured while executing action '{args.LocalizedActionName}'.", ex);
                this.ErrorPresenter?.Invoke(errorTitle ?? args.LocalizedActionName, ex.Message);
            }
        }

        /// <summary>
        /// The root of the tree selection: given, or read from a property of a configuration file of the server.
        /// </summary>
        private string GetTreeRoot(ActionDefinitionSelectTree selectTree)
        {
            if (!string.IsNullOrEmpty(selectTree.Root) || string.IsNullOrEmpty(selectTree.RootFromConfigFile))
            {
                return selectTree.Root;
            }

            var configuration = JToken.Parse(this.ExecuteRegisteredFunction(Constants.LOAD_CONFIGURATION_REGISTERED_FUNCTION_NAME, new JObject { { "file", selectTree.RootFromConfigFile } }));
            return string.IsNullOrEmpty(selectTree.RootFromConfigProperty) ? null : (string)configuration.SelectToken(selectTree.RootFromConfigProperty);
        }

        private string ExecuteRegisteredFunction(string functionName, JObject parameter)
        {
            return this.ExecuteRegisteredFunction(functionName, JsonConvert.SerializeObject(parameter));
        }

        private string ExecuteRegisteredFunction(string functionName, string parameter)
        {
            return BusinessSolutionHelper.ExecuteRegisteredFunction(this._ixConnection, functionName, parameter);
        }
    }
}
