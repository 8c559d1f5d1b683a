/*
 * Declares the COM IOleObject interface used to host an OLE object. It links the object to an
 * IOleClientSite, runs verbs through DoVerb, sizes it with SizeLimit extents and lists its verbs
 * through IEnumOleVerb. Because the interface is IUnknown-based, the methods must keep their
 * native vtable order.
 */
using Obsalin.NETClient.Common.Helpers;
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    using ComTypes = System.Runtime.InteropServices.ComTypes;
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		Guid("00000112-0000-0000-C000-000000000046")]
	public interface IOleObject
	{
        #region Methods

        #region OwnInterfaceMethods

        void SetClientSite(IOleClientSite clientSite);

        void GetClientSite(out IOleClientSite clientSite);

        void SetHostNames(
			[MarshalAs(UnmanagedType.LPWStr)]string containerApp,
            [MarshalAs(UnmanagedType.LPWStr)]string containerObj);

        void Close(uint saveOption);

		void SetMoniker(int whichMoniker, ComTypes.IMoniker moniker);

		/// <summary>
		/// PreserveSig methods return the raw HRESULT for the caller to check; the unmarked ones
		/// throw a COMException when the native call fails.
		/// </summary>
		[PreserveSig]
		int GetMoniker(int assign, int whichMoniker, out ComTypes.IMoniker moniker);

		[PreserveSig]
		int InitFromData(ComTypes.IDataObject dataObject,
            [MarshalAs(UnmanagedType.Bool)]bool creation,
			int reserved);

        void GetClipboardData(int reserved, out ComTypes.IDataObject dataObject);

		/// <summary>
		/// msg and posRect are passed by reference as native pointers; hwndParent is the window
		/// that hosts the activated object.
		/// </summary>
		[PreserveSig]
		int DoVerb(int verb, ref MSG msg,
            IOleClientSite activeSite,
            int index,
            IntPtr hwndParent, ref RECT posRect);

		[PreserveSig]
		int EnumVerbs(out IEnumOleVerb enumOleVerb);

		[PreserveSig]
        int Update();

		[PreserveSig]
		int IsUpToDate();

		void GetUserClassID(out Guid clsid);

		[PreserveSig]
		int GetUserType(int formOfType,
			[MarshalAs(UnmanagedType.LPWStr)]out string userType);

		void SetExtent(int drawAspect, ref SizeLimit limit);

		void GetExtent(int drawAspect, out SizeLimit limit);

		void Advise(ComTypes.IAdviseSink sink, out int connection);

		void Unadvise(int connection);

		void EnumAdvise(out ComTypes.IEnumSTATDATA enumAdvise);

		[PreserveSig]
		int GetMiscStatus(int aspect, out int status);

		void SetColorScheme(ref LogPalette palette);

        #endregion

        #endregion
    }
}
