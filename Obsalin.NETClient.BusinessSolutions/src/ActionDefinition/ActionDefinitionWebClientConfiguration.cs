using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Contains all configuration for icon appearance in webclient
    /// </summary>
    public class ActionDefinitionWebClientConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionWebClientConfiguration"/> class.
        /// </summary>
        /// <param name="webJToken">The web client button configuration definition parsed in a <see cref="JToken"/> object</param>
        public ActionDefinitionWebClientConfiguration(JToken webJToken)
        {
            if (webJToken is null)
                throw new ArgumentNullException(nameof(webJToken));

            SmallIcon = webJToken["smallIcon"].TryGetStringValue();
            SmallIconHighRes = webJToken["smallIconHighRes"].TryGetStringValue();
            BigIcon = webJToken["bigIcon"].TryGetStringValue();
            BigIconHighRes = webJToken["bigIconHighRes"].TryGetStringValue();
            IconName = webJToken["iconName"].TryGetStringValue();
        }

        /// <summary>
        /// Gets the path for small icon png image
        /// </summary>
        public string SmallIcon { get; }

        /// <summary>
        /// Gets the path for high resolution small icon png image
        /// </summary>
        public string SmallIconHighRes { get; }

        /// <summary>
        /// Gets the path for big icon png image
        /// </summary>
        public string BigIcon { get; }

        /// <summary>
        /// Gets the path for high resolution big icon png image
        /// </summary>
        public string BigIconHighRes { get; }

        /// <summary>
        /// Gets a name that is used to load an icon from assemblyresource for the button
        /// </summary>
        public string IconName { get; }
    }
}
