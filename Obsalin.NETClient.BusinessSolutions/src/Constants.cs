namespace Obsalin.NETClient.BusinessSolutions
{
    /// <summary>
    /// Constants that are used thought the whole business solution client code
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Name of the folder, that contains all client business solution data
        /// </summary>
        public const string BUSINESS_SOLUTION_DATA_DIRECTORY_NAME = "BusinessSolutionData";

        /// <summary>
        /// File name of the business solution action definition file
        /// </summary>
        public const string ACTION_DEFINITION_FILE_NAME = "ActionDefinitions.json";

        /// <summary>
        /// Prefix of all script button image names separated by an underscore
        /// </summary>
        public const string BUTTON_IMAGE_NAME_PREFIX = "ScriptButton";

        /// <summary>
        /// Suffix of a script button that contains a small image
        /// </summary>
        public const string BUTTON_SMALL_IMAGE_NAME_SUFFIX = "_16";

        /// <summary>
        /// Group id of the index field that holds information wich solution type a document is.
        /// See SOL_TYPE.GRP in sol_conf
        /// </summary>
        public const string SOLUTION_TYPE_INDEX_FIELD_GROUP_ID = "SOL_TYPE";

        /// <summary>
        /// Empty json string "{}"
        /// </summary>
        public const string EMPTY_JSON_STRING = "{}";

        /// <summary>
        /// Name of the registered function that loads the configuration
        /// </summary>
        public const string LOAD_CONFIGURATION_REGISTERED_FUNCTION_NAME = "RF_sol_common_service_GetConfig";

        /// <summary>
        /// Name of the registered function that executes an automation service action
        /// </summary>
        public const string EXECUTE_AUTOMATION_SERVICE_ACTION_REGISTERED_FUNCTION_NAME = "RF_sol_common_service_ExecuteAsAction";

        /// <summary>
        /// Name of the registered function that gets estartable workflow information from sol_conf
        /// </summary>
        public const string GET_WORKFLOW_METADATA_REGISTERED_FUNCTION_NAME = "RF_sol_common_service_GetWorkflowMetadata";

        /// <summary>
        /// Name of the registered function that is used for hadlebars implementation
        /// </summary>
		public const string HANDLEBARS_REGISTERED_FUNCTION_NAME = "RF_sol_common_service_DMSDesktopHandlebars";

        /// <summary>
        /// Name of the registered function with which localization from server takes place
        /// </summary>
        public const string TRANSLATE_FROM_SERVER_REGISTERED_FUNCTION_NAME = "RF_sol_common_service_DMSDesktopTranslate";

        /// <summary>
        /// Name of the registered function with which the constant "formCanceled" is returned from webclient instead of undefined
        /// </summary>
        public const string ACTION_CANCEL_FORM_REGISTERED_FUNCTION_NAME = "RF_sol_common_service_ActionCancelForm";

        /// <summary>
        /// Name of the registered function with which the action definitions is returned
        /// </summary>
        public static string GET_ACTION_DEFINITIONS_REGISTERED_FUNCTION_NAME = "RF_sol_common_services_ActionDefinitionCollector";

        /// <summary>
        /// JSonProperty object id
        /// </summary>
        public const string OBJECT_ID_PROPERTY_NAME = "objId";

        /// <summary>
        /// JSonProperty target id
        /// </summary>
        public const string TARGET_ID_PROPERTY_NAME = "targetId";

        /// <summary>
        /// JSonProperty error status
        /// </summary>
        public const string STATUS_PROPERTY_NAME = "status";

        /// <summary>
        /// Resource key of the error dialog title
        /// </summary>
        public const string ERROR_DIALOG_TITLE_RESOURCE_KEY = "sol.common.client.ActionHandler.errordlg.title";

        /// <summary>
        /// Name of the json property that holds keys for localization from server
        /// </summary>
        public static string TRANSLATE_FROM_SERVER_PROPERTY_NAME = "keys";

        /// <summary>
        /// Name of the language json property
        /// </summary>
        public static string LANGUAGE_PROPERTY_NAME = "language";
    }
}
