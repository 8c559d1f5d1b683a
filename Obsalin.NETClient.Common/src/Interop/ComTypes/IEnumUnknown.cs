/*
 * COM enumerator of IUnknown objects, as returned by IOleContainer.EnumObjects.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		Guid("00000100-0000-0000-C000-000000000046")]
	public interface IEnumUnknown
	{
		/// <summary>
		/// SizeParamIndex=0 sizes the marshaled buffer from celt, so it must hold at least celt
		/// slots.
		/// </summary>
		int Next(uint celt,
            [Out, MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.IUnknown, SizeParamIndex=0)]
			object[] buffer,
            [Out]out uint fetched);

		int Skip(uint celt);

		int Reset();

        int Clone(out IEnumUnknown enumUnknown);
	}
}
