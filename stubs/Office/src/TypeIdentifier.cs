// Stand-in helper: a no-op [TypeIdentifier] in each interop namespace, so the linked first-commit interop copies compile as ordinary public types and not as embedded (no-PIA) types, which referencing projects could not see.
namespace Microsoft.Office.Core
{
  [System.AttributeUsage(System.AttributeTargets.All)]
  internal sealed class TypeIdentifierAttribute : System.Attribute
  {
    public TypeIdentifierAttribute() { }
    public TypeIdentifierAttribute(string scope, string identifier) { }
  }
}

namespace Microsoft.Office.Interop.Excel
{
  [System.AttributeUsage(System.AttributeTargets.All)]
  internal sealed class TypeIdentifierAttribute : System.Attribute
  {
    public TypeIdentifierAttribute() { }
  }
}

namespace Microsoft.Office.Interop.Outlook
{
  [System.AttributeUsage(System.AttributeTargets.All)]
  internal sealed class TypeIdentifierAttribute : System.Attribute
  {
    public TypeIdentifierAttribute() { }
    public TypeIdentifierAttribute(string scope, string identifier) { }
  }
}
