/*
 * Three editing modes numbered 0 to 2; EditNewSimple is the default.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum EditMode : int
	{
		EditNewSimple,
		EditNew,
		EditExisting
	}
}
