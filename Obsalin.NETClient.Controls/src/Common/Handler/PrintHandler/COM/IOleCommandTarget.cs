/*
 * COM interop declaration of the IUnknown-based IOleCommandTarget interface, which lets managed
 * code query and run commands on a COM object. The method order must match the native vtable.
 * OLECMD and OLECMDTEXT mirror the native structures passed to QueryStatus.
 */
using System.Runtime.InteropServices;


namespace Obsalin.NETClient.Controls.Common.Handler.PrintHandler.COM
{
	[ComImport, Guid("b722bccb-4e68-101b-a2bc-00aa00404770")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IOleCommandTarget
	{
		void QueryStatus(
			ref System.Guid pguidCmdGroup,
			uint cCmds,
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] OLECMD[] prgCmds,
			ref OLECMDTEXT CmdText);

		void Exec(
			ref System.Guid pguidCmdGroup,
			uint nCmdId,
			uint nCmdExecOpt,
			ref object pvaIn,
			ref object pvaOut);
	}

	public struct OLECMD
	{
		public uint cmdID;
		public uint cmdf;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct OLECMDTEXT
	{
		public uint cmdtextf;
		public uint cwActual;
		public uint cwBuf;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
		public char rgwz;
	}
}
