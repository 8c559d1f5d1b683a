using System;
using System.Collections.ObjectModel;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces.Handler;
using Obsalin.NETClient.Controls.Common.Handler.PrintHandler;

namespace Obsalin.NETClient.Controls.Common.Manager {
	/// <summary>
	/// Implements a manager for printing documents. This manager requieres a list of print handler 
	/// that are responsible for printing specific document types.
	/// </summary>
	public	class PrintDocumentsManager : IDisposable {
		#region Fields

		protected ObservableCollection<IPrintHandler> printHandlerList;
		protected IPrintHandler unknownFileTypePrintHandler;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of PrintDocumentsManager.
		/// </summary>
		public PrintDocumentsManager() {
			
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

		/// <summary>
		/// Gets a value of type bool that indicates whether the current instance of this class
		/// has been initialized or not.
		/// </summary>
		public bool IsInitialized { get; protected set; }

		#endregion

		#region Methods

		#region Initialization

		/// <summary>
		/// Initializes the current instance of this class.
		/// </summary>
		public virtual void Initialize(IBusinessLayer businessLayer, ObservableCollection<IPrintHandler> printHandler) {

			if (this.IsDisposed) {
				throw new ObjectDisposedException(this.GetType().FullName);
			}

			if (businessLayer == null) {
				throw new ArgumentNullException(nameof(businessLayer));
			}

			if (businessLayer.DataBase == null) {
				throw new InvalidOperationException("Initialization of printdocumentmanager failed. Reference to database layer in business layer is null.");
			}

			this.IsInitialized = false;

			this.printHandlerList = new ObservableCollection<IPrintHandler>();
			this.unknownFileTypePrintHandler = new UnknownFileTypePrintHandler(businessLayer);

			if (printHandler != null) {

				foreach (var ph in printHandler) {
					this.printHandlerList.Add(ph);
				}
			}
			
			this.IsInitialized = true;
		}

		#endregion

		#region Printing

		/// <summary>
		/// Prints the document if its type is supported.
		/// </summary>
		public virtual void Print(string file) {

			if (this.IsDisposed) {
				throw new ObjectDisposedException(this.GetType().FullName);
			}

			if (!this.IsInitialized) {
				throw new InvalidOperationException("Component is not initialized.");
			}

			var fileIsValid = !string.IsNullOrEmpty(file) && System.IO.File.Exists(file);
			var printGoesOn = false;
			if (this.printHandlerList != null && fileIsValid) {

				foreach (var ph in this.printHandlerList) {

					if (ph.CanPrint(file)) {

						ph.Print(file);
						printGoesOn = true;
						break;
					}
				}

				if (!printGoesOn && this.unknownFileTypePrintHandler != null) {
					this.unknownFileTypePrintHandler.Print(file);
				}
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Performs freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		protected virtual void Dispose(bool isDisposing) {

			if (isDisposing && !this.IsDisposed) {

				if (this.printHandlerList != null) {

					this.printHandlerList.Clear();
					this.printHandlerList = null;
				}
			}

			this.IsInitialized = false;
			this.IsDisposed = true;
		}

		#endregion

		#endregion

	} // ENDOF PrintDocumentsManager
} // ENDOF NAMESPACE
