/*
 * Combinable save flags: None is zero, OverwriteFile is 0x1, and the other is 0x2.
 */
using System;


namespace Obsalin.NETClient.Controls.Common
{
	[Flags]
	public enum SaveEntryAsOptions : int
	{
		None = 0x0,
		OverwriteFile = 0x1, // 00000001
		SaveCheckOutFilesOfArchiveEntries = 0x2 // 00000010
	}
}
