using System;
using System.IO;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces.Handler;

namespace Obsalin.NETClient.Controls.Common.Handler.PrintHandler
{
    /// <summary>
    /// Base of the print handlers: keeps the business layer and raises Printing and PrintingDone around a print job.
    /// </summary>
    public abstract class PrintHandlerBase : IPrintHandler
    {
        protected PrintHandlerBase(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
        }

        public event EventHandler Printing;

        public event EventHandler PrintingDone;

        public IBusinessLayer BusinessLayer { get; protected set; }

        public abstract bool CanPrint(string file);

        public abstract void Print(string file);

        protected virtual void OnPrinting(EventArgs e)
        {
            Printing?.Invoke(this, e);
        }

        protected virtual void OnPrintingDone(EventArgs e)
        {
            PrintingDone?.Invoke(this, e);
        }

        /// <summary>
        /// Gets the file name (with extension) of the given path; empty for an empty path.
        /// </summary>
        protected virtual string GetFileNameOfFilePath(string file)
        {
            return string.IsNullOrEmpty(file) ? string.Empty : Path.GetFileName(file);
        }
    }
}
