/*
 * Declares an embedded COM interop view of one custom property: a readable name, a value read and
 * written as a VARIANT, and a Delete call.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
  [TypeIdentifier]
  [Guid("00063042-0000-0000-C000-000000000046")]
  [DefaultMember("Value")]
  [ComImport]
  public interface UserProperty
  {
    /// <summary>
    /// DefaultMember and dispatch id 0 together make Value the default member, both for .NET
    /// reflection and for COM late binding.
    /// </summary>
    [DispId(0)]
    object Value
    {
      [DispId(0)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Struct)]
      get;
      [DispId(0)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In]
      [param: MarshalAs(UnmanagedType.Struct)]
      set;
    }

    [DispId(112)]
    string Name
    {
      [DispId(112)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(108)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Delete();
  }
}
