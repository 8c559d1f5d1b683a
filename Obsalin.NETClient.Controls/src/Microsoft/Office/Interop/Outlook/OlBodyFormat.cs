/*
 * Outlook message body formats, namely unspecified, plain text, HTML and rich text, numbered 0 to
 * 3 as in Outlook's type library.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlBodyFormat")]
  public enum OlBodyFormat
  {
    olFormatUnspecified = 0,
    olFormatPlain = 1,
    olFormatHTML = 2,
    olFormatRichText = 3,
  }
}
