/*
 * Converts the last accessed documents option between a '#'-separated list of
 * "documentId=actionId=dd.MM.yyyy HH:mm" entries and a list of ArchiveDocument objects. Convert
 * looks each id up in the local cache of the index server connection held by the database layer,
 * maps the action number through GetDocActionFromId and parses the access time, and drops entries
 * whose document cannot be loaded. ConvertBack writes each document's Id, the number from
 * GetIdFromDocumentAction and the formatted time in the same layout. A failure on one entry is
 * logged and skipped so that the rest still convert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Obsalin.NETClient.Common.Wrapper;

namespace Obsalin.NETClient.Options.Common.Converter
{
    /// <summary>
    /// Converters for options values into specific option types.
    /// </summary>
    [ValueConversion(typeof(string), typeof(IList<ArchiveDocument>))]
    public class LastAccessedDocumentsOptionConverter : IValueConverter
    {
        #region constructors

        /// <summary>
        /// Rejects a null layer or one without an index server connection, since Convert loads
        /// documents through that connection.
        /// </summary>
        public LastAccessedDocumentsOptionConverter(IDataBase dataBaseLayer)
        {
            if (dataBaseLayer == null)
            {
                throw new ArgumentNullException(nameof(dataBaseLayer));
            }
            if (dataBaseLayer.IXConnection == null)
            {
                throw new InvalidOperationException($"Initialization of an object instance of class LastAccessedDocumentsOptConverter failed. " +
                                                    $"Passed in database layer instance does not contain reference to index server connection.");
            }
            this.DataBaseLayer = dataBaseLayer;
        }

        #endregion

        #region properties

        // database layer
        protected IDataBase DataBaseLayer { get; set; }
        // ix connection
        protected FWConnection IxConnection
        {
            get
            {
                FWConnection result = null;
                // Gives null when DataBaseLayer is null, which Convert treats as no client being
                // available.
                if (this.DataBaseLayer != null)
                    result = this.DataBaseLayer.IXConnection;

                return result;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Convert and parse option value of last accessed documents into usefull datatype List of ArchiveDocument objects.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Created first, so the method returns an empty list, never null, for the wrong input
            // type, a missing connection or an outer failure.
            IList<ArchiveDocument> lastAccessedDocs = new List<ArchiveDocument>();
            try
            {
                // get data for conversion available?
                bool bValueAvailable = (value is string);
                bool bClientAvailable = (this.IxConnection != null);

                if (bValueAvailable == true && bClientAvailable == true)
                {
                    // default value for last 24 hours for accessed docs
                    TimeSpan ltsEndDate = new TimeSpan(1, 0, 0, 0); // 1 day = 24:00 hours
                    // ConvertBack ends each entry with '#', which leaves an empty last segment;
                    // the loop skips empty segments.
                    string[] docsAndActions = (value as string).Split(new char[] { '#' });

                    if (docsAndActions.Length == 0)
                    {
                        // not yet settings available in database, provide empty list
                        return lastAccessedDocs;
                    }

                    foreach (var docAndAction in docsAndActions)
                    {
                        if (string.IsNullOrEmpty(docAndAction) == true)
                        {
                            continue;
                        }

                        try
                        {
                            // Each entry splits on '=' into id, action number and access time; an
                            // entry with fewer than three parts is skipped, and any extra parts
                            // are ignored.
                            string[] autoFollowDocTokens = docAndAction.Split(new char[] { '=' });
                            // check consistency
                            if (autoFollowDocTokens.Length < 3)
                            {
                                continue;
                            }

                            // document id
                            int docId = -1;
                            int.TryParse(autoFollowDocTokens[0], out docId);
                            // Stays null unless the id is found through TryGetDocument in the
                            // local cache; an entry without a document is left out below.
                            FWDocument doc = null;

                            // load document...
                            if (docId != -1)
                            {
                                //.. first by matching id, may not only be the guid but may be also the SORD_ID
                                doc = this.IxConnection.Content.TryGetDocument(docId.ToString(), FWAccessModes.AccessLocalCache);
                            }

                            // last access date
                            DateTime lastAccessDate = DateTime.Today;
                            // The time must match "dd.MM.yyyy HH:mm" exactly in the invariant
                            // culture; otherwise it falls back to today minus ltsEndDate, which is
                            // midnight at the start of the previous day.
                            if (DateTime.TryParseExact(autoFollowDocTokens[2], "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out lastAccessDate) == false)
                            {
                                lastAccessDate = DateTime.Today.Subtract(ltsEndDate);
                            }

                            // check and finally set document entry in last accessed doc collection
                            if (doc != null)
                            {
                                // int.Parse throws on a non-numeric action, and the catch below
                                // logs that and drops only this entry; numbers outside 0 to 4
                                // become Delete.
                                int docActionId = int.Parse(autoFollowDocTokens[1]);
                                DocumentAction docAction = GetDocActionFromId(docActionId);
                                lastAccessedDocs.Add(new ArchiveDocument()
                                {
                                    Core = doc,
                                    LastActionOnDocument = docAction,
                                    LastAccessTime = lastAccessDate
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            this.LogError("While loading a last accessed document with a specific document id an error has occured.", e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.LogError($"Converting settings of option 'last accessed documents' into datatype List<ArchiveDocument> failed.", e);
            }

            return lastAccessedDocs;
        }

        /// <summary>
        /// Convert and create new or changed option value of last accessed documents into an option value string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is returned only for input that is not an IEnumerable<ArchiveDocument>; an
            // empty sequence gives an empty string.
            string valueOptionString = null;

            try
            {
                // check if value input is available at all for converting
                if (value is IEnumerable<ArchiveDocument>)
                {
                    IEnumerable<ArchiveDocument> lastAccDocs = value as IEnumerable<ArchiveDocument>;
                    valueOptionString = string.Empty;
                    if (lastAccDocs != null)
                    {
                        foreach (var lastAccessedDoc in lastAccDocs)
                        {
                            try
                            {
                                // An action not handled by GetIdFromDocumentAction is written as
                                // 0, which reads back as Delete.
                                int docActionId = GetIdFromDocumentAction(lastAccessedDoc.LastActionOnDocument);
                                // Core is cast to FWSord for its Id, and if the cast fails the
                                // entry is logged and skipped; the time uses the same exact format
                                // that Convert parses, and the trailing '#' ends the entry.
                                valueOptionString += ((FWSord)lastAccessedDoc.Core).Id + "=" + docActionId + "=" + lastAccessedDoc.LastAccessTime.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture) + "#";
                            }
                            catch (Exception e)
                            {
                                this.LogError("Failure while converting last accessed documents into option value string.", e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.LogError("Converting back collection of 'last accessed documents' into datatype for option last accessed documents has failed.", e);
            }

            return valueOptionString;
        }

        /// <summary>
        /// Maps the five known actions to the numbers stored in the option; any other action falls
        /// to 0, the same number as Delete.
        /// </summary>
        private int GetIdFromDocumentAction(DocumentAction docAction)
        {
            switch (docAction)
            {
                case DocumentAction.Delete:
                    return 0;
                case DocumentAction.Edit:
                    return 1;
                case DocumentAction.Archive:
                    return 2;
                case DocumentAction.CheckIn:
                    return 3;
                case DocumentAction.Send:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Reverses GetIdFromDocumentAction for 0 to 4; any other number returns Delete, so an
        /// unknown stored number does not stop the entry from loading.
        /// </summary>
        private DocumentAction GetDocActionFromId(int docActionId)
        {
            switch (docActionId)
            {
                case 0:
                    return DocumentAction.Delete;
                case 1:
                    return DocumentAction.Edit;
                case 2:
                    return DocumentAction.Archive;
                case 3:
                    return DocumentAction.CheckIn;
                case 4:
                    return DocumentAction.Send;
                default:
                    return DocumentAction.Delete;
            }
        }

        #endregion
    }
}
