namespace Obsalin.NETClient.OfficeClients.Application
{
    /// <summary>
    /// The Office host an add-in integrates into (named as each add-in names its host).
    /// </summary>
    public enum OfficeApplicationType
    {
        OfficeExcel,
        OfficeTypePowerPoint,
        Word,
        Outlook
    }

    /// <summary>
    /// How the add-in's menu is integrated into the host.
    /// </summary>
    public enum OfficeAddinMenuType
    {
        OfficeTaskPanesCollection,
        BusinessSolutionAsCommandBar,
        Office2016,
        Outlook2016
    }

    /// <summary>
    /// Letter case of the ribbon tab captions.
    /// </summary>
    public enum TabLetterStyle
    {
        None,
        Uppercase,
        Lower
    }

    /// <summary>
    /// How the Outlook solution is integrated.
    /// </summary>
    public enum OutlookSolutionType
    {
        Ribbon
    }

    /// <summary>
    /// Office versions by their major version number; names of one version share its value.
    /// </summary>
    public enum OfficeApplicationVersion
    {
        Excel2010 = 14,
        Excel2013 = 15,
        MicrosoftOffice2013 = 15,
        OfficeApplicationVersion2016 = 16,
        MicrosoftOffice2016 = 16,
        Office2016 = 16,
        Office2019 = 16
    }
}
