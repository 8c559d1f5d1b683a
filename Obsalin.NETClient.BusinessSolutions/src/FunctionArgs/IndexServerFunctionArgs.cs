using Obsalin.NETClient.BusinessSolutions.Interfaces;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.FunctionArgs
{
    /// <summary>
    /// Contains all information about index server function for settings
    /// </summary>
    public class IndexServerFunctionArgs : IServerComponentFunctionArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexServerFunctionArgs"/> class.
        /// </summary>
        /// <param name="localizedActionName">Name of the action that requests a function</param>
        /// <param name="functionName">Name of the function to be called / fct name</param>
        /// <param name="configurationJsonString">String of the configuration jsontext </param>
        /// <param name="callback">Action result to execute / delegate JS function for result</param>
        public IndexServerFunctionArgs(string localizedActionName, string functionName, string configurationJsonString, ActionResultCallback callback)
        {
            LocalizedActionName = localizedActionName;
            FunctionName = functionName;
            ConfigurationJsonString = configurationJsonString;
            Callback = callback;
        }

        /// <summary>
        /// Gets localized action name or caption
        /// </summary>
        public string LocalizedActionName { get; private set; }

        /// <summary>
        /// Name of the function to be called / fct name
        /// </summary>
        public string FunctionName { get; private set; }

        /// <summary>
        /// String of the configuration jsontext
        /// </summary>
        public string ConfigurationJsonString { get; private set; }

        /// <summary>
        /// Action result to execute / delegate JS function for result
        /// </summary>
        public ActionResultCallback Callback { get; private set; }
    }
}
