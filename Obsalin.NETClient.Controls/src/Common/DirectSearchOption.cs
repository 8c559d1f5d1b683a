/*
 * Fields a direct search can cover, numbered implicitly from zero.
 */
namespace Obsalin.NETClient.Controls.Common
{
	public enum DirectSearchOption : int
	{
		IsShortNameSearched,
		IsFullTextSearched,
		IsIndexFieldsSearched,
		IsExtraTextSearched,
		IsVersionCommentSearched
	}
}
