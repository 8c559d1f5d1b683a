namespace Obsalin.NETClient.BusinessSolutions.ActionExecution
{
    using System;
    using Workflows.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Representation of a solution type of a precondition result.
    /// </summary>
    public class SolutionType
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionType"/> class.
        /// </summary>
        /// <param name="jToken">The json object of a solution type.</param>
        public SolutionType(JToken jToken)
        {
            if (jToken == null)
            {
                throw new ArgumentNullException(nameof(jToken));
            }

            this.OriginalObject = jToken;

            this.ObjectId = jToken["objId"].TryGetStringValue();
            this.Name = jToken["name"].TryGetStringValue();
            this.Description = jToken["desc"].TryGetStringValue();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the id of the solution type.
        /// </summary>
        [JsonProperty("objId", Required = Required.Always)]
        public string ObjectId { get; }

        /// <summary>
        /// Gets the name of the solution type.
        /// </summary>
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; }

        /// <summary>
        /// Gets the description of the solution type
        /// </summary>
        [JsonProperty("desc", Required = Required.Always)]
        public string Description { get; }

        /// <summary>
        /// Gets the original parsed solution type json object.
        /// </summary>
        public JToken OriginalObject { get; }

        #endregion
    }
}
