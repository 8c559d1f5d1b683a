/*
 * COM enumerator over OLE verbs, as obtained from IOleObject.EnumVerbs.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		Guid("00000104-0000-0000-C000-000000000046")]
	public interface IEnumOleVerb
	{
		/// <summary>
		/// The buffer marshals as a fixed one-element array, so at most one verb comes back per
		/// call.
		/// </summary>
		int Next([In] int celt, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst= 1)]
			OleVerb[] buffer,
            [Out]out int fetched);

		int Skip(int celt);
        
		int Reset();

        int Clone(out IEnumOleVerb enumOleVerb);
	}
}
