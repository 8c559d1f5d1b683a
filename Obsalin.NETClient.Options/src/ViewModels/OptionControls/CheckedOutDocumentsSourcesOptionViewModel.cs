using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// The option viewmodel for the sources of checked out documents
    /// </summary>
    public class CheckedOutDocumentsSourcesOptionViewModel : OptionViewModel
    {
        /// <summary>
        /// Stores the management viewmodel
        /// </summary>
        private CheckedOutDocumentsSourcesManagementViewModel _managementViewModel;
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckedOutDocumentsSourcesOptionViewModel"/> class.
        /// </summary>
        public CheckedOutDocumentsSourcesOptionViewModel()
        {
        }
        /// <summary>
        /// Gets the management viewmodel itself
        /// </summary>
        public CheckedOutDocumentsSourcesManagementViewModel ManagementViewModel
        {
            get { return _managementViewModel; }
            protected set
            {
                if (_managementViewModel != value)
                {
                    _managementViewModel = value;
                    OnPropertyChanged(nameof(ManagementViewModel));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating that the assoziated option is only editable for the current user.
        /// </summary>
        public override bool OnlyEditableForCurrentUser { get { return true; } }

        /// <summary>
        /// Gets the current values of the <see cref="OptionViewModel" />.
        /// </summary>
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            return null;
        }

        /// <summary>
        /// Does the actual deletion of the current instance of <see cref="OptionViewModel" /> from the <see cref="IOptionValuesDataBase" />.
        /// </summary>
        /// <param name="dataBase">The option values.</param>
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
        }

        /// <summary>
        /// Initializes the current viewmodel.
        /// </summary>
        protected override void InitializeCore()
        {
            var checkedOutSourcesManager = BusinessLayer.CheckedOutDocumentsManager.CheckedOutDocumentsSourcesManager;
            ManagementViewModel = new CheckedOutDocumentsSourcesManagementViewModel();
            ManagementViewModel.Initialize(BusinessLayer, checkedOutSourcesManager);

            var metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.CheckedOutDocumentsSources);
            if (metaData == null)
                throw new System.InvalidOperationException("No meta data found for the option " + System.Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.CheckedOutDocumentsSources));

            GroupTitle = metaData.OptionTitle;
        }
        /// <summary>
        /// Does the actual loading of the value of the respective option.
        /// </summary>
        /// <param name="provider">The <see cref="IBasicOptionsValueProvider" /> which should be used for loading the option value;
        /// in this case the value will be loaded for the current user.</param>
        /// <param name="userId">The user id for which the option value should be loaded (Attention: If none could be found, the value of the d.c. option will be taken).</param>
        /// <returns>The <see cref="ExtendedOptionValue" /> of the loaded option.</returns>
        protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            return new ExtendedOptionValue(null, "Custom", null, null, null);// Loading and saving this value is realized in a completely different way as usual and has to be seen custom !
        }

        /// <summary>
        /// Does the actual storing of the option value using the specified <see cref="IOptionsValueProvider" />.
        /// </summary>
        /// <param name="provider">The option provider used for getting the option values.</param>
        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
        }

        /// <summary>
        /// Checks if the specified text is contained in the option properties of the option.
        /// </summary>
        /// <param name="dataBase">The <see cref="T:Obsalin.NETClient.Common.Interfaces.Options.IOptionsMetaDataBase" /> containing the <see cref="IOptionsMetaDataBase" />.</param>
        /// <param name="text">The search text.</param>
        /// <returns></returns>
        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            var metaData = dataBase.GetMetaDataOfOption(ObsalinOptions.CheckedOutDocumentsSources);
            return metaData.Search(text);
        }
    }
}
