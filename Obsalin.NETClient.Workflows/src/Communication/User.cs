using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    ///     Represents an User.
    /// </summary>
    public class User
    {
        /// <summary>
        ///     Initialize an instance.
        /// </summary>
        public User()
        {
        }

        /// <summary>
        ///     Initialize an instance from a given token.
        /// </summary>
        /// <param name="token">token</param>
        public User(JToken token)
        {
            if (token == null) return;
            Name = (string) token["userName"] ?? string.Empty;
            Id = (string) token["userId"] ?? string.Empty;
        }

        /// <summary>
        ///     Initialize an instance. Set name and id.
        /// </summary>
        /// <param name="name">The name of the user.</param>
        /// <param name="id">The id of the user.</param>
        public User(string name, string id)
        {
            Name = name;
            Id = id;
        }

        /// <summary>
        ///     Gets or sets the name of the user.
        /// </summary>
        [JsonProperty("userName")]
        public string Name { get; set; }

        /// <summary>
        ///     Gets or sets the id of the user.
        /// </summary>
        [JsonProperty("userId")]
        public string Id { get; set; }
    }
}
