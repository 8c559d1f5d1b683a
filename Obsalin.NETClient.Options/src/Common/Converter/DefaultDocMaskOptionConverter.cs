/*
 * Maps a document mask option, stored as the mask id in text, to the FWDocMask held in the index
 * server connection's master data, and maps a mask back to its id text. The constructor requires a
 * database layer that has an index server connection. Convert looks the mask up through that
 * connection on every call. An unknown id, non-numeric text or a missing connection gives null.
 */
namespace Obsalin.NETClient.Options.Common.Converter
{
    #region Usings

    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Obsalin.NETClient.Common.Extensions;
    using Obsalin.NETClient.Common.Interfaces.DataBase;
    using Obsalin.NETClient.Common.IndexServerFW;
    using Obsalin.NETClient.Common.IndexServerFW.MasterData;

    using EloixClient.IndexServer;

    #endregion

    /// <summary>
    /// Converts various indexed document related options into <see cref="FWDocMask"/> instances and vice versa.
    /// </summary>
    [ValueConversion(typeof(string), typeof(FWDocMask))]
    public class DefaultDocMaskOptionConverter : IValueConverter
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of <see cref="DefaultDocMaskOptionConverter"/>.
        /// </summary>
        public DefaultDocMaskOptionConverter(IDataBase dataBaseLayer)
        {
            // Construction fails at once, so a converter cannot exist without a database layer or
            // with one that lacks an index server connection.
            if (dataBaseLayer == null)
            {
                throw new ArgumentNullException("dataBaseLayer");
            }

            if (dataBaseLayer.IXConnection == null)
            {
                throw new InvalidOperationException("Initialization of an object instance of class DefaultDocMaskOptionConverter failed. Passed in database layer instance does not contain reference to index server connection.");
            }

            this.DataBaseLayer = dataBaseLayer;
        }

        #endregion

        #region Public methods and operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isValueValid = value is string;
            // The connection is read again from the database layer on every call, so Convert gives
            // null if it has become null since construction.
            bool isIxDataValid = this.IxConnection != null;
            FWDocMask convertedValue = null;

            if (isValueValid && isIxDataValid)
            {
                try
                {
                    string valueToConvert = value as string;
                    // Non-numeric text makes int.Parse throw; the catch logs it and the result
                    // stays null.
                    int valueToConvertNativeType = int.Parse(valueToConvert);
                    // TryGetValue sets the out value to null when no mask has this id, so an
                    // unknown id such as "999" returns null without an error.
                    this.IxConnection.MasterData.DocMasks.TryGetValue(valueToConvertNativeType, out convertedValue);
                }
                catch (Exception exc)
                {
                    this.LogError("Converting value of 'default docmask' option into FWDocMask datatype failed.", exc);
                }
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convertedValue = null;

            try
            {
                DocMask docMask = null;
                bool valueIsFWDocMask = value is FWDocMask;
                bool valueIsDocMask = value is DocMask;

                // Either the FWDocMask wrapper, whose Core holds the DocMask, or a plain DocMask
                // is accepted, so either type can be written back.
                if (valueIsFWDocMask)
                {
                    docMask = (value as FWDocMask).Core;
                }
                else if (valueIsDocMask)
                {
                    docMask = value as DocMask;
                }

                if (docMask != null)
                {
                    // For example, a mask with id 12 becomes "12", which Convert resolves to the
                    // same master-data entry.
                    convertedValue = docMask.id.ToString();
                }
            }
            catch (Exception exc)
            {
                this.LogError("Converting value of option default doc/folder/search into option value string failed.", exc);
            }

            return convertedValue;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets <see cref="IDataBase"/> interface reference.
        /// </summary>
        protected IDataBase DataBaseLayer { get; set; }

        /// <summary>
        /// Gets ix connection from given database layer instance.
        /// </summary>
        protected FWConnection IxConnection
        {
            // Returns null instead of throwing when no database layer is set.
            get
            {
                FWConnection ixConnection = null;

                if (this.DataBaseLayer != null)
                {
                    ixConnection = this.DataBaseLayer.IXConnection;
                }

                return ixConnection;
            }
        }

        #endregion
    }
}
