/*
 * Combinable flags: None is zero, and the two actions use bits 0x2 and 0x4.
 */
using System;


namespace Obsalin.NETClient.Controls.Common
{
	[Flags]
	public enum ActionsOnArchivedMail : int
	{
		None = 0x0,
		DeleteAfterArchiving = 0x2,  // 00000010
		MarkMailAsArchived = 0x4 // 00000100
	}
}
