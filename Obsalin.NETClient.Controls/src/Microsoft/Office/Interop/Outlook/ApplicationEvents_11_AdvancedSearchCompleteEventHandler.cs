/*
 * Embedded interop delegate for Outlook's AdvancedSearchComplete event; the handler receives the
 * finished Search object, whose Results and Stop members are declared in Search.
 */
namespace Microsoft.Office.Interop.Outlook
{
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ApplicationEvents_11_AdvancedSearchCompleteEventHandler")]
  public delegate void ApplicationEvents_11_AdvancedSearchCompleteEventHandler([In][MarshalAs(UnmanagedType.Interface)] Search SearchObject);
}
