/*
 * Kinds of value a list view column can hold: text, date, integer or decimal.
 */
namespace Obsalin.NETClient.Controls.CustomListView.Helpers
{
  public enum ColumnViewType
  {
    Text,
    Date,
    Integer,
    Decimal
  }
}
