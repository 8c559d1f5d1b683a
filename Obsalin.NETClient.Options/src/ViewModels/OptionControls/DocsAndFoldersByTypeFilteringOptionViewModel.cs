/*
 * Holds the setting that filters documents and folders by type for one Office application, given
 * to the constructor. InitializeCore builds a localized caption naming that application and sets
 * the group title from the option metadata. LoadValueCore and SaveValueCore read and write a
 * single DocsAndFoldersByTypeFilteringMode value for the user. SearchTextCore checks the caption
 * InitializeCore produced before it falls back to the metadata.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class DocsAndFoldersByTypeFilteringOptionViewModel : OptionViewModel
    {
        #region Constructors

        /// <summary>
        /// OfficeApplication.No is rejected. Any other value is accepted, but values not handled in
        /// InitializeCore's switch leave the application name in the caption empty.
        /// </summary>
        public DocsAndFoldersByTypeFilteringOptionViewModel(OfficeApplication application)
            : base()
        {
            // asserts
            if (application == OfficeApplication.No)
            {
                throw new ArgumentException("application must be set.", "application");
            }

            // fields
            _application = application;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the selected <see cref="DocsAndFoldersByTypeFilteringMode"/>.
        /// </summary>
        public DocsAndFoldersByTypeFilteringMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                if (_mode == value)
                {
                    return;
                }

                _mode = value;
                NotifyValueChanged();
                OnPropertyChanged("Mode");
            }
        }

        /// <summary>
        /// Gets the text for <see cref="DocsAndFoldersByTypeFilteringMode.OnlyAllowCurrentApplication"/>.
        /// </summary>
        public string TextOnlyAllowCurrentApplication
        {
            get
            {
                return _textOnlyAllowCurrentApplication;
            }
            set
            {
                if (_textOnlyAllowCurrentApplication == value)
                {
                    return;
                }

                _textOnlyAllowCurrentApplication = value;
                OnPropertyChanged("TextOnlyAllowCurrentApplication");
            }
        }

        #endregion

        #region Protected Methods

        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            yield return new OptionValuePair(ObsalinOptions.DocsAndFoldersByTypeFiltering, Mode);
        }

        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(ObsalinOptions.DocsAndFoldersByTypeFiltering, UserId);
        }

        protected override void InitializeCore()
        {
            // ++ init text for DocsAndFoldersByTypeFilteringMode.OnlyAllowCurrentApplication enum
            
            // part 1/2
            var applicationName = "";
            // Only these four applications get a name; any other value keeps the empty string.
            switch (_application)
            {
                case OfficeApplication.Excel:
                    applicationName = Messages.Excel;
                    break;
                case OfficeApplication.Outlook:
                    applicationName = Messages.Outlook;
                    break;
                case OfficeApplication.PowerPoint:
                    applicationName = Messages.PowerPoint;
                    break;
                case OfficeApplication.Word:
                    applicationName = Messages.Word;
                    break;
            }

            // part 2/2
            TextOnlyAllowCurrentApplication = string.Format(Messages.Options_FilterFiletypesCaptionOnlyMyDocuments, applicationName);

            // ++ init GroupTitle
            
            // find predefined option in data base
            var metadata = BusinessLayer.OptionsServices.OptionsMetaDataBase
                .GetMetaDataOfOption(ObsalinOptions.DocsAndFoldersByTypeFiltering);
            // Without metadata there is no group title, so initialization fails.
            if (metadata == null)
            {
                throw new InvalidOperationException("No meta data found for the option " +
                                                    Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.DocsAndFoldersByTypeFiltering));
            }
            GroupTitle = metadata.OptionTitle;
        }

        /// <summary>
        /// The stored value is unboxed straight into the mode, so a value of another type throws.
        /// The Mode setter marks the option changed only when the value differs.
        /// </summary>
        protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            // get extended option value
            var optionValue = provider.GetExtendedOptValue(ObsalinOptions.DocsAndFoldersByTypeFiltering, false, userId);
            
            // apply value
            Mode = (DocsAndFoldersByTypeFilteringMode)optionValue.Value;
            
            // return
            return optionValue;
        }

        /// <summary>
        /// Stores the mode as is, in the form LoadValueCore unboxes.
        /// </summary>
        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            provider.SetValue(ObsalinOptions.DocsAndFoldersByTypeFiltering, Mode, UserId);
        }

        /// <summary>
        /// Checks the generated caption first, case-insensitively, so searching for the application
        /// name finds this option. It falls back to the option's metadata otherwise.
        /// </summary>
        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            // search for text contained in "...only documents of this application..."
            if (TextOnlyAllowCurrentApplication.Contains(text, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // otherwise fall back to some default search routine
            return dataBase.GetMetaDataOfOption(ObsalinOptions.DocsAndFoldersByTypeFiltering).Search(text);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Fixed at construction; used only to pick the application name for the caption.
        /// </summary>
        private readonly OfficeApplication _application;
        DocsAndFoldersByTypeFilteringMode _mode;
        private string _textOnlyAllowCurrentApplication;

        #endregion
    }
}
