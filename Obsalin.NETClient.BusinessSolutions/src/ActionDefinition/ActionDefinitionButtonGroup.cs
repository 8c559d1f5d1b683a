using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Provides description of a business solution button group
    /// </summary>
    public class ActionDefinitionButtonGroup
    {
        private const string SMALL_SIZE_MODE = "small";
        private const string BIG_SIZE_MODE = "big";

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionButtonGroup"/> class.
        /// </summary>
        /// <param name="buttonGroupJToken">The button group json definition parsed in a <see cref="JToken"/> object</param>
        public ActionDefinitionButtonGroup(JToken buttonGroupJToken)
        {
            if (buttonGroupJToken is null)
                throw new ArgumentNullException(nameof(buttonGroupJToken));

            Name = buttonGroupJToken["name"].TryGetStringValue();
            var sizeModeAsString = buttonGroupJToken["mode"].TryGetStringValue();

            if (string.Equals(sizeModeAsString, SMALL_SIZE_MODE, StringComparison.InvariantCultureIgnoreCase))
                Size = BusinessSolutionButtonSizeMode.Small;
            else if (string.Equals(sizeModeAsString, BIG_SIZE_MODE, StringComparison.InvariantCultureIgnoreCase))
                Size = BusinessSolutionButtonSizeMode.Big;
            else
                Size = BusinessSolutionButtonSizeMode.Unknown;

            Text = buttonGroupJToken["text"].TryGetStringValue();
            Position = buttonGroupJToken["position"].TryGetIntValue();
        }

        /// <summary>
        /// Gets the name of the group
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the size type of the button if given, otherwise unknown
        /// </summary>
        public BusinessSolutionButtonSizeMode Size { get; }

        /// <summary>
        /// Gets the text of the group
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the position of the group in the ribbon
        /// </summary>
        public int Position { get; }
    }
}
