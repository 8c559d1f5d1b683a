/*
 * Decides whether a WebDAV document url points into the archive that the given database is
 * connected to and, if it does, returns the object id read from the url.
 * TryGetDocumentIdFromWebDavUrl decodes and matches the url. CheckIfConnectedToEqualArchive then
 * compares IX urls and, if they differ, compares archive Guids. Both Guid helpers share one
 * dictionary keyed by IX url, so a server is queried again only while its cached Guid is null or
 * empty. Disposing clears that cache and drops the shared instance, so the next Instance access
 * builds a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Web;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Business.Services
{
    public class WebDavService : IWebDavService
    {
        /// <summary>
        /// Matches WebDAV urls of the form {protocol}://{host}:{port}/{folder}/ixwebdav/{ticket}/{folder^objId}/.../{filename^objId.ending}
        /// </summary>
        private static readonly Regex Pattern = new Regex(@"# Protokoll & Domain
                                                            (http://[^:]+:\d{4}/[^/]+)/
                                                            # WebDav Identifikation
                                                            ixwebdav/
                                                            # Ticket
                                                            ([A-Fa-f0-9]{32})/
                                                            # Verzeichnisse
                                                            (?:([^/]+)\^([\d]+)/)*
                                                            # Dateiname
                                                            (.+\^(\d+)\..+)", RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Maps an IX url to the Guid read from that archive. A null value is stored when no Guid
        /// was found, and it counts as a miss on the next lookup.
        /// </summary>
        private Dictionary<string, string> _ixArchiveUrlGuidDictionary;

        private static WebDavService _instance;

        /// <summary>
        /// Created lazily on first access, and created again after Dispose has cleared _instance.
        /// </summary>
        public static WebDavService Instance
            => _instance ?? (_instance = new WebDavService());

        public bool IsDisposed { get; protected set; }

        private WebDavService()
        {
            _ixArchiveUrlGuidDictionary = new Dictionary<string, string>();
        }

        public void Dispose()
        {
            Dispose(isDisposing: true);
            GC.SuppressFinalize(this);
        }

        public bool TryGetDocumentIdFromWebDavUrl(string url, IDataBase dataBase, out string documentId)
        {
            // Every early return leaves the out value null with a false result.
            documentId = null;
            bool result = false;

            if (IsDisposed ||
                string.IsNullOrEmpty(url) ||
                dataBase?.IXConnection == null)
            {
                return false;
            }

            // Any exception from decoding, matching or the archive check ends in the outer catch,
            // which returns false.
            try
            {
                // Decoding turns encoded characters such as "%5E" back into "^", so the separators
                // the pattern expects can match.
                string decodedUrl = HttpUtility.UrlDecode(url);
                if (string.IsNullOrEmpty(decodedUrl))
                {
                    return false;
                }

                Match match = Pattern.Match(decodedUrl);
                if (match.Success)
                {
                    this.LogDebug($"checking if {decodedUrl} is a web dav document referring to the connected archive.");

                    string webDavServerAddress = match.Groups[1].Value;
                    string ticketId = match.Groups[2].Value;

                    var folderGuidDisplayPairs = new List<Tuple<string, string>>();
                    // Groups 3 and 4 get one capture per folder segment, so the same index pairs a
                    // folder's display name with its number.
                    for (int i = 0; i < match.Groups[3].Captures.Count; i++)
                    {
                        string folderDisplay = match.Groups[3].Captures[i].Value;
                        string folderGuid = match.Groups[4].Captures[i].Value;
                        folderGuidDisplayPairs.Add(new Tuple<string, string>(folderDisplay, folderGuid));
                    }

                    string documentDisplay = match.Groups[5].Value;
                    string documentObjId = match.Groups[6].Value;

                    FWDocument doc = null;

                    // Exceptions from the archive check or the document load are only logged here;
                    // doc stays null, so the method returns false.
                    try
                    {
                        bool isArchiveTheSame = CheckIfConnectedToEqualArchive(webDavServerAddress, dataBase, ticketId);
                        if (isArchiveTheSame)
                        {
                            this.LogDebug($"Document belongs to archive. Loading archive document with object id {documentObjId} to check if it's opened via web dav.");
                            // The document is loaded only to confirm that the object exists in the
                            // connected archive.
                            doc = dataBase.IXConnection.Content.GetDocument(documentObjId);
                        }
                        else
                        {
                            this.LogDebug($"Document found on {url} does not refer to this archive {dataBase.IXConnection.IxUrl}");
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogDebug($"Loading data of checked out document {documentDisplay} (Object GUID: {documentObjId}) from archive failed.", ex);
                    }

                    if (doc != null)
                    {
                        // The id returned is the string parsed from the url, not a value read from
                        // the loaded document.
                        documentId = documentObjId;
                        result = true;
                        this.LogDebug($"WebDav document detected {documentDisplay} (objId: {documentObjId})");
                    }
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        private bool CheckIfConnectedToEqualArchive(string webDavServerAddress, IDataBase dataBase, string ticketId)
        {
            bool result;

            string ixServerAddress = webDavServerAddress + "/ix";
            if (string.Equals(dataBase.IXConnection.IxUrl, ixServerAddress))
            {
                result = true;
            }
            else
            {
                string currentArchiveGuid = GetArchiveGuidFromConnection(dataBase.IXConnection);
                string webDavArchiveGuid = GetArchiveGuidFromAddress(ixServerAddress, ticketId, dataBase.ApplicationName, dataBase.ApplicationVersion);

                // An empty or null Guid for the connected archive always gives false, so two
                // failed lookups are never treated as the same archive. Guid text is compared
                // ignoring case.
                result = !string.IsNullOrEmpty(currentArchiveGuid) && string.Equals(currentArchiveGuid, webDavArchiveGuid, StringComparison.CurrentCultureIgnoreCase);
            }

            return result;
        }

        private string GetArchiveGuidFromConnection(FWConnection conn)
        {
            string result = null;
            string ixServerAddress = conn.IxUrl;
            if (!string.IsNullOrEmpty(ixServerAddress))
            {
                try
                {
                    // This reuses the cache that GetArchiveGuidFromAddress fills, keyed by the
                    // same IX url format.
                    _ixArchiveUrlGuidDictionary.TryGetValue(ixServerAddress, out result);

                    if (string.IsNullOrEmpty(result))
                    {
                        // The Guid is taken from the sord fetched with id "1" in Trivial access
                        // mode. rootSord?.Guid yields null when nothing is returned.
                        var rootSord = conn.Content.TryGetSord("1", FWAccessModes.Trivial);
                        result = rootSord?.Guid;
                        _ixArchiveUrlGuidDictionary[ixServerAddress] = result;
                    }
                }
                catch (Exception ex)
                {
                    this.LogDebug("Guid of currently connected archive could not be obtained.", ex);
                }
            }

            return result;
        }

        private string GetArchiveGuidFromAddress(string ixServerAddress, string ticketId, string applicationName, string applicationVersion)
        {
            string result = null;

            if (!string.IsNullOrEmpty(ixServerAddress))
            {
                _ixArchiveUrlGuidDictionary.TryGetValue(ixServerAddress, out result);
                if (string.IsNullOrEmpty(result))
                {
                    FWConnection conn = null;
                    try
                    {
                        // A temporary connection to the url's server is opened with the ticket
                        // from the url, under the caller's application name and version.
                        FWConnFactory factory = new FWConnFactory(ixServerAddress, applicationName, applicationVersion);

                        var info = new ClientInfo { ticket = ticketId };

                        conn = factory.CreateFromTicket(info);

                        var rootSord = conn.Content.TryGetSord("1", FWAccessModes.Trivial);
                        result = rootSord?.Guid;
                        // The result is cached before cleanup, so later calls for the same server
                        // skip the connection while the Guid is non-empty.
                        _ixArchiveUrlGuidDictionary[ixServerAddress] = result;
                    }
                    catch (Exception ex)
                    {
                        this.LogDebug($"Guid of archive with url {ixServerAddress} could not be obtained. ", ex);
                    }
                    finally
                    {
                        // Errors from Logout are swallowed so that Dispose still runs on the
                        // connection.
                        try
                        {
                            conn?.Logout();
                        }
                        // ReSharper disable once EmptyGeneralCatchClause
                        catch
                        { }

                        conn?.Dispose();
                    }
                }
            }

            return result;
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // The cache is cleared only once, and only on an explicit dispose. After this,
            // TryGetDocumentIdFromWebDavUrl returns false at its first check.
            if (isDisposing && !IsDisposed)
            {
                _ixArchiveUrlGuidDictionary.Clear();
                _ixArchiveUrlGuidDictionary = null;
                _instance = null;            
            }
            // The flag is set even when isDisposing is false.
            IsDisposed = true;
        }
    }
}
