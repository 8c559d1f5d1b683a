namespace Obsalin.NETClient.BusinessSolutions.ActionExecution
{
    using System;
    using Workflows.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Concrete implementation of an automation service response
    /// </summary>
    public class AutomationServiceResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutomationServiceResponse"/> class based on a json text.
        /// </summary>
        /// <param name="jsonString">Json text.</param>
        /// <exception cref="ArgumentException">Thrown if automation service response json text has invalid type.</exception>
        /// <exception cref="InvalidOperationException">Thrown if parsing the json text fails.</exception>
        public AutomationServiceResponse(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString))
            {
                throw new ArgumentException("Given automation service response result as json text is null or empty.");
            }

            JObject automationServiceResponseObj = JObject.Parse(jsonString);

            if (automationServiceResponseObj == null)
            {
                throw new InvalidOperationException($"Parsing  automation service response from given json text failed. Parsing passed in json text failed.");
            }

            this.IsResponseOk = automationServiceResponseObj["responseOk"].TryGetBoolValue();
            this.ResponseCode = automationServiceResponseObj["responseCode"].TryGetStringValue();
            this.Content = automationServiceResponseObj["content"].TryGetStringValue();
        }

        /// <summary>
        /// Gets a value indicating whether the response is ok
        /// </summary>
        [JsonProperty("responseOk")]
        public bool IsResponseOk { get; private set;  }

        /// <summary>
        /// Gets the response code from the response
        /// </summary>
        [JsonProperty("responseCode")]
        public string ResponseCode { get; private set; }

        /// <summary>
        /// Gets the content string from the response
        /// </summary>
        [JsonProperty("content")]
        public string Content { get; private set; }
    }
}
