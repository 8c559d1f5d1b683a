namespace Obsalin.NETClient.Workflows
{
    /// <summary>
    /// EventMessageType
    /// </summary>
    public enum EventMessageType
    {
        /// <summary>
        /// WF issue sent whenever something happens in OBSALIN
        /// </summary>
        Unknown,

        /// <summary>
        /// WF issue sent whenever something happens in OBSALIN
        /// </summary>
        Message,

        /// <summary>
        /// WF issue sent whenever a near requested response for previously messages should be passed back
        /// to WebFlow.
        /// </summary>
        CustomMessage,
        /// <summary>
        /// WF response on a previously message
        /// </summary>
        Response
    }
}
