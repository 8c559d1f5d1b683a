/*
 * Lets a caller plug drag-and-drop into a Telerik RadTreeView through three callbacks: start drag,
 * drag over and drop. A left press on a tree item stores the pointer position. A later move with
 * the left button held that goes more than 10 units from it in either axis calls the start
 * callback and clears the position, so one press starts at most one drag. Releasing the left
 * button, a left double click, opening the context menu, and a right press or a left press off an
 * item also clear it. Drag-over and drop are passed straight to their callbacks, with errors
 * logged.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Controls.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Manager {

	/// <summary>
	/// Manages drag and drop on treeview.
	/// </summary>
	public	class TreeViewDragAndDropManager : IDisposable {
		#region Fields

		protected RadTreeView treeView;
		/// <summary>
		/// Pointer position relative to treeView at a left press on an item; null means no drag is
		/// pending.
		/// </summary>
		protected Point? lastMouseLocationOnArchiveEntriesTreeView;
		/// <summary>
		/// Each callback may be null, in which case its event is ignored.
		/// </summary>
		protected Action<RadTreeView> doDragAndDropAction;
		protected Action<RadTreeView, DragEventArgs> dragOverAction;
		protected Action<RadTreeView, DragEventArgs> handleDropedDataAction;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of TreeViewDragAndDropManager.
		/// </summary>
		public TreeViewDragAndDropManager(RadTreeView treeView, Action<RadTreeView> doDragDropAction, Action<RadTreeView, DragEventArgs> dragOverAction,
			Action<RadTreeView, DragEventArgs> handleDropedDataAction) {

			if (treeView == null) {
				throw new ArgumentNullException(nameof(treeView));
			}

			this.treeView = treeView;
			this.doDragAndDropAction = doDragDropAction;
			this.handleDropedDataAction = handleDropedDataAction;
			this.dragOverAction = dragOverAction;

			// The tunnelling PreviewMouseDown is used so the press position is recorded before the
			// tree's own mouse-down handling runs.
			this.treeView.PreviewMouseDown += ArchiveTree_MouseDown;
			this.treeView.MouseUp += ArchiveTree_MouseUp;
			this.treeView.MouseMove += ArchiveTree_MouseMove;
			this.treeView.MouseDoubleClick += TreeView_MouseDoubleClick;

			this.treeView.DragOver += ArchiveTree_DragOver;
			this.treeView.Drop += ArchiveTree_Drop;

			this.treeView.ContextMenuOpening += TreeView_ContextMenuOpening;
		}

		/// <summary>
		/// Performs freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets a value of type bool indicating whether the current instance has been disposed or not.
		/// </summary>
		public bool IsDisposed { get; protected set; }
		
		#endregion

		#region Methods

		#region Event handling

		/// <summary>
		/// Exceptions from the drop callback are logged and swallowed so they don't escape the WPF
		/// event.
		/// </summary>
		protected virtual void ArchiveTree_Drop(object sender, DragEventArgs e) {

			try {
				if (this.handleDropedDataAction != null) {
					this.handleDropedDataAction(this.treeView, e);
				}

			} catch (Exception ex) {
				this.LogError("While calling method that handles drop event of treeview an error has occured.", ex);
			}
		}

		/// <summary>
		/// Exceptions from the drag-over callback are logged and swallowed in the same way as for
		/// drop.
		/// </summary>
		protected virtual void ArchiveTree_DragOver(object sender, DragEventArgs e) {

			try {
				if (this.dragOverAction != null) {
					this.dragOverAction(this.treeView, e);
				}

			} catch (Exception ex) {
				this.LogError("While calling method that handles drop over event of treeview an error has occured.", ex);
			}
		}

		protected void ArchiveTree_MouseMove(object sender, MouseEventArgs e) {

			try {
				// Get the current mouse position.
				if (e.LeftButton == MouseButtonState.Pressed && this.lastMouseLocationOnArchiveEntriesTreeView != null) {
					Point mousePos = e.GetPosition(this.treeView);
					var diff = mousePos.X - this.lastMouseLocationOnArchiveEntriesTreeView.Value.X;
					double delta = Math.Abs(diff);
					var deltaY = mousePos.Y - this.lastMouseLocationOnArchiveEntriesTreeView.Value.Y;
					double deltaYAbs = Math.Abs(deltaY);
					if (delta > 10 || deltaYAbs > 10) {
						// Initiate the drag-and-drop operation.
						if (this.doDragAndDropAction != null) {
							this.doDragAndDropAction(this.treeView);
							this.lastMouseLocationOnArchiveEntriesTreeView = null;
						}
					}
				}
			} catch (Exception ex) {
				this.LogError("While calling method that starts drag and drop of treeview an error has occured.", ex);
			}
		}

		protected virtual void ArchiveTree_MouseUp(object sender, MouseButtonEventArgs e) {

			if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Released) {
				this.lastMouseLocationOnArchiveEntriesTreeView = null;
			}
		}
		
		protected virtual void ArchiveTree_MouseDown(object sender, MouseButtonEventArgs e) {

			// If the source is not a Visual, nothing changes and any pending position is kept.
			var dependencyObj = e?.OriginalSource as System.Windows.Media.Visual;
			if (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right) {

				if (dependencyObj != null) {
					var treeViewItem = VisualTreeHelperEx.FindVisualParent<RadTreeViewItem>(dependencyObj);
					// Only a left press on an item arms a drag; a right press, or a left press
					// outside any item, clears the pending position.
					if (treeViewItem != null && e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed) {

						this.lastMouseLocationOnArchiveEntriesTreeView = e.GetPosition(this.treeView);
						return;
					} else {
						this.lastMouseLocationOnArchiveEntriesTreeView = null;
					}
				}
			}
		}

		protected virtual void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e) {

			// Clearing here keeps the pointer movement during a double click from turning into a
			// drag.
			if (e.ChangedButton == MouseButton.Left) {
				this.lastMouseLocationOnArchiveEntriesTreeView = null;
			}
		}

		protected virtual void TreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e) {

			// A press that opens the context menu must not turn into a drag.
			this.lastMouseLocationOnArchiveEntriesTreeView = null;
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Performs freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected void Dispose(bool disposing) {

			// Detaches every handler attached in the constructor; IsDisposed is set on every call.
			if (disposing && !this.IsDisposed) {

				this.doDragAndDropAction = null;
				this.handleDropedDataAction = null;
				this.dragOverAction = null;

				if (this.treeView != null) {

					this.treeView.PreviewMouseDown -= ArchiveTree_MouseDown;
					this.treeView.MouseUp -= ArchiveTree_MouseUp;
					this.treeView.MouseMove -= ArchiveTree_MouseMove;
					this.treeView.MouseDoubleClick -= TreeView_MouseDoubleClick;

					this.treeView.DragOver -= ArchiveTree_DragOver;
					this.treeView.Drop -= ArchiveTree_Drop;

					this.treeView.ContextMenuOpening -= TreeView_ContextMenuOpening;
				}
			}

			this.IsDisposed = true;
		}

		#endregion

		#endregion

	} // ENDOF TreeViewDragAndDropManager
} // ENDOF NAMESPACE
