namespace Obsalin.NETClient.BusinessSolutions.ActionExecution.ActionEvents
{
    using Common.IndexServerFW.Content;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Container of data needed for execution of action events by business solution functions
    /// </summary>
    public class ActionEventContext
    {
        /// <summary>
        /// Gets or sets the current sord object on which an action should be executed.
        /// </summary>
        public FWSord Sord { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the latest sord has been used or if sord needs to be refreshed before executing an event.
        /// </summary>
        public bool IsDirtySord { get; set; }

        /// <summary>
        /// Gets or sets the current workflow state of a sord.
        /// </summary>
        public string WfState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the latest wf state has been used or if the wfstate needs to be refreshed before executing an event.
        /// </summary>
        public bool IsDirtyWfState { get; set; }
    }
}
