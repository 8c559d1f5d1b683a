/*
 * Declares printing of a file given as a string, a bool CanPrint check on the same argument, and
 * two plain EventHandler events.
 */
using System;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Handler
{
    public interface IPrintHandler
    {
        event EventHandler Printing;
        event EventHandler PrintingDone;

        void Print(string file);
        bool CanPrint(string file);
    }
}
