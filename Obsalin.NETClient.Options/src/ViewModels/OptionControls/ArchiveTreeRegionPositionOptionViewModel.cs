using System.Collections.Generic;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// The option viewmodel for the position of the archive tree region
    /// </summary>
    public class ArchiveTreeRegionPositionOptionViewModel : OptionViewModel
    {
        /// <summary>
        /// Stores if the region should be shown on left side or not
        /// </summary>
        private bool _showRegionOnTheLeftSide;

        /// <summary>
        /// Stores if the region should be shown on right side or not
        /// </summary>
        private bool _showRegionOnTheRightSide;
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveTreeRegionPositionOptionViewModel"/> class.
        /// </summary>
        public ArchiveTreeRegionPositionOptionViewModel()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the archive tree region should be shown on the right side or not
        /// </summary>
        public bool ShowRegionOnTheRightSide
        {
            get { return _showRegionOnTheRightSide; }
            set
            {
                if (_showRegionOnTheRightSide == value)
                    return;
                _showRegionOnTheRightSide = value;
                NotifyValueChanged();
                OnPropertyChanged(nameof(ShowRegionOnTheRightSide));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the archive tree region should be shown on the left side or not
        /// </summary>
        public bool ShowRegionOnTheLeftSide
        {
            get { return _showRegionOnTheLeftSide; }
            set
            {
                if (_showRegionOnTheLeftSide == value)
                    return;
                _showRegionOnTheLeftSide = value;
                NotifyValueChanged();
                OnPropertyChanged(nameof(ShowRegionOnTheLeftSide));
            }
        }

        /// <summary>
        /// Checks if the specified text is contained in the option properties of the option.
        /// </summary>
        /// <param name="dataBase">The <see cref="IOptionsMetaDataBase"/> containing the <see cref="IOptionsMetaDataBase"/>.</param>
        /// <param name="text">The search text.</param>
        /// <returns></returns>
        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            var metaData = dataBase.GetMetaDataOfOption(ObsalinOptions.ArchiveTreeRegionPosition);
            return metaData.Search(text);
        }

        /// <summary>
        /// Gets the current values of the <see cref="OptionViewModel" />.
        /// </summary>
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            if (ShowRegionOnTheLeftSide && !ShowRegionOnTheRightSide)
                yield return new OptionValuePair(ObsalinOptions.ArchiveTreeRegionPosition, Dock.Left);
            else
                yield return new OptionValuePair(ObsalinOptions.ArchiveTreeRegionPosition, Dock.Right);
        }

        /// <summary>
        /// Does the actual deletion of the current instance of <see cref="OptionViewModel" /> from the <see cref="IOptionValuesDataBase" />.
        /// </summary>
        /// <param name="dataBase">The option values.</param>
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            if (dataBase == null)
                throw new System.ArgumentNullException(nameof(dataBase));

            dataBase.DeleteOptionValue(ObsalinOptions.ArchiveTreeRegionPosition, UserId);
        }

        /// <summary>
        /// Initializes the current viewmodel.
        /// </summary>
        protected override void InitializeCore()
        {
            var metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.ArchiveTreeRegionPosition);
            if (metaData == null)
                throw new System.InvalidOperationException("No meta data found for the option " + System.Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.ArchiveTreeRegionPosition));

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
            if (provider == null)
                throw new System.ArgumentNullException(nameof(provider));

            var extOptValue = provider.GetExtendedOptValue(ObsalinOptions.ArchiveTreeRegionPosition, false, userId);
            var region = (Dock)extOptValue.Value;
            switch (region)
            {
                case Dock.Left:
                    ShowRegionOnTheRightSide = false;
                    ShowRegionOnTheLeftSide = true;
                    break;

                case Dock.Right:
                    ShowRegionOnTheRightSide = true;
                    ShowRegionOnTheLeftSide = false;
                    break;
            }

            return extOptValue;
        }

        /// <summary>
        /// Does the actual storing of the option value using the specified <see cref="IOptionsValueProvider" />.
        /// </summary>
        /// <param name="provider">The option provider used for getting the option values.</param>
        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            if (provider == null)
                throw new System.ArgumentNullException(nameof(provider));

            if (ShowRegionOnTheLeftSide && !ShowRegionOnTheRightSide)
                provider.SetValue(ObsalinOptions.ArchiveTreeRegionPosition, Dock.Left, UserId);
            else
                provider.SetValue(ObsalinOptions.ArchiveTreeRegionPosition, Dock.Right, UserId);
        }
    }
}
