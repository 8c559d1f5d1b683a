using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    ///     Represents an ApplicationInfo.
    /// </summary>
    public class ApplicationInfo
    {
        /// <summary>
        ///     Initialize an instance.
        /// </summary>
        public ApplicationInfo()
        {
        }

        /// <summary>
        ///     Initialize an instance from a given token.
        /// </summary>
        /// <param name="token">token</param>
        public ApplicationInfo(JToken token)
        {
            if (token == null) return;
            Page = token["page"] != null ? new Page(token["page"]) : null;
            Application = token["application"] != null ? new Application(token["application"]) : null;
        }

        public ApplicationInfo(Application application, Page page = null)
        {
            Application = application;
            Page = page;
        }

        /// <summary>
        ///     Gets or sets the application.
        /// </summary>
        [JsonProperty("application")]
        public Application Application { get; set; }

        /// <summary>
        ///     Gets or sets the page.
        /// </summary>
        [JsonProperty("page")]
        public Page Page { get; set; }
    }
}
