/*
 * Watches an archive tree view model and records undo actions in the history when an entry is
 * expanded or collapsed or when the selection changes. The selection handler is attached in the
 * constructor, the expand handler only once Monitor is called, and Dispose detaches both. Each
 * handler does nothing while an action is being undone or redone or while monitoring is off. Any
 * exception raised while building or recording an action is logged instead of rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Common.UndoRedo.Actions;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.UndoFramework.Monitors;
using Obsalin.NETClient.UndoFramework.Interfaces;

namespace Obsalin.NETClient.Controls.Common.UndoRedo.Monitor
{
	public class ArchiveTreeViewUndoRedoMonitor : ControlBaseUndoRedoMonitor
	{
		#region Properties

		protected IArchiveTreeView ArchiveTreeViewModel { get; set; }

		#endregion

		#region Constructors and Destructors

		public ArchiveTreeViewUndoRedoMonitor(IUndoRedoContext context, IUndoRedoActionsHistory undoRedoActionsHistory, IArchiveTreeView archiveTreeViewModel)
			: base(context, undoRedoActionsHistory)
		{
			if (archiveTreeViewModel == null)
			{
				throw new ArgumentNullException("archiveTreeViewModel");
			}

			ArchiveTreeViewModel = archiveTreeViewModel;

			// Removing the handler before adding it keeps it attached at most once.
			ArchiveTreeViewModel.ArchiveEntrySelectionChanged -= ArchiveTreeViewModel_ArchiveEntrySelectionChanged;
			ArchiveTreeViewModel.ArchiveEntrySelectionChanged += ArchiveTreeViewModel_ArchiveEntrySelectionChanged;
		}

		#endregion

		#region ControlBaseUndoRedoMonitor implementation

		public override void Monitor(object control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}

			// Monitor can be called more than once; the -= before += keeps a single expand
			// subscription.
			this.CheckAccess(() =>
			{
				Control = control;

				if (ArchiveTreeViewModel.SelectedArchiveEntry != null)
				{
					var pathToItem = ArchiveTreeViewModel.SelectedArchiveEntry.GetPathToEntryWithSectionIds();
				}

				ArchiveTreeViewModel.ArchiveEntryExpandedChanged -= ArchiveTreeViewModelOnArchiveEntryExpandedChanged;
				ArchiveTreeViewModel.ArchiveEntryExpandedChanged += ArchiveTreeViewModelOnArchiveEntryExpandedChanged;
			});
		}

		#endregion

		#region Implementation

		private void ArchiveTreeViewModelOnArchiveEntryExpandedChanged(object sender, ArchiveEntryViewModelEventArgs e)
		{
            // Skipping during undo or redo keeps the expand change made by an action's own Undo or
            // Redo from being recorded again as a new action.
            if (IsActionUndoingRedoing || !IsMonitoringEnabled)
			{
				return;
			}

			try
			{
				ArchiveEntryViewModel archiveEntry = e.ArchiveEntry;

				if (archiveEntry == null)
				{
					return;
				}

				ArchiveEntryExpandedUndoRedoAction action;

				// IsExpanded is read as the new state. An entry now expanded records undo false
				// and redo true, and a collapsed one records the reverse.
				if (archiveEntry.IsExpanded)
				{
					action = new ArchiveEntryExpandedUndoRedoAction("Expanded entry " + archiveEntry.Name, MonitoringUndoRedoContext, ArchiveTreeViewModel, archiveEntry, false, true);
				}
				else
				{
					action = new ArchiveEntryExpandedUndoRedoAction("Collapsed entry " + archiveEntry.Name, MonitoringUndoRedoContext, ArchiveTreeViewModel, archiveEntry, true, false);
				}

				UndoRedoActionsHistory.Record(action);
			}
			catch (Exception ex)
			{
				this.LogError("An exception was thrown while recording an expanded action.", ex);
			}
		}

		/// <summary>
		/// Compares by Core.Id and ignores order: {A,B} against {B,A} matches. The checks in both
		/// directions reject {A,A} against {A,B}, because B is missing from the first set even
		/// though both counts are 2.
		/// </summary>
		private static bool HaveSameEntries(ICollection<ArchiveEntryViewModel> first, ICollection<ArchiveEntryViewModel> second)
		{
			return first.Count == second.Count
				&& second.All(entry => first.Any(other => other.Core.Id.Equals(entry.Core.Id)))
				&& first.All(entry => second.Any(other => other.Core.Id.Equals(entry.Core.Id)));
		}

		protected virtual void ArchiveTreeViewModel_ArchiveEntrySelectionChanged(object source, ArchiveEntryViewModelEventArgs e)
		{

			if (!IsActionUndoingRedoing && IsMonitoringEnabled)
			{
				try
				{
					if (ArchiveTreeViewModel == null)
					{
						return;
					}

					ArchiveEntryViewModel previousSelectedArchiveEntry = ArchiveTreeViewModel.PreviousSelectedArchiveEntry;
					ArchiveEntryViewModel selectedArchiveEntry = ArchiveTreeViewModel.SelectedArchiveEntry;
					ICollection<ArchiveEntryViewModel> previousMarkedSelectedArchiveItems = ArchiveTreeViewModel.PreviousMarkedSelectedArchiveEntries;
					ICollection<ArchiveEntryViewModel> markedSelectedArchiveItems = ArchiveTreeViewModel.SelectedArchiveEntries;

					// A change of current entry counts only when both entries are non-null, so
					// going from no entry to an entry is recorded only if the marked set also
					// differs.
					bool selectedItemChanged = previousSelectedArchiveEntry != null && selectedArchiveEntry != null && !previousSelectedArchiveEntry.Core.Id.Equals(selectedArchiveEntry.Core.Id);
					bool markedItemsChanged = previousMarkedSelectedArchiveItems != null && markedSelectedArchiveItems != null && !HaveSameEntries(previousMarkedSelectedArchiveItems, markedSelectedArchiveItems);

					if (selectedItemChanged || markedItemsChanged)
					{
						// The collections are copied into new lists so that the recorded states do
						// not follow later changes to the collections the tree model returns.
						var previousSelectedArchiveItems = previousMarkedSelectedArchiveItems != null ? new List<ArchiveEntryViewModel>(previousMarkedSelectedArchiveItems) : null;
						var selectedArchiveItems = markedSelectedArchiveItems != null ? new List<ArchiveEntryViewModel>(markedSelectedArchiveItems) : null;

						var undoData = new Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>>(previousSelectedArchiveEntry, previousSelectedArchiveItems);
						var redoData = new Tuple<ArchiveEntryViewModel, List<ArchiveEntryViewModel>>(selectedArchiveEntry, selectedArchiveItems);

						// Produces a label such as "Selected Report, Total: 3"; a null entry or a
						// null collection leaves that part empty.
						var action = new ArchiveEntryIsSelectedUndoRedoAction(string.Format("Selected {0}, Total: {1}", selectedArchiveEntry?.Name, markedSelectedArchiveItems?.Count), MonitoringUndoRedoContext, ArchiveTreeViewModel, undoData, redoData);

						UndoRedoActionsHistory.Record(action);
					}

				}
				catch (Exception e1)
				{
					this.LogError("While recording action in archive entries treeview an error has occured.", e1);
				}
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
			// Both event handlers are detached before the references are cleared, so the tree
			// model no longer calls into this monitor.
			if (isDisposing && (!IsDisposed))
			{
				if (ArchiveTreeViewModel != null)
				{
					ArchiveTreeViewModel.ArchiveEntrySelectionChanged -= ArchiveTreeViewModel_ArchiveEntrySelectionChanged;
					ArchiveTreeViewModel.ArchiveEntryExpandedChanged -= ArchiveTreeViewModelOnArchiveEntryExpandedChanged;
				}

				Control = null;
				ArchiveTreeViewModel = null;
            }

			// IsDisposed is set on every call, including Dispose(false).
			IsDisposed = true;
        }
        #endregion
    }
}
