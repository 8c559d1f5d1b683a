using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Provides description of a business solution select type
    /// </summary>
    public class ActionDefinitionSelectType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionSelectType"/> class.
        /// </summary>
        /// <param name="selectTypeJToken">Json select type definition parsed in a <see cref="JToken"/> instance</param>
        public ActionDefinitionSelectType(JToken selectTypeJToken)
        {
            if (selectTypeJToken is null)
                throw new ArgumentNullException(nameof(selectTypeJToken));

            FunctionName = selectTypeJToken["fct"].TryGetStringValue();
            ConfigurationTemplate = selectTypeJToken["cfgTemplate"].TryGetStringValue();
        }

        /// <summary>
        /// Gets the name of the select type function
        /// </summary>
        public string FunctionName { get; }

        /// <summary>
        /// Gets the configuration template of the action definition with placeholders for substitution
        /// </summary>
        public string ConfigurationTemplate { get; }
    }
}
