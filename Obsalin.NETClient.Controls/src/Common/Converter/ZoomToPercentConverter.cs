/*
 * Maps a zoom percentage to a slider position and back, using two linear halves. Zoom from 0 up to
 * MiddleValueZoom fills the lower half of the slider, and zoom above MiddleValueZoom up to
 * MaxValueZoom fills the upper half. The two directions are inverses of each other.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Obsalin.NETClient.Controls.Common.Converter
{
    [ValueConversion(typeof(Double), typeof(Double))]
    public class ZoomToPercentConverter: IValueConverter
    {
        /// <summary>
        /// With these defaults, the slider runs from 0 to 10 and its midpoint 5 stands for 100 %
        /// zoom.
        /// </summary>
        public ZoomToPercentConverter()
            : base()
        {
            MinValueZoom = 10;
            MaxValueZoom = 1000;
            MiddleValueZoom = 100;
            MaxValueForSlider = 10;
        }

        public Double MinValueZoom { get; set; }

        public Double MaxValueZoom { get; set; }

        public Double MiddleValueZoom { get; set; }

        public Double MaxValueForSlider { get; set; }

        /// <summary>
        /// The value, and the parameter if one is given, must be boxed doubles; otherwise the cast
        /// throws, and the exception is not caught. For example, zoom 50 gives 50/100*5 = 2.5, and
        /// zoom 550 gives (450/900)*5+5 = 7.5.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Double zoom = 0;

            Double referenceValue = 10;

            Double sliderValue = 0;


            if (value != null)
            {
                zoom = (Double)value;
            }
            if (parameter != null)
            {
                referenceValue = (Double)parameter;
            }

            if (zoom <= MiddleValueZoom)
            {
                //10 bis 100

                sliderValue = ((zoom / MiddleValueZoom) * (MaxValueForSlider / 2));
            }
            else
            {
                sliderValue = ((zoom - MiddleValueZoom) / (MaxValueZoom - MiddleValueZoom)) * (MaxValueForSlider / 2) + (MaxValueForSlider / 2);
            }

            return sliderValue;
        }

        /// <summary>
        /// The inverse of Convert: slider 2.5 gives (2.5/5)*100 = 50, and slider 7.5 gives
        /// (2.5/5)*900+100 = 550.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Double slider = 0;

            Double referenceValue = 10;

            Double zoomValue = 0;


            if (value != null)
            {
                slider = (Double)value;
            }
            if (parameter != null)
            {
                referenceValue = (Double)parameter;
            }

            if (slider <= MaxValueForSlider / 2)
            {
                zoomValue = ((slider / (MaxValueForSlider / 2)) * MiddleValueZoom);
            }
            else
            {

                zoomValue = ((slider - (MaxValueForSlider / 2)) / (MaxValueForSlider / 2)) * (MaxValueZoom - MiddleValueZoom) + MiddleValueZoom;
            }

            return zoomValue;
        }
    }
}
