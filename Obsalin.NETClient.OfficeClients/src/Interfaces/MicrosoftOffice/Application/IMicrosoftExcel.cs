/*
 * Extends the shared Office host contract for Excel with its interop application object, wrappers
 * for the client's Excel ribbon and Office menu, an active window handle query and a boolean query
 * on a document path.
 */
using System;
using Obsalin.NETClient.OfficeClients.Wrapper;
using Excel = Microsoft.Office.Interop.Excel;

namespace Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application
{
    /// <summary>
    /// Microsoft Excel as the client sees it.
    /// </summary>
    public interface IMicrosoftExcel : IMicrosoftOffice
    {
        Excel._Application Application { get; }

        OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftExcelRibbonBar { get; }

        OfficeMenuWrapper ObsalinClientForMicrosoftExcelOfficeMenu { get; }

        IntPtr GetExcelActiveWindowHandle();

        bool IsExcelDocumentWithNameAlreadyOpened(string pathToDocument);
    }
}
