/*
 * Three exclusive choices, numbered 0 to 2, for handling an archived original.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum ActionAfterArchiving : int
	{
		Nothing = 0,
		DeleteOriginal = 1,
		MarkOriginal = 2
	}
}
