/*
 * Outlook attachment kinds for the Type argument of Attachments.Add. The numbers come from
 * Outlook's type library, so 2 and 3 are not used.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlAttachmentType")]
  public enum OlAttachmentType
  {
    olByValue = 1,
    olByReference = 4,
    olEmbeddeditem = 5,
    olOLE = 6,
  }
}
