/*
 * File formats in which an Outlook item can be saved, numbered 0 to 10 as in Outlook's type
 * library; olMSG and olMSGUnicode both produce MSG files.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlSaveAsType")]
  public enum OlSaveAsType
  {
    olTXT = 0,
    olRTF = 1,
    olTemplate = 2,
    olMSG = 3,
    olDoc = 4,
    olHTML = 5,
    olVCard = 6,
    olVCal = 7,
    olICal = 8,
    olMSGUnicode = 9,
    olMHTML = 10, // 0x0000000A
  }
}
