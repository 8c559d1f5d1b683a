/*
 * COM container interface reached through IOleClientSite.GetContainer; its EnumObjects yields an
 * IEnumUnknown over the contained objects.
 */
using System.Runtime.InteropServices;

namespace Obsalin.NETClient.Common.Interop.ComTypes
{
    using ComTypes = System.Runtime.InteropServices.ComTypes;
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
		Guid("0000011b-0000-0000-C000-000000000046")]
	public interface IOleContainer
	{
		/// <summary>
		/// The display name is marshaled as a UTF-16 string pointer.
		/// </summary>
		int ParseDisplayName(ComTypes.IBindCtx ctx,
            [MarshalAs(UnmanagedType.LPWStr)]string displayName,
			out uint eaten, out ComTypes.IMoniker moniker);

		int EnumObjects(int flags, out IEnumUnknown enumUnknown);

        int LockContainer([MarshalAs(UnmanagedType.Bool)]bool doLock);
	}
}
