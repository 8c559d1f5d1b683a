using Obsalin.NETClient.BusinessSolutions.ActionDefinition;

namespace Obsalin.NETClient.BusinessSolutions.EventArgs
{
    /// <summary>
    /// Provides event arguments which can be used to pass additional information for the 
    /// business solution action definition updated for one single profile.
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class ActionDefinitionsUpdatedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionsUpdatedEventArgs"/> class.
        /// </summary>
        /// <param name="oldDefinitions">The old action definitions.</param>
        /// <param name="updatedDefinitions">The updated action definitions.</param>
        public ActionDefinitionsUpdatedEventArgs(BusinessSolutionActionDefinitions oldDefinitions, BusinessSolutionActionDefinitions updatedDefinitions)
        {
            OldDefinitions = oldDefinitions;
            UpdatedDefinitions = updatedDefinitions;
        }

        /// <summary>
        /// Gets the old action definitions.
        /// </summary>
        public BusinessSolutionActionDefinitions OldDefinitions { get; private set; }

        /// <summary>
        /// Gets the updated action definitions.
        /// </summary>
        public BusinessSolutionActionDefinitions UpdatedDefinitions { get; private set; }
    }
}
