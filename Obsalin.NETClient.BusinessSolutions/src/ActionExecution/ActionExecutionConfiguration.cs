namespace Obsalin.NETClient.BusinessSolutions.ActionExecution
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Concrete implementation of an action event's configuration
    /// </summary>
    public class ActionExecutionConfiguration
    {
        /// <summary>
        /// Gets the id of the object that is affected by the server execution step.
        /// </summary>
        [JsonProperty("objId", Required = Required.Always)]
        public JToken ObjectId { get; set; }

        /// <summary>
        /// Gets the type of the object that is affected by the server execution step.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        public JToken SolutionType { get; set; }

        /// <summary>
        /// Gets the preconditions of the server execution
        /// </summary>
        [JsonProperty("preconditions", Required = Required.Always)]
        public JToken PreconditionResult { get; set; }

        /// <summary>
        /// Gets the tree object that is selected for click operation
        /// </summary>
        [JsonProperty("tree", Required = Required.Always)]
        public TreeSelection TreeSelection { get; set; }
    }
}
