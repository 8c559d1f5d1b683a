using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;


namespace Obsalin.NETClient.Controls.Common.Converter
{
    /// <summary>
    /// Converts ArchiveEntryViewModel type object to
    /// a BitmapSource, which displays an icon for the resp.
    /// type.
    /// </summary>
    [ValueConversion(typeof(ArchiveEntryViewModel), typeof(BitmapSource))]
    public class ArchiveEntryViewModelToImageConverter : IValueConverter
    {
        #region Fields

        private IBusinessLayer _businessLayer;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets businessLayer
        /// </summary>
        public IBusinessLayer BusinessLayer
        {
            get { return _businessLayer; }

            set { _businessLayer = value; }
        }

        #endregion Properties

        #region Methods

        #region IValueConverter Members

        /// <summary>
        /// Converts ArchiveEntryViewModel object into an image
        /// representing its type
        /// </summary>
        /// <param name="value">value to convert</param>
        /// <param name="targetType">type of the target</param>
        /// <param name="parameter">additional parameter</param>
        /// <param name="culture">culture information</param>
        /// <returns>BitmapSource containing the corresponding image</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool valueValid = value != null && value is ArchiveEntryViewModel;
            bool dataBaseExists = BusinessLayer != null && BusinessLayer.DataBase != null;

            BitmapSource resultImage = null;

            try
            {
                if (valueValid && dataBaseExists)
                {
                    // Get correct information about document
                    var archiveTreeItemViewModel = value as ArchiveEntryViewModel;
                    var sordTypeImageList = BusinessLayer.DataBase.IXConnection.MasterData.ImageList;

                    // Documents additionally show their lock and encryption state
                    if (archiveTreeItemViewModel.IsDocument)
                    {
                        var encryptionSet = archiveTreeItemViewModel.Core.Core.details.encryptionSet;
                        var registered = encryptionSet > 0;
                        resultImage = sordTypeImageList.GetWpfImageForSordType(
                            archiveTreeItemViewModel.Core.Type,
                            archiveTreeItemViewModel.IsReference,
                            false,
                            archiveTreeItemViewModel.IsLocked,
                            registered);
                    }
                    else
                    {
                        resultImage = sordTypeImageList.GetWpfImageForSordType(
                            archiveTreeItemViewModel.Core.Type,
                            archiveTreeItemViewModel.IsReference,
                            false,
                            false,
                            false);
                    }
                }
            }
            catch (Exception)
            {
                resultImage = null;
            }

            return resultImage;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion
    }
}
