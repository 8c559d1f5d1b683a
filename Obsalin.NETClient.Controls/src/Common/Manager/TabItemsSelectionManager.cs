using System;
using System.Windows;
using Obsalin.NETClient.Common.Extensions;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.Common.Manager {
	/// <summary>
	/// Implements a manager for selecting tabitems in tabcontrol.
	/// </summary>
	public	class TabItemsSelectionManager : IDisposable {
		#region Fields

		protected TabControl tabControl;
		protected Delegate tabItemMouseLeftButtonDownEventHandler;
		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of TabItemsSelectionManager.
		/// </summary>
		/// <param name="tabControl">Reference to a tabcontrol that should use this manager for tabitem selection.</param>
		public TabItemsSelectionManager(TabControl tabControl) {

			if (tabControl == null) {
				throw new ArgumentNullException(nameof(tabControl));
			}

			this.tabControl = tabControl;
			this.tabItemMouseLeftButtonDownEventHandler = new RoutedEventHandler(this.TabItem_MouseLeftButtonDown);

			tabControl.RemoveHandler(UIElement.MouseDownEvent, tabItemMouseLeftButtonDownEventHandler);
			tabControl.AddHandler(UIElement.MouseDownEvent, tabItemMouseLeftButtonDownEventHandler, true);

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
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Performs freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected virtual void Dispose(bool disposing) {

			if (disposing && !this.IsDisposed && this.tabControl != null) {

				this.tabControl.RemoveHandler(UIElement.MouseDownEvent, this.tabItemMouseLeftButtonDownEventHandler);
				this.tabControl = null;
			}

			this.IsDisposed = true;
		}

		#endregion

		#region EventHandling

		protected virtual void TabItem_MouseLeftButtonDown(object sender, RoutedEventArgs e) {

			try {

				var item = ItemsControl.ContainerFromElement(this.tabControl, e.OriginalSource as DependencyObject);
				if (item is TabItem) {
					var tabitem = item as TabItem;
					tabitem.IsSelected = true;
				}
			} catch (Exception ex) {
				this.LogError("While setting specific tabitem as selected in a tabcontrol an error has occured.", ex);
			}
		}

		#endregion

		#endregion

	} // ENDOF TabItemsSelectionManager
} // ENDOF NAMESPACE
