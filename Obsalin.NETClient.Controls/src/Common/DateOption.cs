/*
 * Date filter choices numbered 0 to 9, with NoFilter zero and Custom last.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum DateOption : int
	{
		NoFilter = 0,
		Today = 1,
		Yesterday = 2,
		ThisWeek = 3,
		LastWeek = 4,
		ThisMonth = 5,
		LastMonth = 6,
		ThisYear = 7,
		LastYear = 8,
		Custom = 9
	}
}
