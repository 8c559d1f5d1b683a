/*
 * Prints a file by starting the print command the system registers for its type, wrapping the
 * start in the Printing and PrintingDone events. Any existing file is accepted.
 */
using System;
using System.Diagnostics;
using System.IO;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Handler.PrintHandler
{
    /// <summary>
    /// Prints files no other handler knows by the "print" command the system registers for their type.
    /// </summary>
    public class UnknownFileTypePrintHandler : PrintHandlerBase
    {
        protected const string PRINT_VERB = "print";

        public UnknownFileTypePrintHandler(IBusinessLayer businessLayer)
            : base(businessLayer)
        {
        }

        public override bool CanPrint(string file)
        {
            // Only existence is checked, so this handler accepts any file type.
            return !string.IsNullOrEmpty(file) && File.Exists(file);
        }

        public override void Print(string file)
        {
            if (!CanPrint(file))
            {
                // Callers that skip CanPrint get an exception instead of a start of a missing
                // file.
                throw new InvalidOperationException(Messages.FileHasUnknownFormatOrDoesNotExists);
            }

            OnPrinting(EventArgs.Empty);
            try
            {
                // Verb needs UseShellExecute, since only the shell looks up the command registered
                // for the file type.
                var startInfo = new ProcessStartInfo(file) { Verb = PRINT_VERB, UseShellExecute = true, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden };
                // The handle is disposed at once without waiting, so PrintingDone fires when the
                // print command has started, not when printing has finished.
                using (Process.Start(startInfo))
                {
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while printing the file " + GetFileNameOfFilePath(file) + " by its associated application.", ex);
                // Rethrown after logging; the finally still raises PrintingDone, so Printing is
                // always paired with it.
                throw;
            }
            finally
            {
                OnPrintingDone(EventArgs.Empty);
            }
        }
    }
}
