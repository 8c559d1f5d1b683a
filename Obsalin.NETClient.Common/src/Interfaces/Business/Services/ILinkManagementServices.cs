using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface ILinkManagementServices
   {
      /// <summary>
      /// supplies all incoming links
      /// </summary>
      /// <param name="sourceLinkElement">from element to get incoming links</param>
      /// <returns>a list with all incoming links</returns>
      IList<FWSord> GetComeInLinks(FWSord sourceLinkElement);


      /// <summary>
      /// supplies all outgoing links 
      /// </summary>
      /// <param name="sourceLinkElement">from element to get outgoing links</param>
      /// <returns>a list with all outgoing links</returns>
      IList<FWSord> GetComeOutLinks(FWSord sourceLinkElement);


      /// <summary>
      /// Unlinks multiple link elements from a source element
      /// </summary>
      /// <param name="sourceLinkElement">the element on which links was created to</param>
      /// <param name="targetLinkElements">The target link elements.</param>
      /// <returns>an object which indicates whether the unlinking was successful or not</returns>
      LinkingResult UnLinkSord(FWSord sourceLinkElement, string[] targetLinkElements);


      /// <summary>
      /// Links multiple link elements to source link element.
      /// </summary>
      /// <param name="sourceLinkElement">The source from which to create links from...</param>
      /// <param name="targetLinkElements">The target link elements which are beeing linked.</param>
      /// <returns>an object which indicates whether the linking was successful or not</returns>
      LinkingResult LinkSord(FWSord sourceLinkElement, string[] targetLinkElements);
   }
}
