using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.FunctionArgs
{
    /// <summary>
    /// Contains parameters for using automation service from actions without using handlebars
    /// </summary>
    public class AutomationServiceExecutionParameter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationServiceExecutionParameter"/> class.
        /// </summary>
        /// <param name="solutionName">The name of the business solution the action is provided for</param>
        /// <param name="actionName">The name of the action</param>
        /// <param name="configuration">Configuration json parameter as single text for server component</param>
        /// <param name="language">String of the client language</param>
        public AutomationServiceExecutionParameter(string solutionName, string actionName, string configuration, string language)
        {
            SolutionName = solutionName;
            ActionName = actionName;
            Configuration = configuration;
            ConnectionParameter = JsonConvert.SerializeObject(new JObject
            {
                { Constants.LANGUAGE_PROPERTY_NAME, language },
            });
        }

        /// <summary>
        /// Gets or sets the name of the solution that is supposed to process the rule
        /// </summary>
        [JsonProperty("solution")]
        public string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the name of the rule to be executed through its corresponding service
        /// </summary>
        [JsonProperty("action")]
        public string ActionName { get; set; }

        /// <summary>
        /// Gets or sets the configuration json as single text, that is supposed to be used by rule
        /// </summary>
        [JsonProperty("config")]
        [JsonConverter(typeof(Workflows.Converters.RawValueJsonConverter))]
        public string Configuration { get; set; }

        /// <summary>
        /// Gets or sets rule workflow parameter (external thesaurus rule parameter)
        /// </summary>
        [JsonProperty("connParams")]
        [JsonConverter(typeof(Workflows.Converters.RawValueJsonConverter))]
        public string ConnectionParameter { get; set; }
    }
}
