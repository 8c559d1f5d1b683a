/*
 * Declares a disposable service that tries to read a document id out of a WebDAV URL, with the
 * database as input.
 */
using System;
using Obsalin.NETClient.Common.Interfaces.DataBase;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface IWebDavService : IDisposable
   {
      bool TryGetDocumentIdFromWebDavUrl(string url, IDataBase dataBase, out string documentId);
   }
}
