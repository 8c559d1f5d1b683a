/*
 * Describes one Office 2016 style WPF theme. The constructor turns an accent and a base design
 * into a pack URI for a XAML file and merges that file into a new Common dictionary. It also
 * records a display name, the color scheme and a new GUID. Subclasses only choose the three
 * values, and the scheme is stored as given without being checked against the other two.
 */
using System;
using System.Windows;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces;

namespace Office2016Theme
{
    public abstract class AbstractOffice2016Theme : ITheme
    {
        public enum OfficeBaseDesign
        {
            White,
            Colorful,
            DarkGray
        }

        public enum OfficeColorAccent
        {
            Obsalin,
            Word,
            Excel,
            PowerPoint,
            Outlook
        }

        /// <summary>
        /// Defaults to the White design with the Obsalin accent.
        /// </summary>
        protected AbstractOffice2016Theme() : this(OfficeColorScheme.White_Obsalin, OfficeBaseDesign.White, OfficeColorAccent.Obsalin) { }
        protected AbstractOffice2016Theme(OfficeColorScheme colorScheme, OfficeBaseDesign baseTheme, OfficeColorAccent appStyle)
        {
            // A new GUID is created per instance, so two objects of the same theme get different
            // values.
            GUID = Guid.NewGuid().ToString();
            Name = "Office 2016 Theme for " + appStyle + " in " + baseTheme;
            OfficeColorTheme = colorScheme;

            Styles = new Common();
            // Enum names fill the path, e.g. Excel and DarkGray give
            // Styles/Themes/Excel/DarkGray.xaml in the Office2016Theme assembly.
            Uri themeUri = new Uri(string.Format("pack://application:,,,/Office2016Theme;component/Styles/Themes/{0}/{1}.xaml", appStyle, baseTheme));
            Styles.MergedDictionaries.Add(new ResourceDictionary() { Source = themeUri });
        }

        /// <summary>
        /// GUID
        /// </summary>
        public string GUID { get; private set; }

        /// <summary>
        /// Theme Name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Office Color Theme
        /// </summary>
        public OfficeColorScheme OfficeColorTheme { get; private set; }

        /// <summary>
        /// Style
        /// </summary>
        public ResourceDictionary Styles { get; private set; }
    }
}
