/*
 * Imported COM interface, based on IUnknown, that initializes an object from a COM IStream plus an
 * access-mode value.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Obsalin.NETClient.Common.Interfaces.COM
{
   [ComImport]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("b824b49d-22ac-4161-ac8a-9916e8fa3f7f")]
   public interface IInitializeWithStream
   {
      void Initialize(IStream pstream, uint grfMode);
   }
}
