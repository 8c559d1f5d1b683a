/*
 * Holds the settings of one automatic mail-archiving rule: the MAPI folder being watched (name,
 * path, entry id), the destination archive folder (name, path, numeric id), a relative path to
 * create inside that destination, and whether the archiving service is active. All values come in
 * through the constructor and are exposed by properties with private setters, so an instance does
 * not change after creation. Nothing here validates, combines or derives any value.
 */
namespace Obsalin.NETClient.Common.Helpers.Outlook
{
  public class MapiFolderAutomaticallyMailsArchivingSettingsMetaData
  {
    #region Construction

    /// <summary>
    /// Stores all eight arguments exactly as given; null or empty strings and any integer id are
    /// accepted without checks.
    /// </summary>
    public MapiFolderAutomaticallyMailsArchivingSettingsMetaData (string autoArchivingMailsMapiFolderName, string pathToAutoArchivingMailsMapiFolder, string autoArchivingMailsMapiFolderEntryId, 
                                                                  string destinationArchiveFolderForMailsName, string pathToDestinationArchiveFolderForMails, string dynamicArchivePathToCreateInDestArchiveFolder, int destinationArchiveFolderForMailsId, 
                                                                  bool isArchivingServiceActive)
    { 
      this.AutoArchivingMailsMapiFolderName = autoArchivingMailsMapiFolderName;
      this.PathToAutoArchivingMailsMapiFolder = pathToAutoArchivingMailsMapiFolder;
      this.AutoArchivingMailsMapiFolderEntryId = autoArchivingMailsMapiFolderEntryId;
      this.DestinationArchiveFolderForMailsName = destinationArchiveFolderForMailsName;
      this.PathToDestinationArchiveFolderForMails = pathToDestinationArchiveFolderForMails;
      this.DynamicArchivePathToCreateInDestArchiveFolder = dynamicArchivePathToCreateInDestArchiveFolder;
      this.DestinationArchiveFolderForMailsId = destinationArchiveFolderForMailsId;
      this.IsArchivingServiceActive = isArchivingServiceActive;
    }
    
    #endregion



    #region MapiFolderAutomaticallyMailsArchivingSettingsMetaData Members

    public string AutoArchivingMailsMapiFolderName
    {
      get; 
      private set;
    }

    public string PathToAutoArchivingMailsMapiFolder
    {
      get;
      private set;
    }

    public string AutoArchivingMailsMapiFolderEntryId
    {
      get;
      private set;
    }

    public string DestinationArchiveFolderForMailsName
    {
      get;
      private set;
    }

    public string PathToDestinationArchiveFolderForMails
    {
      get;
      private set;
    }

    /// <summary>
    /// Kept apart from the destination path; this class never joins the two, so combining them is
    /// left to the caller.
    /// </summary>
    public string DynamicArchivePathToCreateInDestArchiveFolder
    {
      get;
      private set;
    }

    /// <summary>
    /// A plain int with no reserved value; zero or a negative id is stored like any other.
    /// </summary>
    public  int DestinationArchiveFolderForMailsId
    {
      get;
      private set;
    }

    public bool IsArchivingServiceActive
    {
      get;
      private set;
    }

    #endregion 
  }
}
