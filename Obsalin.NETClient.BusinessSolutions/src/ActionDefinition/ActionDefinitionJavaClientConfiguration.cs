using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Contains all configuration for motif button appearance in java client
    /// </summary>
    public class ActionDefinitionJavaClientConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionJavaClientConfiguration"/> class.
        /// </summary>
        /// <param name="jcToken">The java client button configuration definition parsed in a <see cref="JToken"/> object</param>
        public ActionDefinitionJavaClientConfiguration(JToken jcToken)
        {
            if (jcToken is null)
                throw new ArgumentNullException(nameof(jcToken));

            ButtonId = jcToken["buttonId"].TryGetStringValue();
        }

        /// <summary>
        /// Gets the identifier for the button in the Java client
        /// </summary>
        public string ButtonId { get; }
    }
}
