/*
 * Picks a tree view item container style from the view model type of each archive entry, using two
 * styles that are set from outside through properties.
 */
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;

namespace Obsalin.NETClient.Controls.Common.StyleSelectors
{
	public class ArchiveEntryTreeViewItemStyleSelector : StyleSelector
	{
		#region Constructor

		public ArchiveEntryTreeViewItemStyleSelector()
		{

		}

		#endregion
		

		#region Properties

		public Style ArchiveFolderTreeViewItemStyle { get; set; }

		public Style ArchiveDocumentTreeViewItemStyle { get; set; }
		
		#endregion
		
		#region StyleSelector implementation

		/// <summary>
		/// Folders get ArchiveFolderTreeViewItemStyle and documents get
		/// ArchiveDocumentTreeViewItemStyle. Any other item, a null item or an unset property
		/// yields null.
		/// </summary>
		public override Style SelectStyle(object item, DependencyObject container)
		{
			Style style = null;

			if (item is ArchiveEntryFolderViewModel)
			{
				style = ArchiveFolderTreeViewItemStyle;
			}
			else if (item is ArchiveEntryDocumentViewModel)
			{
				style = ArchiveDocumentTreeViewItemStyle;
			}
			
			return style;
		}

		#endregion
	}
}
