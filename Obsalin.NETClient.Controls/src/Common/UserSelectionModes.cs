/*
 * Combinable selection flags, one bit each from 0x1 to 0x10, with no zero member.
 */
using System;


namespace Obsalin.NETClient.Controls.Common
{
	[Flags]
	public enum UserSelectionModes
	{
		Users = 0x1,
		Groups = 0x2,
		OptionGroups = 0x4,
		Global = 0x8,
		ConfigurationGlobal = 0x10
	}
}
