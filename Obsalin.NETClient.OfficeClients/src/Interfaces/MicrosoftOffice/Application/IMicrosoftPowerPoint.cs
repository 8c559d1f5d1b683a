/*
 * Extends the shared Office host contract for PowerPoint with its interop application object,
 * wrappers for the client's PowerPoint ribbon and Office menu, and an active window handle query.
 */
using System;
using Obsalin.NETClient.OfficeClients.Wrapper;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application
{
    /// <summary>
    /// Microsoft PowerPoint as the client sees it.
    /// </summary>
    public interface IMicrosoftPowerPoint : IMicrosoftOffice
    {
        PowerPoint._Application Application { get; }

        OBSALINClientForMicrosoftOfficeRibbonBarWrapper ObsalinClientForMicrosoftPowerPointRibbonBar { get; }

        OfficeMenuWrapper ObsalinClientForMicrosoftPowerPointOfficeMenu { get; }

        IntPtr GetPowerPointActiveWindowHandle();
    }
}
