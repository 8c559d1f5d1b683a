/*
 * Imported COM interface, based on IUnknown, for driving a preview handler: attach it to a window
 * and rectangle, render, manage focus, translate accelerators and unload.
 */
using System;
using System.Runtime.InteropServices;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.COM
{
   /// <summary>
   /// Interop binds these methods to vtable slots in declaration order, so reordering them breaks
   /// the calls.
   /// </summary>
   [ComImport]
   [Guid("8895B1C6-B41F-4C1C-A562-0D564250836F")]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IComPreviewHandler
   {
      void SetWindow(IntPtr hwnd, ref RECT rect);
      void SetRect(ref RECT rect);
      void DoPreview();
      void Unload();
      void SetFocus();
      void QueryFocus(out IntPtr phwnd);
      /// <summary>
      /// PreserveSig makes this return the raw HRESULT instead of throwing on a failure code.
      /// </summary>
      [PreserveSig]
      UInt32 TranslateAccelerator(ref System.Windows.Interop.MSG pmsg);
   }
}
