/*
 * Two view modes; DocumentMode is zero and therefore the default.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum ViewModes : int
	{
		DocumentMode,
		ZoomMode
	}
}
