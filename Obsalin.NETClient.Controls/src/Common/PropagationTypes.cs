namespace Obsalin.NETClient.Controls.Common
{
	///<summary>
	/// Describes the possible propagation types of access control
	///</summary>
	public enum PropagationTypes
	{
		Copy = 0,
		Diff = 1,
		None = 2
	}
}
