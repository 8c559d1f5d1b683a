/*
 * Delegate taking a parent TreeViewItem and a path string, returning nothing.
 */
using System.Windows.Controls;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void AddSubItem(TreeViewItem tViewItemParent, string fileSystemEntryPath);
}
