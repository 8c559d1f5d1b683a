/*
 * Builds ITheme objects by merging one base-scheme dictionary and one accent dictionary into a new
 * Common resource dictionary. Both lookup tables are static, so every theme instance with the same
 * base design or accent merges the same ResourceDictionary object. Subclasses choose a combination
 * by calling the three-argument constructor. The color scheme is stored as given and is not
 * checked against the base design or accent.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces;
using System.Windows;

namespace Office2013Theme
{
    public abstract class AbstractOffice2013Theme : ITheme
    {

        #region Protected Fields

        /// <summary>
        /// Has a key for every OfficeBaseDesign value, so the constructor's indexer finds each
        /// defined value; an integer cast outside the enum throws KeyNotFoundException. Each
        /// dictionary loads its XAML from the assembly's pack URI when this static field is
        /// initialized.
        /// </summary>
        protected static readonly Dictionary<OfficeBaseDesign, ResourceDictionary> OfficeBaseSchemeDictionary =
            new Dictionary<OfficeBaseDesign, ResourceDictionary>
            {
                {
                    OfficeBaseDesign.White, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/BaseSchemeWhite.xaml")
                    }
                },
                {
                    OfficeBaseDesign.LightGray, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/BaseSchemeLightGray.xaml")
                    }
                },
                {
                    OfficeBaseDesign.DarkGray, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/BaseSchemeDarkGray.xaml")
                    }
                },
            };

        /// <summary>
        /// One entry per OfficeColorAccent value. It is loaded the same way as the base schemes and
        /// shared by all instances.
        /// </summary>
        protected static readonly Dictionary<OfficeColorAccent, ResourceDictionary> OfficeAccentDictionary =
            new Dictionary<OfficeColorAccent, ResourceDictionary>
            {
                {
                    OfficeColorAccent.Obsalin, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/AccentOBSALIN.xaml")
                    }
                },
                {
                    OfficeColorAccent.Word, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/AccentWord.xaml")
                    }
                },
                {
                    OfficeColorAccent.Excel, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/AccentExcel.xaml")
                    }
                },
                {
                    OfficeColorAccent.PowerPoint, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/AccentPowerPoint.xaml")
                    }
                },
                {
                    OfficeColorAccent.Outlook, new ResourceDictionary {
                        Source =
                            new Uri("pack://application:,,,/Office2013Theme;component/Styles/Accents/AccentOutlook.xaml")
                    }
                },
            };

        #endregion Protected Fields

        #region Protected Constructors

        /// <summary>
        /// Defaults to the white base with the Obsalin accent, the same combination that
        /// Office2013WhiteObsalinTheme passes.
        /// </summary>
        protected AbstractOffice2013Theme()
            : this(OfficeColorScheme.White, OfficeBaseDesign.White, OfficeColorAccent.Obsalin)
        { }

        protected AbstractOffice2013Theme(OfficeColorScheme colorScheme, OfficeBaseDesign baseTheme, OfficeColorAccent appStyle)
        {
            // Each instance gets a new GUID, so two objects of the same theme class never share
            // this value.
            this.GUID = Guid.NewGuid().ToString();
            // Enum values format by name; for example, Excel on DarkGray gives "Office 2013 Theme
            // for Excel in DarkGray".
            this.Name = "Office 2013 Theme for " + appStyle + " in " + baseTheme;
            this.OfficeColorTheme = colorScheme;

            this.Styles = new Common();
            // The base scheme is added before the accent. WPF searches merged dictionaries from
            // last to first, so an accent key overrides a base key with the same name.
            this.Styles.MergedDictionaries.Add(OfficeBaseSchemeDictionary[baseTheme]);
            this.Styles.MergedDictionaries.Add(OfficeAccentDictionary[appStyle]);
        }

        #endregion Protected Constructors

        #region Public Properties

        public string GUID { get; private set; }

        public string Name { get; private set; }

        public Obsalin.NETClient.Common.Helpers.OfficeColorScheme OfficeColorTheme { get; private set; }

        public ResourceDictionary Styles { get; private set; }

        #endregion Public Properties

        public enum OfficeBaseDesign { White, LightGray, DarkGray };

        public enum OfficeColorAccent { Obsalin, Word, Excel, PowerPoint, Outlook };
    }
}
