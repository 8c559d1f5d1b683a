/*
 * Converts the file type to document mask mapping option between a '#'-separated list of
 * "fileType,maskId" entries and a list of FileDocMaskMappingItem objects. Both directions resolve
 * mask ids through the document mask cache of the index server connection held by the database
 * layer that the constructor receives, so only masks found in that cache survive a conversion.
 * Convert builds items from entries whose id is found there, and ConvertBack writes only items
 * whose mask is still cached. On either side a failing entry is logged and skipped instead of
 * stopping the rest.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using EloixClient.IndexServer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Obsalin.NETClient.Options.Common.Converter
{
    /// <summary>
    /// Converts and parses option value into file type docmask mapping option datatype.
    /// </summary>
    [ValueConversion(typeof(string), typeof(IList<FileDocMaskMappingItem>))]
    public class FileDocMaskMappingOptionConverter : IValueConverter
    {
        #region constructors and destructor

        /// <summary>
        /// Constructor initializes an object instance.
        /// </summary>
        /// <param name="dataBaseLayer"></param>
        public FileDocMaskMappingOptionConverter(IDataBase dataBaseLayer)
        {
            // The layer and its IXConnection are both checked up front because every conversion
            // reads the mask cache through that connection.
            if (dataBaseLayer == null)
            {
                throw new ArgumentNullException(nameof(dataBaseLayer));
            }
            if (dataBaseLayer.IXConnection == null)
            {
                throw new InvalidOperationException($"Initialization of an object instance of class {nameof(FileDocMaskMappingOptionConverter)} failed. " +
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
                // Gives null when DataBaseLayer is null; Convert treats that as no client being
                // available.
                if (this.DataBaseLayer != null)
                    result = this.DataBaseLayer.IXConnection;

                return result;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Read and convert option value of mapping to file type specific document masks into datatype List of FileDocMaskMappingItem objects.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // get data for conversion available?
            bool bValueAvailable = (value is string);
            // Without a connection no ids can be resolved, so the empty list is returned
            // unchanged.
            bool bClientAvailable = (this.IxConnection != null);
            // Created up front, so Convert never returns null: the wrong input type, a missing
            // connection, an empty string or an exception all give an empty or partial list.
            IList<FileDocMaskMappingItem> fileTypeDocMaskMappings = new List<FileDocMaskMappingItem>();

            if (bValueAvailable == true && bClientAvailable == true)
            {
                try
                {
                    var optionValue = value as string;
                    if (string.IsNullOrEmpty(optionValue) == false)
                    {
                        // For example "pdf,12#docx,7#" splits into "pdf,12", "docx,7" and an empty
                        // last segment; the empty segment has fewer than two comma parts and is
                        // skipped below.
                        string[] mappings = optionValue.Split(new char[] { '#' });
                        foreach (var mapping in mappings)
                        {
                            // split into file type and docmask
                            string[] index = mapping.Split(new char[] { ',' });
                            // Parts after the second are ignored, so "pdf,12,x" still maps pdf to
                            // mask 12.
                            if ((index != null) && (index.Length >= 2))
                            {
                                // mapping consists of file type
                                string fileType = index[0];
                                // and document mask
                                DocMask docMask = null;
                                // -1 marks that there is no usable id; an unparsable id is reset
                                // to it so that no lookup happens.
                                int docMaskId = -1;
                                // This inner try keeps a failing cache lookup from aborting the
                                // remaining entries.
                                try
                                {
                                    if (int.TryParse(index[1], out docMaskId) == false)
                                        docMaskId = -1;

                                    // load docmask in question from cache
                                    if (docMaskId != -1)
                                    {
                                        FWDocMask docMaskFw = null;
                                        // Only the cached DocumentMasks dictionary is consulted;
                                        // an id missing from it leaves docMask null and the entry
                                        // is dropped.
                                        this.IxConnection.MasterData.DocMasks.DocumentMasks.TryGetValue(docMaskId, out docMaskFw);
                                        if (docMaskFw != null)
                                        {
                                            docMask = docMaskFw.Core;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    this.LogError($"Loading docmask from cache has failed.", e);
                                }

                                // create file type docmask mapping
                                bool bFileTypeDocMaskAvailable = ((fileType != null) && (fileType.Length > 0) && (docMask != null));
                                // An item is added only with a non-empty file type and a resolved
                                // mask; entries are kept in their stored order, and repeated file
                                // types are all kept.
                                if (bFileTypeDocMaskAvailable == true)
                                {
                                    FileDocMaskMappingItem fileTypeDocMaskMapping = new FileDocMaskMappingItem(fileType, docMask);
                                    fileTypeDocMaskMappings.Add(fileTypeDocMaskMapping);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    this.LogError($"Converting value of option filetype docmask mappings into datatype List<.. failed.", e);
                }
            }

            return fileTypeDocMaskMappings;
        }

        /// <summary>
        /// Convert and create new or changed mapping option value of file type specific document masks into an option value string.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is returned only when value is not an IList<FileDocMaskMappingItem> or the
            // outer block fails; an empty list gives an empty string.
            string optionValue = null;

            try
            {
                // check if value input is available at all for converting
                if (value is IList<FileDocMaskMappingItem>)
                {
                    var fileTypeDocMaskMappings = value as IList<FileDocMaskMappingItem>;
                    optionValue = string.Empty;
                    if (fileTypeDocMaskMappings.Count > 0)
                    {
                        foreach (var fileTypeDocMaskMapping in fileTypeDocMaskMappings)
                        {
                            try
                            {
                                // check and finally create key/value pair of mapping
                                bool bFileTypeDocMaskMappingAvailable = ((string.IsNullOrEmpty(fileTypeDocMaskMapping.FileType) == false)
                                    && (fileTypeDocMaskMapping.DocMask != null));
                                // Items with an empty file type or no mask are left out of the
                                // string.
                                if (bFileTypeDocMaskMappingAvailable == true)
                                {
                                    // check if related docmask to mapping does exist in cache
                                    FWDocMask docMaskFw = null;
                                    // The mask id is checked against the cache again, so a mask
                                    // that is no longer cached is not written back.
                                    this.IxConnection.MasterData.DocMasks.DocumentMasks.TryGetValue(fileTypeDocMaskMapping.DocMask.id, out docMaskFw);
                                    if (docMaskFw != null)
                                    {
                                        // Every entry ends with '#', so two items give
                                        // "pdf,12#docx,7#"; Convert skips the empty segment after
                                        // the last '#'.
                                        optionValue += fileTypeDocMaskMapping.FileType + "," + fileTypeDocMaskMapping.DocMask.id + "#";
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // A failure on one item is logged and the loop goes on with the
                                // next one.
                                this.LogError("An unexpected failure has occured.", e);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.LogError($"Converting back settings of option 'filetype docmask mappings' into option value string failed.", e);
            }

            return optionValue;
        }

        #endregion
    }
}
