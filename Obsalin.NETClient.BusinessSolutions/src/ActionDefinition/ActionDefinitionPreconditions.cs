using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Provides description of a business solution preconditions
    /// </summary>
    public class ActionDefinitionPreconditions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionPreconditions"/> class.
        /// </summary>
        /// <param name="preconditionsJToken">Json precondition definition parsed in a <see cref="JToken"/> instance</param>
        public ActionDefinitionPreconditions(JToken preconditionsJToken)
        {
            if (preconditionsJToken is null)
                throw new ArgumentNullException(nameof(preconditionsJToken));

            FunctionName = preconditionsJToken["fct"].TryGetStringValue();
        }

        /// <summary>
        /// Gets the name of the precondition function
        /// </summary>
        public string FunctionName { get; }
    }
}
