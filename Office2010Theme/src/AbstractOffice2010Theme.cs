/*
 * Builds a WPF theme for one of three color schemes: the constructor gives it a fresh GUID and a
 * name, then merges that scheme's accent dictionary into a new Common dictionary exposed as
 * Styles. The parameterless constructor falls back to Silver.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces;

namespace Office2010Theme
{
    public abstract class AbstractOffice2010Theme : ITheme
    {
        /// <summary>
        /// Built once and shared, so every theme instance of a scheme merges the same
        /// ResourceDictionary object.
        /// </summary>
        protected static readonly Dictionary<OfficeColorScheme, ResourceDictionary> OfficeColorSchemeDictionary = new Dictionary<OfficeColorScheme, ResourceDictionary>
        {
            { OfficeColorScheme.Black, new ResourceDictionary { Source = new Uri("pack://application:,,,/Office2010Theme;component/Styles/Accents/Black.xaml")} },
            { OfficeColorScheme.Blue, new ResourceDictionary { Source = new Uri("pack://application:,,,/Office2010Theme;component/Styles/Accents/Blue.xaml") } },
            { OfficeColorScheme.Silver, new ResourceDictionary{ Source = new Uri("pack://application:,,,/Office2010Theme;component/Styles/Accents/Silver.xaml") } }
        };

        protected AbstractOffice2010Theme() : this(OfficeColorScheme.Silver)
        {
        }

        protected AbstractOffice2010Theme(OfficeColorScheme colorScheme)
        {
            GUID = Guid.NewGuid().ToString();
            // For Blue the name reads "Office 2010 Theme for Blue".
            Name = "Office 2010 Theme for " + colorScheme;
            OfficeColorTheme = colorScheme;
            Styles = new Common();
            // A scheme outside the three keys throws KeyNotFoundException.
            Styles.MergedDictionaries.Add(OfficeColorSchemeDictionary[colorScheme]);
        }

        public string GUID { get; private set; }

        public string Name { get; private set; }

        public OfficeColorScheme OfficeColorTheme { get; private set; }

        public ResourceDictionary Styles { get; private set; }
    }
}
