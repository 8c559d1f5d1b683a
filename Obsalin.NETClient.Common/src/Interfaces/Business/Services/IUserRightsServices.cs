using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{


   /// <summary>
   /// Responsible for getting information about rights of a specific user
   /// </summary>
   public interface IUserRightsServices
   {
      #region Properties

      /// <summary>
      /// Gets a value indicating whether the user has workflow start rights.
      /// </summary>
      /// <value><c>true</c> if user has workflow start rights; otherwise, <c>false</c>.</value>
      bool HasStartWorkflowRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has delete document rights.
      /// </summary>
      /// <value><c>true</c> if the user has delete document rights; otherwise, <c>false</c>.</value>
      bool HasDeleteDocumentRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has delete document version rights.
      /// </summary>
      /// <value><c>true</c> if the user has delete document version rights; otherwise, <c>false</c>.</value>
      bool HasDeleteDocVersionRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has delete structure rights.
      /// </summary>
      /// <value><c>true</c> if the user has delete structure rights; otherwise, <c>false</c>.</value>
      bool HasDeleteStructureRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has edit structure rights.
      /// </summary>
      /// <value><c>true</c> if the user has edit structure rights; otherwise, <c>false</c>.</value>
      bool HasEditStructureRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has document file access rights.
      /// </summary>
      /// <value><c>true</c> if the user has document file access rights; otherwise, <c>false</c>.</value>
      bool HasDocumentFileAccessRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has edit document rights.
      /// </summary>
      /// <value><c>true</c> if the user has edit document rights; otherwise, <c>false</c>.</value>
      bool HasEditDocumentRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has the right to change the DocMaskId of already existing archives.
      /// </summary>
      /// <value><c>true</c> if the user has the right to change the DocMaskId of already existing archives; otherwise, <c>false</c>.</value>
      bool HasRightToChangeDocMaskOfAlreadyExistingEntryInArchive { get; }


      /// <summary>
      /// Gets a value indicating whether the user has change expiry date rights.
      /// </summary>
      /// <value><c>true</c> if the user has change expiry date rights; otherwise, <c>false</c>.</value>
      bool HasChangeExpiryDateRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has change revision level rights.
      /// </summary>
      /// <value><c>true</c> if the user has change revision level rights; otherwise, <c>false</c>.</value>
      bool HasChangeRevisionLevelRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has change permissions rights.
      /// </summary>
      /// <value><c>true</c> if the user has change permissions rights; otherwise, <c>false</c>.</value>
      bool HasChangePermissionsRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has edit keyword lists rights.
      /// </summary>
      /// <value><c>true</c> if the user has edit keyword lists rights; otherwise, <c>false</c>.</value>
      bool HasEditKeywordListsRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has import rights.
      /// </summary>
      /// <value><c>true</c> if the user has import rights; otherwise, <c>false</c>.</value>
      bool HasImportRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has export rights.
      /// </summary>
      /// <value><c>true</c> if the user has export rights; otherwise, <c>false</c>.</value>
      bool HasExportRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has change password rights.
      /// </summary>
      /// <value><c>true</c> if the user has change password rights; otherwise, <c>false</c>.</value>
      bool HasChangePasswordRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has edit replication sets rights.
      /// </summary>
      /// <value><c>true</c> if the user has edit replication sets rights; otherwise, <c>false</c>.</value>
      bool HasEditReplicationSetsRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user has admin rights.
      /// </summary>
      /// <value><c>true</c> if the user has admin rights; otherwise, <c>false</c>.</value>
      bool HasAdminRights { get; }

      /// <summary>
      /// Gets a value indicating whether the user has edit scan settings rights.
      /// </summary>
      /// <value><c>true</c> if the user has edit scan settings rights; otherwise, <c>false</c>.</value>
      bool HasEditScanSettingsRight { get; }


      /// <summary>
      /// Gets a value indicating whether the user must be displayed all archive entries without checking usere rights.
      /// </summary>
      /// <value><c>true</c> if the user must be displayed all archive entries without checking usere rights; otherwise, <c>false</c>.</value>
      bool IgnoreUserRightsShowAllArchiveEntries { get; }


      /// <summary>
      /// Gets a value indicating whether the user has only right to use limited client.
      /// </summary>
      /// <value><c>true</c> if the user has only right to use limited client; otherwise, <c>false</c>.</value>
      bool HasOnlyRightToUseLimitedClient { get; }


      /// <summary>
      /// Sets the data base.
      /// </summary>
      /// <value>The data base.</value>
      IDataBase DataBase { set; }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Determines whether the user with specified user flags has the given right.
      /// </summary>
      /// <param name="userFlags">The user flags.</param>
      /// <param name="flag">The right to prove.</param>
      /// <returns><c>true</c> if the user has the right, <c>false</c> otherwise.</returns>
      bool HasRight(int userFlags, int flag);


      /// <summary>
      /// This method determines whether the user has the rights specified by the right param on the archive entry.
      /// </summary>
      /// <param name="archiveEntry">The archive entry.</param>
      /// <param name="user">The user.</param>
      /// <param name="right">The rights to prove.</param>
      /// <returns><c>true</c> if the user has the rights, <c>false</c> otherwise</returns>
      bool HasUserRightOn(FWSord archiveEntry, UserInfo user, int right);

      /// <summary>
      /// This method determines whether the user has the rights specified by the right param on the ACL.
      /// </summary>
      /// <param name="aclItems">The list of aclItems.</param>
      /// <param name="user">The user.</param>
      /// <param name="right">The rights to prove.</param>
      /// <returns><c>true</c> if the user has the rights, <c>false</c> otherwise</returns>
      bool HasUserRight(FWAclItems aclItems, UserInfo user, int right);

      /// <summary>
      /// This method determines whether the user has the rights specified by the right param on the ACL.
      /// </summary>
      /// <param name="aclItems">The list of aclItems.</param>
      /// <param name="user">The user.</param>
      /// <param name="right">The rights to prove.</param>
      /// <returns><c>true</c> if the user has the rights, <c>false</c> otherwise</returns>
      bool HasUserRight(IEnumerable<AclItem> aclItems, UserInfo user, int right);

      /// <summary>
      /// Determines whether user has read rights on specified archive entry.
      /// </summary>
      /// <param name="archiveEntry">The archive entry.</param>
      /// <returns><c>true</c> if user has read rights on specified archive entry, <c>false</c> otherwise.</returns>
      bool HasUserRightReadOn(FWSord archiveEntry);


      /// <summary>
      /// Determines whether the user has write rights on specified archive entry.
      /// </summary>
      /// <param name="archiveEntry">The archive entry.</param>
      /// <returns><c>true</c> if the user has write rights on specified archive entry, <c>false</c> otherwise.</returns>
      bool HasUserRightWriteOn(FWSord archiveEntry);


      /// <summary>
      /// Determines whether the user has delete rights on specified archive entry.
      /// </summary>
      /// <param name="archiveEntry">The archive entry.</param>
      /// <returns><c>true</c> if the user has delete rights on specified archive entry, <c>false</c> otherwise.</returns>
      bool HasUserRightDeleteOn(FWSord archiveEntry);


      /// <summary>
      /// Determines whether the user has edit document rights on the specified archived entry.
      /// </summary>
      /// <param name="archiveEntry">The archive entry.</param>
      /// <returns><c>true</c> if the user has edit document rights on the specified archived entry, <c>false</c> otherwise.</returns>
      bool HasUserRightEditDocumentOn(FWSord archiveEntry);


      /// <summary>
      /// Determines whether the user has edit folder entries rights on the specified folder archived entry.
      /// </summary>
      /// <param name="folder">The archive entry.</param>
      /// <returns><c>true</c> if the user has edit folder entries rights on the specified folder archived entry, <c>false</c> otherwise.</returns>
      bool HasUserRightEditFolderEntriesOn(FWSord folder);

      /// <summary>
      /// Determines whether the user has right to execute a specific function via function rights.
      /// </summary>
      /// <param name="archiveEntry">The archive entry.</param>
      /// <param name="functionToExecute">The kind of function to execute.</param>
      /// <param name="type"></param>
      /// <returns><c>true</c> if has user right to execute function on, <c>false</c> otherwise.</returns>
      bool HasUserRightToExecuteFunctionFor(FWSord archiveEntry, Functions functionToExecute, 
         ArchiveElementTypes type = ArchiveElementTypes.Unspecified);


      /// <summary>
      /// Determines whether user can access provided directory and returns resulting directory as well. 
      /// If directory doesn't exists it's create new one on provided path in case user has sufficient write rights.
      /// </summary>
      /// <param name="directory">The directory.</param>
      /// <returns><c>true</c> if user can access on directory, <c>false</c> otherwise.</returns>
      FunctionResult<bool, System.Exception> CanUserAccessOn(string directory);


      /// <summary>
      /// Checks if user has minimum permission in any subtree of orign directory (RECURSIVELY all subdirectories).
      /// </summary>
      /// <param name="path">The path where to start for testing rights.</param>
      /// <returns><c>true</c> if user has minimum permissions, otherwise, <c>false</c>.</returns>
      bool CheckAccessPath(IdPath path);

      /// <summary>
      /// Checks if user has minimum permission in any subtree of orign directory (RECURSIVELY all subdirectories).
      /// </summary>
      /// <param name="path">The path where to start for testing rights.</param>
      /// <param name="token"></param>
      /// <returns><c>true</c> if user has minimum permissions, otherwise, <c>false</c>.</returns>
      System.Threading.Tasks.Task<bool> CheckAccessPathAsync(IdPath path, System.Threading.CancellationToken token = default(System.Threading.CancellationToken));


      /// <summary>
      /// Determines whether [has user access] [the specified acl items].
      /// </summary>
      /// <param name="aclItems">The acl items.</param>
      /// <param name="userId">The user identifier.</param>
      /// <param name="access">The access.</param>
      /// <returns><c>true</c> if [has user access] [the specified acl items]; otherwise, <c>false</c>.</returns>
      bool HasUserAccess(IEnumerable<AclItem> aclItems, int userId, int access);


      /// <summary>
      /// Determines if the user with the provided id has limited client rights.
      /// </summary>
      /// <param name="userId">The user identifier.</param>
      /// <returns>Returns true if the user has limited client rights otherwiese false.</returns>
      bool HasUserLimitedClientRights(int userId);

      #endregion Methods
   }
}
