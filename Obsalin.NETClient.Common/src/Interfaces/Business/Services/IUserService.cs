using System.Collections.Generic;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface IUserService
   {
      /// <summary>
      /// Gets the current user.
      /// </summary>
      UserInfo CurrentUser { get; }

      /// <summary>
      /// Gets the users folder.
      /// </summary>
      FWFolder CurrentUserFolder { get; }


      /// <summary>
      /// Gets group ids without user ids
      /// </summary>
      /// <param name="id"></param>
      /// <returns></returns>
      IReadOnlyList<int> GetGroupIdsRecursive(int id);

      /// <summary>
      /// Gets all group ids the user is member of without user ids
      /// </summary>
      /// <param name="user"></param>
      /// <returns></returns>
      IReadOnlyList<int> GetGroupIdsRecursive(UserInfo user);

      IReadOnlyList<UserInfo> GetGroupsRecursive(int id);

      IReadOnlyList<UserInfo> GetGroupsRecursive(UserInfo user);

      /// <summary>
      /// Get user ids of all users that are in specified group and subgroups
      /// </summary>
      /// <param name="groupId"></param>
      IReadOnlyList<int> GetMemberIdsRecursive(int groupId);

      UserInfo GetUser(int id);

      UserInfo GetUser(string username);

      void ClearCaches();
   }
}
