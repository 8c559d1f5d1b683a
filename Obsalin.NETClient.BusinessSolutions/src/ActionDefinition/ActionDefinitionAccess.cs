using System;
using System.Collections.Generic;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Contains information about access restrictions for advanced business solution actions
    /// </summary>
    public class ActionDefinitionAccess
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionAccess"/> class.
        /// </summary>
        /// <param name="accessJToken">The access definition used to create an instance.</param>
        public ActionDefinitionAccess(JToken accessJToken)
        {
            if (accessJToken is null)
                throw new ArgumentNullException(nameof(accessJToken));

            AllowedArchiveEntryTypes = AllowedArchiveEntryTypes.NoRestrictions;

            if (accessJToken["document"].TryGetBoolValue())
                AllowedArchiveEntryTypes |= AllowedArchiveEntryTypes.Documents;

            if (accessJToken["folder"].TryGetBoolValue())
                AllowedArchiveEntryTypes |= AllowedArchiveEntryTypes.Folders;

            if (accessJToken["multi"].TryGetBoolValue())
                IsMultiSelectionAllowed = true;

            SolutionTypes = new List<string>();
            var solTypesJToken = accessJToken["solTypes"];

            if (!(solTypesJToken is null) && solTypesJToken.HasValues)
            {
                foreach (var solutionTypeJToken in solTypesJToken.Children())
                {
                    var solutionTypeName = (string)solutionTypeJToken;
                    if (!(solutionTypeName is null))
                        SolutionTypes.Add(solutionTypeName);
                }
            }
        }

        /// <summary>
        /// Gets the allowed archive entry types for an action
        /// </summary>
        public AllowedArchiveEntryTypes AllowedArchiveEntryTypes { get; }

        /// <summary>
        /// Gets a value indicating whether multiple elements canbe selected for an action
        /// </summary>
        public bool IsMultiSelectionAllowed { get; }

        /// <summary>
        /// Gets all solution types of and item, for which the action is be available
        /// </summary>
        public List<string> SolutionTypes { get; }
    }
}
