namespace Obsalin.NETClient.Business.Services
{
    /// <summary>
    /// Functions whose execution on an archive entry depends on the user's rights (checked by UserRightsServices).
    /// </summary>
    public enum UserRightFunctions
    {
        Action,
        AssignWorkflow,
        ChangeDocMask,
        ChangeIndex,
        Check_in,
        Check_out,
        Checkin,
        Copy,
        CreateOf,
        DeleteAllVersions,
        DisplayAfterStoring,
        EditKeywords,
        HelpIndexSearch,
        History,
        Lock,
        Modify,
        Move,
        MoveAll,
        New,
        PDFExport,
        Permissions,
        Programm,
        Properties,
        ReadWrite,
        Remove,
        RemoveVersion,
        SearchHigherObject,
        ShowInArchiveStructure,
        ShowIndex,
        Unlock,
        View,
        ViewLog,
        Watchdog
    }
}
