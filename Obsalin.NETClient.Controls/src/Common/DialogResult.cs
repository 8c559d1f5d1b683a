/*
 * Two-valued dialog outcome; Ok is zero and therefore the default.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum DialogResult
	{
		Ok,
		Cancel
	}
}
