/*
 * Extends the shared Office host contract for Word with its interop application object, wrappers
 * for the client's Word ribbon and Office menu, and an active window handle query.
 */
using System;
using Obsalin.NETClient.OfficeClients.Wrapper;
using Word = Microsoft.Office.Interop.Word;

namespace Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application
{
    /// <summary>
    /// Microsoft Word as the client sees it.
    /// </summary>
    public interface IMicrosoftWord : IMicrosoftOffice
    {
        Word._Application Application { get; }

        OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftWordRibbonBar { get; }

        OfficeMenuWrapper ObsalinClientForMicrosoftWordOfficeMenu { get; }

        IntPtr GetWordActiveWindowHandle();
    }
}
