using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Provides description of a business solution select tree
    /// </summary>
    public class ActionDefinitionSelectTree
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionSelectTree"/> class.
        /// </summary>
        /// <param name="selectTreeJToken">Json select tree definition parsed in a <see cref="JToken"/> instance</param>
        public ActionDefinitionSelectTree(JToken selectTreeJToken)
        {
            if (selectTreeJToken is null)
                throw new ArgumentNullException(nameof(selectTreeJToken));

            Root = selectTreeJToken["root"].TryGetStringValue();
            RootFromConfigFile = selectTreeJToken["rootFromCfgFile"].TryGetStringValue();
            RootFromConfigProperty = selectTreeJToken["rootFromCfgProperty"].TryGetStringValue();
            AreDocumentsSelectable = selectTreeJToken["document"].TryGetBoolValue(true);
            AreFoldersSelectable = selectTreeJToken["folder"].TryGetBoolValue(true);
            ShowFavorites = selectTreeJToken["favorite"].TryGetBoolValue(true);
        }

        /// <summary>
        /// Gets the root directory that contains all selectable items
        /// to execute the business solution action
        /// </summary>
        public string Root { get; }

        /// <summary>
        /// If specified, call the configured config file function and use its result as the root directory. 
        /// Same behaviour as **root** but use configuration function result
        /// </summary>
        public string RootFromConfigFile { get; }

        /// <summary>
        /// If specified, extract property and use its value as the root directory. 
        /// Same behaviour as **root** but use property value
        /// </summary>
        public string RootFromConfigProperty { get; }

        /// <summary>
        /// Gets a value indicating whether document can be selected
        /// </summary>
        public bool AreDocumentsSelectable { get; }

        /// <summary>
        /// Gets a value indicating whether folders can be selected
        /// </summary>
        public bool AreFoldersSelectable { get; }

        /// <summary>
        /// Gets a value indicating whether the Favorites dialog can be used to select an item
        /// </summary>
        public bool ShowFavorites { get; }
    }
}
