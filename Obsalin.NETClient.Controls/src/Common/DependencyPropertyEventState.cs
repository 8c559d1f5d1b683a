namespace Obsalin.NETClient.Controls.Common
{
	/// <summary>
	/// Holds the state we are in.
	/// </summary>
	public enum DependencyPropertyEventState
	{
		/// <summary>
		/// Signals that the DependencyPropertyEvent is active. This means an event can occur that should be delegated.
		/// </summary>
		Active = 0,
		/// <summary>
		/// Signals that the DependencyPropertyEvent is in an event. This means an event is in progress.
		/// </summary>
		InEvent = 1,
		/// <summary>
		/// Signals that the DependencyPropertyEvent is deactivated. This means new events should be or will be ignored while in this state.
		/// </summary>
		Disabled = 2
	}
}
