/*
 * COM client-site interface handed to IOleObject.SetClientSite and DoVerb; members must stay in
 * native vtable order, or calls reach the wrong slot.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    using ComTypes = System.Runtime.InteropServices.ComTypes;
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		Guid("00000118-0000-0000-C000-000000000046")]
	public interface IOleClientSite
	{
		int SaveObject();

		int GetMoniker(int assign, int whichMoniker,  out ComTypes.IMoniker moniker);

		int GetContainer(out IOleContainer container);

		int ShowObject();

		/// <summary>
		/// The flag is marshaled as a four-byte Win32 BOOL.
		/// </summary>
		int OnShowWindow([MarshalAs(UnmanagedType.Bool)]bool show);

        int RequestNewObjectLayout();
	}
}
