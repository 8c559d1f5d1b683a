/*
 * Delegate for loading path entries under a root item, given GetItems and AddSubItem callbacks.
 */
using System.Windows.Controls;


namespace Obsalin.NETClient.Controls.Common
{
	public delegate void LoadItems(TreeViewItem rootItem, string fileSystemPathEntriesToLoad,
											 GetItems getItemsDelegate, AddSubItem addSubItemDelegate);
}
