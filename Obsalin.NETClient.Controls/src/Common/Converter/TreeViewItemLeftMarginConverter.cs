using System.Windows.Controls;
using Obsalin.NETClient.Controls.Common.Extensions;
using System;
using System.Windows;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(TreeViewItem), typeof(Thickness))]
    public class TreeViewItemLeftMarginConverter : IValueConverter
    {
        #region Properties ---------------------------

        /// <summary>
        /// Returns or sets the preset length of a margin transition for items on the same hierarchylevel.
        /// </summary>
        public double Length { get; set; }

        #endregion

        /*#############################**METHDODS**##############################*/

        #region Methods ---------------------------
        
        /// <summary>
        /// Converter Methode to create Thickness-Margin corresponding to a TreeViewItemLevel health into
        /// the architechture hierarchy.
        /// </summary>
        /// <param name="value">must be a typeValue of TreeViewItem</param>
        /// <param name="targetType">Type=Thickness - not used there</param>
        /// <param name="parameter">not in use</param>
        /// <param name="culture">not in use</param>
        /// <returns>a Thickness-Margin corresponding to a TreeViewItemLevel health</returns>
        public object Convert(
            object value, 
            Type targetType, 
            object parameter, 
            System.Globalization.CultureInfo culture)
        {
            var fmlTreeViewItem = value as TreeViewItem;

            if (fmlTreeViewItem == null)
            {
                return new Thickness(0.0);
            }

            return new Thickness(this.Length * fmlTreeViewItem.GetDepth(), 0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Convert in 'reverse direction not in use there'
        /// </summary>
        /// <param name="value">not in use there</param>
        /// <param name="targetType">not in use there</param>
        /// <param name="parameter">not in use there</param>
        /// <param name="culture">not in use there</param>
        /// <returns>no implementation given - throws an not implemented exception</returns>
        /// <exception cref="NotImplementedException">in any case</exception>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
