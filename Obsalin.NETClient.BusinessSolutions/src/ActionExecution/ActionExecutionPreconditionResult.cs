namespace Obsalin.NETClient.BusinessSolutions.ActionExecution
{
    using System;
    using System.Collections.Generic;
    using Workflows.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents the precondition results for a action execution.
    /// </summary>
    public class ActionExecutionPreconditionResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionExecutionPreconditionResult"/> class based on a json text.
        /// </summary>
        /// <param name="jsonString">Json text.</param>
        /// <exception cref="ArgumentException">Thrown if precondition json text has invalid type.</exception>
        /// <exception cref="InvalidOperationException">Thrown if parsing the json text fails.</exception>
        public ActionExecutionPreconditionResult(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString))
            {
                throw new ArgumentException($"Given precondition result as json text is null or empty.");
            }

            JObject preconditionObj = JObject.Parse(jsonString);

            if (preconditionObj == null)
            {
                throw new InvalidOperationException($"Parsing precondition result from given json text failed. Parsing passed in json text failed.");
            }
            this.OriginalObject = preconditionObj;

            this.IsValid = preconditionObj["valid"].TryGetBoolValue();
            this.ErrorMessage = preconditionObj["msg"].TryGetStringValue();
            this.TargetId = preconditionObj["targetId"];
            this.SolutionTypes = null;
            var typesTokenObj = preconditionObj["types"] != null ? JArray.FromObject(preconditionObj["types"]) : null;
            if (typesTokenObj != null)
            {
                this.SolutionTypes = new List<SolutionType>();

                var typeChildren = typesTokenObj.Children();
                foreach (var child in typeChildren)
                {
                    this.SolutionTypes.Add(new SolutionType(child));
                }
            }
        }

        /// <summary>
        /// Gets the information if the solution is valid or not. If invalid the solution will usually not be shown to user.
        /// </summary>
        [JsonProperty("valid")]
        public bool IsValid { get; }

        /// <summary>
        /// Gets the error message. If this contains a value the solution will only be shown to administrators.
        /// Only evaluated if 'valid' is false.
        /// </summary>
        [JsonProperty("msg")]
        public string ErrorMessage { get; }

        /// <summary>
        /// Gets the id of the precondition target.
        /// Can be object id or task id.
        /// </summary>
        [JsonProperty("targetId")]
        public JToken TargetId { get; }

        /// <summary>
        /// Gets the available solution types for the targetId.
        /// Only one item should be returned if precondition 'fixedType' was specified.
        /// </summary>
        [JsonProperty("types")]
        public List<SolutionType> SolutionTypes { get; }

        /// <summary>
        /// Gets the original precondition json object.
        /// </summary>
        public JObject OriginalObject { get; }
    }
}
