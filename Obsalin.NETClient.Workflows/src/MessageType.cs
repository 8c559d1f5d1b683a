namespace Obsalin.NETClient.Workflows
{
    /// <summary>
    /// MessageType
    /// </summary>
    public enum MessageType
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
        /// wf handshake message sent at the beginning to determine that the UI is available and ready
        /// </summary>
        HandshakeFrameparent,

        /// <summary>
        /// WF response on a previously message
        /// </summary>
        HandshakeSuccess
    }
}
