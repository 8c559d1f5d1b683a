using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers.Constants;

namespace Obsalin.NETClient.Common.Extensions
{
   /// <summary>
   /// Extension methods for Eloix user classes
   /// </summary>
   public static class UserExtensions
   {
      #region Public methods

      /// <summary>
      /// Determines based on flags whether the user is locked
      /// </summary>
      public static bool IsLocked(this UserName userName) => (userName.flags & 0x08000000) != 0;

      /// <summary>
      /// Determines based on flags whether the user is locked
      /// </summary>
      public static bool IsLocked(this UserInfo userInfo) => (userInfo.flags & 0x08000000) != 0;

      public static bool IsUser(this UserName userName) => IsUser(userName.type);

      public static bool IsUser(this UserInfo userInfo) => IsUser(userInfo.type);

      /// <summary>
      /// Determines whether a user is a group. Group might not be a user-related group
      /// but a functional one, e.g. global properties. If all three parameters are
      /// false (default values), then string will only check if the entry is a group at all.
      /// Both exception introduce an exceptional case.
      /// 
      /// E.g. IsGroup() returns a group; IsGroup(true) returns all groups but option groups;
      /// IsGroup(false, false) returns all groups; IsGroup(true, true) return only real user
      /// groups
      /// </summary>
      /// <param name="userName">User name to be tests</param>
      /// <param name="ignoreOptionGroups">Ignores groups which are options, e.g. global properties</param>
      /// <param name="ignoreEveryoneGroup">Ignores all group</param>
      /// <returns>True if this is a real user-related group, otherwise false</returns>
      public static bool IsGroup(this UserName userName, bool ignoreOptionGroups = false, bool ignoreEveryoneGroup = false) => IsGroup(userName.id, userName.type, userName.flags, ignoreOptionGroups, ignoreEveryoneGroup);

      /// <summary>
      /// Determines whether a user is a group. Group might not be a user-related group
      /// but a functional one, e.g. global properties. If all three parameters are
      /// false (default values), then string will only check if the entry is a group at all.
      /// Both exception introduce an exceptional case.
      /// 
      /// E.g. IsGroup() returns a group; IsGroup(true) returns all groups but option groups;
      /// IsGroup(false, false) returns all groups; IsGroup(true, true) return only real user
      /// groups
      /// </summary>
      /// <param name="userInfo">User info to be tests</param>
      /// <param name="ignoreOptionGroups">Ignores groups which are options, e.g. global properties</param>
      /// <param name="ignoreEveryoneGroup">Ignores all group</param>
      /// <returns>True if this is a real user-related group, otherwise false</returns>
      public static bool IsGroup(this UserInfo userInfo, bool ignoreOptionGroups = false, bool ignoreEveryoneGroup = false) => IsGroup(userInfo.id, userInfo.type, userInfo.flags, ignoreOptionGroups, ignoreEveryoneGroup);

      public static bool IsOptionGroup(this UserName userName) => IsOptionGroup(userName.type, userName.flags);

      public static bool IsOptionGroup(this UserInfo userInfo) => IsOptionGroup(userInfo.type, userInfo.flags);

      public static bool IsEveryoneGroup(this UserName userName) => IsEveryoneGroup(userName.id, userName.type);

      public static bool IsEveryoneGroup(this UserInfo userInfo) => IsEveryoneGroup(userInfo.id, userInfo.type);

      public static bool IsCurrentUser(this UserName userName, UserInfo userInfo) => (userInfo != null) && userName.id == userInfo.id;

      #endregion // Public methods

      #region Private methods

      private static bool IsUser(int type) => type == 1;

      private static bool IsGroup(int id, int type, int flags, bool ignoreOptionGroups, bool ignoreEveryoneGroup)
      {
         bool isGroupType = type == 0;
         bool hasOptionGroupFlag = (flags & int.MinValue) != 0;
         bool isEveryoneId = id == 9999;
         bool isGlobalOptionValuesId = id == Constants.USER_ID_GLOBAL_OPTION_VALUES;
         bool result = isGroupType;
         if (((ignoreOptionGroups) && (hasOptionGroupFlag)) ||
             ((ignoreEveryoneGroup) && (isEveryoneId)) ||
             ((ignoreEveryoneGroup) && (isGlobalOptionValuesId)))
         {
            result = false;
         }
         return result;
      }

      /// <summary>
      /// Determines whether a user is an option group.
      /// </summary>
      private static bool IsOptionGroup(int type, int flags)
      {
         bool isGroupType = type == 0;
         bool hasOptionGroupFlag = (flags & int.MinValue) != 0;

         return isGroupType && hasOptionGroupFlag;
      }

      /// <summary>
      /// Determines whether a user is an everyone group.
      /// </summary>
      private static bool IsEveryoneGroup(int id, int type)
      {
         bool isGroupType = type == 0;
         bool isEveryoneId = id == 9999;
         bool isGlobalOptionValuesId = id == Constants.USER_ID_GLOBAL_OPTION_VALUES;

         return isGroupType && (isEveryoneId || isGlobalOptionValuesId);
      }

      #endregion // Private methods
   }
}
