using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.BusinessSolutions.Interfaces;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Workflows.Extensions;

namespace Obsalin.NETClient.BusinessSolutions.FunctionArgs
{
    /// <summary>
    /// Contains all information about an automation service function to execute action
    /// </summary>
    public class AutomationServiceFunctionArgs : IServerComponentFunctionArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationServiceFunctionArgs"/> class.
        /// </summary>
        /// <param name="localizedActionName">Acion name, that already have been localized according to client language</param>
        /// <param name="solutionName">Name of the solution being processed</param>
        /// <param name="directRuleName">Name of the rule that is used for processing</param>
        /// <param name="parameter">External rule parameter</param>
        /// <param name="callback">Callback that gets called when execution of rule is complete.</param>
        /// <param name="isAsync">If <c>true</c> call Start, otherwise Execute.</param>
        public AutomationServiceFunctionArgs(string localizedActionName, string solutionName, string directRuleName, string parameter = null, ActionResultCallback callback = null, bool isAsync = false)
        {
            LocalizedActionName = localizedActionName;
            SolutionName = solutionName;
            DirectRuleName = directRuleName;
            Parameter = parameter;
            Callback = callback;
            IsAsync = isAsync;
        }

        /// <summary>
        /// Gets localized action name or caption
        /// </summary>
        public string LocalizedActionName { get; private set; }

        /// <summary>
        /// Gets the name of the solution that action data belongs to
        /// </summary>
        public string SolutionName { get; private set; }

        /// <summary>
        /// Gets executing rule name
        /// </summary>
        public string DirectRuleName { get; private set; }

        /// <summary>
        /// Gets rule workflow parameter (external thesaurus rule parameter)
        /// </summary>
        public string Parameter { get; private set; }

        /// <summary>
        /// Gets callback to be called after server function execution completes.
        /// First argument: <see cref="ActionResult"/> object.
        /// Second argument: Any exception occurred on client.
        /// </summary>
        public ActionResultCallback Callback { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the automation service function executed via Execute or Start
        /// </summary>
        public bool IsAsync { get; private set; }
    }
}
