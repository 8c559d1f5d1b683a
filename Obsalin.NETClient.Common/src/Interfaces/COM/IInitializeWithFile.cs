/*
 * Imported COM interface, based on IUnknown, that initializes an object with a file path and an
 * access mode.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interfaces.COM
{
   [ComImport]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   [Guid("b7d14566-0509-4cce-a71f-0a554233bd9b")]
   public interface IInitializeWithFile
   {
      /// <summary>
      /// The path is marshalled as a null-terminated wide string.
      /// </summary>
      void Initialize([MarshalAs(UnmanagedType.LPWStr)] string pszFilePath, uint grfMode);
   }
}
