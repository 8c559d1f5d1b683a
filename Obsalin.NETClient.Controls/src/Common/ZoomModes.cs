/*
 * Four zoom modes numbered from zero; Normal is the default value.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum ZoomModes
	{
		Normal,
		FitWidth,
		FitHeight,
		FitBoth
	}
}
