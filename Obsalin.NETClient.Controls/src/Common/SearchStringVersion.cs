/*
 * Search string format versions; Unknown is zero, and SearchConstants marks Two as current.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum SearchStringVersion
	{
		Unknown = 0,
		One = 1,
		Two = 2
	}
}
