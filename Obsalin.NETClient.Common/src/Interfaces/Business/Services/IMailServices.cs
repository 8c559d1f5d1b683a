using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers.Mail;
using Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface IMailServices : IDisposable
   {
      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }


      /// <summary>
      /// Sends a mail with specified attachment and other properties.
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="recipients">The recipients.</param>
      /// <param name="subject">The subject.</param>
      /// <param name="attachments">The attachments.</param>
      /// <param name="body">The body.</param>
      /// <param name="isModal">Flag for modal mail or not.</param>
      void SendMail(Recipient sender, List<Recipient> recipients,
         string subject, List<string> attachments, string body, bool isModal = true);


      /// <summary>
      /// Gets the MAPI folder from path.
      /// </summary>
      /// <param name="otlkPathToItemInOutlook">The otlk path to item in outlook.</param>
      /// <returns>MAPIFolder.</returns>
      MAPIFolder GetMAPIFolderFromPath(string otlkPathToItemInOutlook);
   }
}
