/*
 * Outlook item kinds as used when creating items. Values 0 to 7 are the classic item types, and 11
 * and 12 are mobile message items; 8 to 10 do not appear.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
  public enum OlItemType
  {
    olMailItem = 0,
    olAppointmentItem = 1,
    olContactItem = 2,
    olTaskItem = 3,
    olJournalItem = 4,
    olNoteItem = 5,
    olPostItem = 6,
    olDistributionListItem = 7,
    olMobileItemSMS = 11, // 0x0000000B
    olMobileItemMMS = 12, // 0x0000000C
  }
}
