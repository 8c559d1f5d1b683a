/*
 * Declares embedded copies of the Outlook enumerations this program uses. Each is matched to
 * Outlook's type by the TypeIdentifier scope and name, and its values cross COM as plain integers,
 * so the numbers must stay as written.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
  [TypeIdentifier("00062FFF-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Outlook.OlAddressEntryUserType")]
  public enum OlAddressEntryUserType
  {
    olExchangeUserAddressEntry,
    olExchangeDistributionListAddressEntry,
    olExchangePublicFolderAddressEntry,
    olExchangeAgentAddressEntry,
    olExchangeOrganizationAddressEntry,
    olExchangeRemoteUserAddressEntry,
    /// <summary>
    /// Explicit values restart the numbering: after the six Exchange members 0 to 5 this is 10, the
    /// next member is 11, then come 20, 30 and 40.
    /// </summary>
    olOutlookContactAddressEntry = 10,
    olOutlookDistributionListAddressEntry,
    olLdapAddressEntry = 20,
    olSmtpAddressEntry = 30,
    olOtherAddressEntry = 40,
  }

  [TypeIdentifier("00062FFF-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Outlook.OlDefaultFolders")]
  public enum OlDefaultFolders
  {
    /// <summary>
    /// Numbering starts at 3 and has gaps, so a value such as 7 or 8 names no folder in this enum.
    /// </summary>
    olFolderDeletedItems = 3,
    olFolderOutbox = 4,
    olFolderSentMail = 5,
    olFolderInbox = 6,
    olFolderCalendar = 9,
    olFolderContacts = 10,
    olFolderJournal = 11,
    olFolderNotes = 12,
    olFolderTasks = 13,
    olFolderDrafts = 16,
    olPublicFoldersAllPublicFolders = 18,
    olFolderConflicts = 19,
    olFolderSyncIssues = 20,
    olFolderLocalFailures = 21,
    olFolderServerFailures = 22,
    olFolderJunk = 23,
    olFolderRssFeeds = 25,
    olFolderToDo = 28,
    olFolderManagedEmail = 29,
    olFolderSuggestedContacts = 30,
  }

  [TypeIdentifier("00062FFF-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Outlook.OlExchangeStoreType")]
  public enum OlExchangeStoreType
  {
    olPrimaryExchangeMailbox,
    olExchangeMailbox,
    olExchangePublicFolder,
    olNotExchange,
    olAdditionalExchangeMailbox,
  }

  [TypeIdentifier("00062FFF-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
  public enum OlItemType
  {
    olMailItem,
    olAppointmentItem,
    olContactItem,
    olTaskItem,
    olJournalItem,
    olNoteItem,
    olPostItem,
    olDistributionListItem,
    /// <summary>
    /// The first eight members take 0 to 7 implicitly; this one resumes at 11, which makes
    /// olMobileItemMMS 12.
    /// </summary>
    olMobileItemSMS = 11,
    olMobileItemMMS,
  }

  [TypeIdentifier("00062FFF-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Outlook.OlStorageIdentifierType")]
  public enum OlStorageIdentifierType
  {
    /// <summary>
    /// Values 0, 1 and 2 tell MAPIFolder.GetStorage how to read its identifier string.
    /// </summary>
    olIdentifyBySubject,
    olIdentifyByEntryID,
    olIdentifyByMessageClass,
  }

  [TypeIdentifier("00062FFF-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Outlook.OlUserPropertyType")]
  public enum OlUserPropertyType
  {
    olOutlookInternal,
    olText,
    /// <summary>
    /// Implicit members follow the last explicit value: olYesNo is 6, olDuration 7, olPercent 12,
    /// and olCombination through olSmartFrom run from 19 to 22.
    /// </summary>
    olNumber = 3,
    olDateTime = 5,
    olYesNo,
    olDuration,
    olKeywords = 11,
    olPercent,
    olCurrency = 14,
    olFormula = 18,
    olCombination,
    olInteger,
    olEnumeration,
    olSmartFrom,
  }
}
