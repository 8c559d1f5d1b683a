/*
 * Prints paginated content asynchronously through the inner XpsDocumentWriter held in Core, and
 * re-raises that writer's progress, completion and print-ticket events from this object. Each
 * private handler passes its event argument unchanged to the matching protected On method, which
 * invokes subscribers. Core has a protected setter, so only this class or a subclass can assign
 * it, and it must be set before WriteAsync is called.
 */
using System.ComponentModel;
using System.Printing;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Xps;

namespace Obsalin.NETClient.Common.Wrapper
{
	public class XpsDocumentWriterWrapper : INotifyPropertyChanged
	{
		public XpsDocumentWriterWrapper(XpsDocumentWriter core)
		{
			Core = core;
			Core.WritingCompleted += XpsDocWriter_WritingCompleted;
			Core.WritingProgressChanged += XpsDocWriter_WritingProgressChanged;
			Core.WritingPrintTicketRequired += XpsDocWriter_WritingPrintTicketRequired;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public event WritingCompletedEventHandler WritingCompleted;

		public event WritingProgressChangedEventHandler WritingProgressChanged;

		public event WritingPrintTicketRequiredEventHandler WritingPrintTicketRequired;

		public object Tag
		{
			get;
			set;
		}

		protected XpsDocumentWriter Core
		{
			get;
			set;
		}

		/// <summary>
		/// Returns at once; progress and the final result arrive later through the forwarded
		/// events.
		/// </summary>
		public virtual void WriteAsync(DocumentPaginator documentPaginator, PrintTicket printTicket)
		{
			Core.WriteAsync(documentPaginator, printTicket);
		}

		protected virtual void OnWritingCompleted(WritingCompletedEventArgs e)
		{
			if (this.WritingCompleted != null)
			{
				this.WritingCompleted(this, e);
			}
		}

		protected virtual void OnWritingProgressChanged(WritingProgressChangedEventArgs e)
		{
			if (this.WritingProgressChanged != null)
			{
				this.WritingProgressChanged(this, e);
			}
		}

		protected virtual void OnWritingPrintTicketRequired(WritingPrintTicketRequiredEventArgs e)
		{
			if (this.WritingPrintTicketRequired != null)
			{
				this.WritingPrintTicketRequired(this, e);
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void XpsDocWriter_WritingProgressChanged(object sender, WritingProgressChangedEventArgs e)
		{
			this.OnWritingProgressChanged(e);
		}

		private void XpsDocWriter_WritingCompleted(object sender, WritingCompletedEventArgs e)
		{
			this.OnWritingCompleted(e);
		}

		/// <summary>
		/// Listeners receive this wrapper as sender rather than the inner writer, so they see the
		/// object they subscribed to.
		/// </summary>
		private void XpsDocWriter_WritingPrintTicketRequired(object sender, WritingPrintTicketRequiredEventArgs e)
		{
			this.OnWritingPrintTicketRequired(e);
		}
	}
}
