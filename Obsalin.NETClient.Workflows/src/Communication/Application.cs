using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    ///     Represents an Application.
    /// </summary>
    public class Application
    {
        /// <summary>
        ///     Initialize an instance.
        /// </summary>
        public Application()
        {
        }

        /// <summary>
        ///     Initialize an instance from a given token.
        /// </summary>
        /// <param name="token">token</param>
        public Application(JToken token)
        {
            if (token == null) return;
            Name = (string) token["name"] ?? string.Empty;
            Version = (string) token["version"] ?? string.Empty;
        }

        /// <summary>
        ///     Initialize an instance. Set name and version.
        /// </summary>
        /// <param name="name">The name of the application.</param>
        /// <param name="version">The version of the application.</param>
        public Application(string name, string version)
        {
            Name = name;
            Version = version;
        }

        /// <summary>
        ///     Name of the application.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        ///     Version of the application.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
