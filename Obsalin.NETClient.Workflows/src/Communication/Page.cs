using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    ///     Represents a Page.
    /// </summary>
    public class Page
    {
        /// <summary>
        ///     Initialize an instance.
        /// </summary>
        public Page()
        {
        }

        /// <summary>
        ///     Initialize an instance from a given token.
        /// </summary>
        /// <param name="token">token</param>
        public Page(JToken token)
        {
            if (token == null) return;
            Name = (string) token["name"] ?? string.Empty;
        }

        /// <summary>
        ///     Name of page.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
