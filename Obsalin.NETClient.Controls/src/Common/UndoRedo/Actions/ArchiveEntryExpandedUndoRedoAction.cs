/*
 * Undo actions for the archive tree: one restores whether an entry is expanded, and the other
 * restores the current entry and the set of marked entries. Each keeps its values in the base
 * UndoData and RedoData, checks CanUndo or CanRedo before acting, and does its work inside
 * CheckAccess. The expanded action looks up the tree view item for its entry on every call, so it
 * changes nothing when no item is found. The selection action clears the selection and rebuilds it
 * in SelectEntries, with multi-selection switched on only while it runs.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.UndoFramework.Actions;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.Controls.Common.UndoRedo.Actions
{
	public class ArchiveEntryExpandedUndoRedoAction : ControlBaseUndoRedoAction
	{
		#region Constructors and Destructors
		/// <summary>
		/// The entry goes to the base as its control, and undoIsExpanded and redoIsExpanded become
		/// the states that Undo and Redo apply. For an entry that was just expanded, the monitor
		/// passes false and true.
		/// </summary>
		public ArchiveEntryExpandedUndoRedoAction(string label, IUndoRedoContext context, IArchiveTreeView archiveTreeViewModel, ArchiveEntryViewModel archiveEntryViewModel, bool undoIsExpanded, bool redoIsExpanded)
			: base(label, context, archiveEntryViewModel, undoIsExpanded, redoIsExpanded)
		{
			if (archiveTreeViewModel == null)
			{
				throw new ArgumentNullException("archiveTreeViewModel");
			}

			ArchiveTreeViewModel = archiveTreeViewModel;
		}
		#endregion

		#region Properties

		public override bool CanUndo
		{
			get
			{
				// Undo needs both the entry and a loaded tree, because it searches the tree for
				// the entry's item before changing it.
				return UndoData != null && Control != null && ArchiveTreeViewModel != null && ArchiveTreeViewModel.ArchiveEntriesTreeView != null;
			}
		}

		public override bool CanRedo
		{
			get
			{
				return RedoData != null && Control != null && ArchiveTreeViewModel != null && ArchiveTreeViewModel.ArchiveEntriesTreeView != null;
			}
		}

		protected IArchiveTreeView ArchiveTreeViewModel { get; set; }

		#endregion

		#region Methods
		public override void Undo()
		{
			if (CanUndo)
			{
				this.CheckAccess(() =>
				{
					// UndoData is unboxed as bool, so it must hold the expanded state that was
					// given to the constructor.
					var archiveEntryViewModel = (ArchiveEntryViewModel)Control;
					var archiveEntryTreeViewItem = ArchiveTreeViewModel.SearchForItem(archiveEntryViewModel);
					// With no matching item there is nothing to expand or collapse, so the action
					// returns without a change.
					if (archiveEntryTreeViewItem == null)
					{
						return;
					}

					archiveEntryTreeViewItem.IsExpanded = (bool)UndoData;

					if (archiveEntryTreeViewItem.IsFocused)
					{
						archiveEntryTreeViewItem.Focus();
					}
				});
			}
		}

		public override void Redo()
		{

			if (CanRedo)
			{
				this.CheckAccess(() =>
				{
					var archiveEntryViewModel = (ArchiveEntryViewModel)Control;
					var archiveEntryTreeViewItem = ArchiveTreeViewModel.SearchForItem(archiveEntryViewModel);
					if (archiveEntryTreeViewItem == null)
					{
						return;
					}

					archiveEntryTreeViewItem.IsExpanded = (bool)RedoData;

					if (archiveEntryTreeViewItem.IsFocused)
					{
						archiveEntryTreeViewItem.Focus();
					}
				});
			}
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Dispose the current instance
		/// </summary>
		/// <param name="isDisposing">True if the instance must be disposed</param>
		protected override void Dispose(bool isDisposing)
		{
			// The base is disposed first and the tree reference is released only once; a second
			// call skips this block.
			if (isDisposing && (!IsDisposed))
			{
				base.Dispose(true);
				ArchiveTreeViewModel = null;
			}

			// IsDisposed is set even when isDisposing is false, so a later Dispose(true) does not
			// release anything.
			IsDisposed = true;
		}
		#endregion
	}

	/// <summary>
	/// The control passed to the base is the tree view model itself. Each data tuple holds the
	/// current entry as Item1 and the marked entries as Item2.
	/// </summary>
	public class ArchiveEntryIsSelectedUndoRedoAction : ControlBaseUndoRedoAction
    {
        #region Members

        protected List<ArchiveEntryViewModel> archiveEntriesToDeselectOnUndoRedoExecution;

		#endregion

		#region Constructors and Destructors
		public ArchiveEntryIsSelectedUndoRedoAction(string label, IUndoRedoContext context, IArchiveTreeView archiveTreeViewModel, Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>> undoSelectedArchiveEntries, Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>> redoSelectedArchiveEntries)
			: base(label, context, archiveTreeViewModel, undoSelectedArchiveEntries, redoSelectedArchiveEntries)
		{
            archiveEntriesToDeselectOnUndoRedoExecution = new List<ArchiveEntryViewModel>();
        }
		#endregion

		#region Properties

		/// <summary>
		/// Hides the base property behind a typed view. The as cast yields null when the stored
		/// data is not such a tuple, and that makes CanUndo false.
		/// </summary>
		public new Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>> UndoData
		{
			get { return base.UndoData as Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>>; }
			set { base.UndoData = value; }
		}

		public new Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>> RedoData
		{
			get { return base.RedoData as Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>>; }
			set { base.RedoData = value; }
		}

		public List<ArchiveEntryViewModel> ArchiveEntriesToDeselectOnUndoRedoExecution { get { return archiveEntriesToDeselectOnUndoRedoExecution; } }

		public override bool CanUndo
		{
			get
			{
				// Undo accepts a null Item1, so a state with no current entry can still be
				// restored by clearing and re-marking. Redo requires Item1.
				return UndoData != null && UndoData.Item2 != null && Control is IArchiveTreeView && ((IArchiveTreeView)Control).ArchiveEntriesTreeView != null;
			}
		}

		public override bool CanRedo
		{
			get
			{
				return RedoData != null && RedoData.Item1 != null && RedoData.Item2 != null && Control is IArchiveTreeView && ((IArchiveTreeView)Control).ArchiveEntriesTreeView != null;
			}
		}

		#endregion

		#region Methods
		public override void Undo()
		{
			if (CanUndo)
			{
				this.CheckAccess(() =>
				{
					var archiveEntriesTreeViewModel = (IArchiveTreeView)Control;
					var undoData = UndoData;
					SelectEntries(archiveEntriesTreeViewModel, undoData.Item1, undoData.Item2);
				});
			}
		}

		public override void Redo()
		{
			if (CanRedo)
			{
				this.CheckAccess(() =>
				{
					var archiveEntriesTreeViewModel = (IArchiveTreeView)Control;
					var redoData = RedoData;
					SelectEntries(archiveEntriesTreeViewModel, redoData.Item1, redoData.Item2);
				});
			}
		}
		#endregion

		/// <summary>
		/// The existing selection is always cleared first, so the result holds only the given
		/// entries, with itemToSelect and itemsToMarkAsSelected each skipped when null.
		/// </summary>
		protected virtual void SelectEntries(IArchiveTreeView archiveTreeViewModel, ArchiveEntryViewModel itemToSelect, IEnumerable<ArchiveEntryViewModel> itemsToMarkAsSelected)
		{
			archiveTreeViewModel.DeselectSelectedArchiveEntries();

			try
			{
				archiveTreeViewModel.IsMultiSelectionActive = true;

				if (itemToSelect != null)
				{
					archiveTreeViewModel.SelectArchiveEntry(itemToSelect, true);
					// The current entry is passed to SelectArchiveEntry with true and then to
					// MarkArchiveEntries with false, before the remaining entries are marked with
					// true.
					archiveTreeViewModel.MarkArchiveEntries(new List<ArchiveEntryViewModel>() { itemToSelect }, false);
				}

				if (itemsToMarkAsSelected != null)
				{
					archiveTreeViewModel.MarkArchiveEntries(itemsToMarkAsSelected, true);
				}

			}
			finally
			{
				// Runs in finally so that multi-selection is switched off again even when
				// selecting or marking throws.
				archiveTreeViewModel.IsMultiSelectionActive = false;
			}
		}
	}
}
