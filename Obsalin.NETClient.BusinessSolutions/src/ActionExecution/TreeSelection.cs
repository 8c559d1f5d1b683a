namespace Obsalin.NETClient.BusinessSolutions.ActionExecution
{
    using Newtonsoft.Json;

    /// <summary>
    /// A tree object model class holds the name and objId
    /// </summary>
    public class TreeSelection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeSelection" /> class.
        /// </summary>
        /// <param name="name">The diplay name</param>
        /// <param name="obectjId">The object id</param>
        public TreeSelection(string name, string obectjId)
        {
            this.Name = name;
            this.ObectjId = obectjId;
        }

        /// <summary>
        /// Gets the name of the tree item to be clicked
        /// </summary>
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; private set; }

        /// <summary>
        /// Gets the object id of the tree object
        /// </summary>
        [JsonProperty("objId", Required = Required.Always)]
        public string ObectjId { get; private set; }
    }
}
