/*
 * Lets a caller plug drag-and-drop into a WPF ListView. A left press on an item records the
 * pointer position and arms dragging. A later mouse move with the button held that leaves a small
 * region around that point calls the start-drag callback. Drop calls the drop callback. Opening
 * the list's context menu at the pointer disarms dragging, and clears the selection when no item
 * lies under the pointer. The handlers share the armed flag and the start point, so the press must
 * come before the move for a drag to begin. Dispose detaches every handler and drops the
 * callbacks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Obsalin.NETClient.Common.Helpers.Mouse;
using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Controls.Common.Manager {

	/// <summary>
	/// Implements a manager component for drag and drop of items in a listview.
	/// </summary>
	public	class ListViewDragAndDropManager : IDisposable {

		#region Fields

		protected ListView listView;
		/// <summary>
		/// Pointer position relative to listView, captured on a left press over an item; it is the
		/// centre of the region the pointer must leave before a drag starts.
		/// </summary>
		protected Point startDragPoint;
		/// <summary>
		/// When true, the next mouse move with the left button held is swallowed and the flag
		/// cleared, so that move cannot start a drag.
		/// </summary>
		protected bool wasCMenuOfLViewOpend = false;
		/// <summary>
		/// True only after a left press landed on a ListViewItem; cleared by a press elsewhere and
		/// whenever the context menu opens.
		/// </summary>
		protected bool canExecuteDragDropOfItems = false;
		/// <summary>
		/// Either callback may be null, in which case the matching step is skipped.
		/// </summary>
		protected Action<ListView> startDragAndDropAction;
		protected Action<ListView, System.Windows.DragEventArgs> handleDropedDataAction;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of ListViewDragAndDropManager.
		/// </summary>
		public ListViewDragAndDropManager(ListView listView, Action<ListView> doDragDropAction, Action<ListView, DragEventArgs> handleDropedDataAction) {
			
			if (listView == null) {
				throw new ArgumentNullException("listView");
			}
			
			this.listView = listView;
			this.startDragAndDropAction = doDragDropAction;
			this.handleDropedDataAction = handleDropedDataAction;

			// Each handler is removed before it is added, so it is attached at most once.
			listView.DragEnter -= ListView_DragEnter;
			listView.DragEnter += ListView_DragEnter;
			listView.Drop -= ListView_Drop;
			listView.Drop += ListView_Drop;
			listView.PreviewMouseMove -= ListView_PreviewMouseMove;
			listView.PreviewMouseMove += ListView_PreviewMouseMove;
			listView.PreviewMouseLeftButtonDown -= ListView_PreviewMouseLeftButtonDown;
			listView.PreviewMouseLeftButtonDown += ListView_PreviewMouseLeftButtonDown;
			// Loaded and Unloaded keep the context menu's Opened subscription in step with the
			// control being in the tree, and Loaded also picks up a menu assigned after
			// construction.
			listView.Loaded += ListView_Loaded;
			listView.Unloaded += ListView_Unloaded;

			if (listView.ContextMenu != null) {
				listView.ContextMenu.Opened -= ListViewContextMenu_Opened;
				listView.ContextMenu.Opened += ListViewContextMenu_Opened;
			}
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

		#region Dispose

		/// <summary>
		/// Performs freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected void Dispose(bool disposing) {
			// Only the first disposing call detaches anything; later calls just set the flag
			// again.
			if (disposing && !this.IsDisposed) {
				
				this.handleDropedDataAction = null;
				this.startDragAndDropAction = null;
				
				if (this.listView != null) {
					
					if (this.listView.ContextMenu != null) {
						this.listView.ContextMenu.Opened -= ListViewContextMenu_Opened;
					}

					listView.DragEnter -= ListView_DragEnter;
					listView.Drop -= ListView_Drop;
					listView.PreviewMouseMove -= ListView_PreviewMouseMove;
					listView.PreviewMouseLeftButtonDown -= ListView_PreviewMouseLeftButtonDown;
					listView.Loaded -= ListView_Loaded;
					listView.Unloaded -= ListView_Unloaded;

					this.listView = null;
				}
			}
			
			this.IsDisposed = true;
		}

		#endregion

		#region EventHandling

		/// <summary>
		/// Every drag entering the list is offered as a move, whatever data it carries.
		/// </summary>
		protected virtual void ListView_DragEnter(object sender, DragEventArgs e) {
			e.Effects = System.Windows.DragDropEffects.Move;
		}

		protected virtual void ListView_Unloaded(object sender, RoutedEventArgs e) {
			var menu = this.listView?.ContextMenu;
			if (menu != null) {
				menu.Opened -= ListViewContextMenu_Opened;
			}
		}

		protected virtual void ListView_Loaded(object sender, RoutedEventArgs e) {
			var menu = this.listView?.ContextMenu;
			if (menu != null) {
				menu.Opened -= ListViewContextMenu_Opened;
				menu.Opened += ListViewContextMenu_Opened;
			}
		}

		/// <summary>
		/// Exceptions from the drop callback are logged and swallowed so they don't escape the WPF
		/// event.
		/// </summary>
		protected virtual void ListView_Drop(object sender, DragEventArgs e) {
			try {
				this.handleDropedDataAction?.Invoke(this.listView, e);
			} catch (Exception ex) {
				this.LogError($"Execution of action after drag&drop in listview failed.", ex);
			}
		}

		protected void ListViewContextMenu_Opened(object sender, RoutedEventArgs e) {
			try {
				var cMenu = sender as ContextMenu;
				// Only menus placed at the pointer are hit-tested, since only then does the mouse
				// position mark where the user clicked.
				if (cMenu != null && (cMenu.Placement == PlacementMode.MousePoint || cMenu.Placement == PlacementMode.Mouse)) {
					DependencyObject hitItem = null;
					// The filter stops at the first ListViewItem it meets going down the visual
					// tree, and the result callback covers the item itself being the hit visual.
					// Either way hitItem ends up as the item under the pointer, or stays null over
					// empty space, in which case the visible list clears its selection.
					VisualTreeHelper.HitTest(this.listView, target => {
						if (target is ListViewItem) {
							hitItem = target;
							return HitTestFilterBehavior.Stop;
						} else {
							return HitTestFilterBehavior.Continue;
						}
					}, result => {
						if (result.VisualHit is ListViewItem) {
							hitItem = result.VisualHit;
							return HitTestResultBehavior.Stop;
						} else {
							return HitTestResultBehavior.Continue;
						}
					}, new PointHitTestParameters(Mouse.GetPosition(this.listView)));
					if (!(hitItem is ListViewItem) && this.listView.IsVisible) {
						this.listView.UnselectAll();
					}
				}
			} catch (Exception ex) {
				this.LogError("An unexpectd failure has occured.", ex);
			} finally {
				// Runs even on failure, so the press that opened the menu cannot go on to start a
				// drag.
				this.canExecuteDragDropOfItems = false;
			}
		}

		protected virtual void ListView_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
			try {
				// Hovering without the left button held never starts a drag.
				if (Mouse.LeftButton != System.Windows.Input.MouseButtonState.Pressed) {
					return;
				}

				if (this.wasCMenuOfLViewOpend) {
					this.wasCMenuOfLViewOpend = false;
					return;
				}

				if (!canExecuteDragDropOfItems) {
					return;
				}

				// The region is a rectangle centred on startDragPoint, twice the system minimum in
				// each axis. With a minimum of 4 in both axes the rectangle is 8 by 8, offset by
				// -4, so the drag starts once the pointer is more than 4 units from the press in
				// either direction.
				var minDragDistanceH = SystemParameters.MinimumHorizontalDragDistance * 2;
				var minDragDistanceV = SystemParameters.MinimumVerticalDragDistance * 2;

				var dragMinDistance = new Size(minDragDistanceH, minDragDistanceV);
				var dragToStartRect = new Rect(this.startDragPoint, dragMinDistance);
				dragToStartRect.Offset(dragMinDistance.Width / -2, dragMinDistance.Height / -2);

				var position = MouseUtilities.GetMousePosition(this.listView);
				var hasMoseRegionExceeded = !dragToStartRect.Contains(position); // outside

				if (hasMoseRegionExceeded && startDragAndDropAction != null) {
					this.startDragAndDropAction(this.listView);
				}
			} catch (Exception ex) {
				this.LogError($"Detecting if drag&drop have to be started in listview failed.", ex);
			}
		}

		protected virtual void ListView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			try {
				var clickedItem = default(ListViewItem);
				if (this.listView != null) {
					// ContainerFromElement walks up from the element actually clicked to its item
					// container. It yields null for clicks outside any item, which disarms
					// dragging.
					clickedItem = this.listView.ContainerFromElement(e.OriginalSource as DependencyObject) as ListViewItem;
				}

				if (clickedItem != null) {

					canExecuteDragDropOfItems = true;
					startDragPoint = MouseUtilities.GetMousePosition(this.listView);
				} else {
					canExecuteDragDropOfItems = false;
				}
			} catch (Exception ex) {
				this.LogError("In handler for event PreviewMouseLeftButtonDown an error has oxxured.", ex);
			}
		}

		/// <summary>
		/// Returns null for a negative index, a disposed manager, containers not yet generated, or
		/// any logged failure.
		/// </summary>
		protected ListViewItem GetListViewItem(int index) {
			var item = default(ListViewItem);

			try {
				var showItem = (index >= 0);
				var isAvailable = (this.listView != null);
				if (showItem && isAvailable && this.listView.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated) {

					item = this.listView.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
				}
			} catch (Exception ex) {
				this.LogError("While loading listviewitem with specific index from a listview with subitems from actually selected folder in archive, an error has occured.", ex);
			}

			return item;
		}

		/// <summary>
		/// Bounds and mouse position are both taken relative to target, so they compare in one
		/// coordinate space; a null target or a failure gives false.
		/// </summary>
		protected bool IsMouseOver(System.Windows.Media.Visual target) {
			var isMouseOverTarget = false;
			try {

				if (target != null) {

					// Get the bounds of the item.
					var bounds = VisualTreeHelper.GetDescendantBounds(target);

					// Check if mouse is in bounds of the current item.
					var mousePos = MouseUtilities.GetMousePosition(target);
					isMouseOverTarget = bounds.Contains(mousePos);
				}

			} catch (Exception ex) {
				this.LogError("While detecting if mouse is over specific visual instance an error has occured.", ex);
			}

			return isMouseOverTarget;
		}

		#endregion

		#endregion

	} // ENDOF ListViewDragAndDropManager
} // ENDOF NAMESPACE
