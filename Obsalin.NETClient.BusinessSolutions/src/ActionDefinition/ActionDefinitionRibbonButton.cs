using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Contains information about a ribbon button for business solution actions
    /// </summary>
    public class ActionDefinitionRibbonButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionRibbonButton"/> class.
        /// </summary>
        /// <param name="buttonJToken">The ribbon button definition used to create an instance.</param>
        /// <param name="size">The display size mode for the button.</param>
        public ActionDefinitionRibbonButton(JToken buttonJToken, BusinessSolutionButtonSizeMode size)
        {
            if (buttonJToken is null)
                throw new ArgumentNullException(nameof(buttonJToken));

            Name = buttonJToken["name"].TryGetStringValue();
            Text = buttonJToken["text"].TryGetStringValue();
            SplitText = buttonJToken["splitText"].TryGetStringValue();
            TooltipText = buttonJToken["tooltipText"].TryGetStringValue();
            Access = !buttonJToken["access"].IsNull() ? new ActionDefinitionAccess(buttonJToken["access"]) : null;
            WebClientConfig = !buttonJToken["web"].IsNull() ? new ActionDefinitionWebClientConfiguration(buttonJToken["web"]) : null;
            JavaClientConfig = !buttonJToken["jc"].IsNull() ? new ActionDefinitionJavaClientConfiguration(buttonJToken["jc"]) : null;
            Position = buttonJToken["position"].TryGetIntValue();
            AsTile = buttonJToken["asTile"].TryGetBoolValue();
            DisplaySize = size;
        }

        /// <summary>
        /// Gets the name of the action button
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the text of the action button
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the split text of the action button
        /// </summary>
        public string SplitText { get; }

        /// <summary>
        /// Gets the tooltip text of the action button
        /// </summary>
        public string TooltipText { get; }

        /// <summary>
        /// Gets description of acces restrictions of the action button
        /// </summary>
        public ActionDefinitionAccess Access { get; }

        /// <summary>
        /// Gets description of how the action button gets displayed on web client
        /// </summary>
        public ActionDefinitionWebClientConfiguration WebClientConfig { get; }

        /// <summary>
        /// Gets description of how the action button gets displayed on java client
        /// </summary>
        public ActionDefinitionJavaClientConfiguration JavaClientConfig { get; }

        /// <summary>
        /// Gets the position of the button in the ribbon group
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Gets a value indicating whether if the button should be in a group a ribbon or as empty parent button as tile
        /// </summary>
        public bool? AsTile { get; }

        /// <summary>
        /// Gets a png image as byte array
        /// </summary>
        public byte[] Glyph { get; set; }

        /// <summary>
        /// Gets the display size mode for the button
        /// </summary>
        public BusinessSolutionButtonSizeMode DisplaySize { get; set; }
    }
}
