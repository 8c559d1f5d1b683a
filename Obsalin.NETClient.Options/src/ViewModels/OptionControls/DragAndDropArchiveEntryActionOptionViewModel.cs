using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// The option viewmodel for drag and drop action behaviour
    /// </summary>
    public class DragAndDropArchiveEntryActionOptionViewModel : OptionViewModel
    {
        /// <summary>
        /// Stores the drag and drop action
        /// </summary>
        private DragAndDropArchiveEntryAction _dragAndDropArchiveEntryAction;
        /// <summary>
        /// Initializes a new instance of the <see cref="DragAndDropArchiveEntryActionOptionViewModel"/> class.
        /// </summary>
        public DragAndDropArchiveEntryActionOptionViewModel()
        {
        }

        /// <summary>
        /// Gets or sets the drag and drop action
        /// </summary>
        public DragAndDropArchiveEntryAction DragAndDropArchiveEntryAction
        {
            get { return _dragAndDropArchiveEntryAction; }
            set
            {
                if (_dragAndDropArchiveEntryAction != value)
                {
                    _dragAndDropArchiveEntryAction = value;
                    NotifyValueChanged();
                    OnPropertyChanged(nameof(DragAndDropArchiveEntryAction));
                }
            }
        }

        /// <summary>
        /// Gets the current values of the <see cref="OptionViewModel" />.
        /// </summary>
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            yield return new OptionValuePair(ObsalinOptions.DragAndDropArchiveEntryAction, DragAndDropArchiveEntryAction);
        }

        /// <summary>
        /// Does the actual deletion of the current instance of <see cref="OptionViewModel" /> from the <see cref="IOptionValuesDataBase" />.
        /// </summary>
        /// <param name="dataBase">The option values.</param>
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(ObsalinOptions.DragAndDropArchiveEntryAction, UserId);
        }

        /// <summary>
        /// Initializes the current viewmodel.
        /// </summary>
        protected override void InitializeCore()
        {
            var metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.DragAndDropArchiveEntryAction);
            if (metaData == null)
                throw new System.InvalidOperationException("No meta data found for the option " + System.Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.DragAndDropArchiveEntryAction));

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
            var extValue = provider.GetExtendedOptValue(ObsalinOptions.DragAndDropArchiveEntryAction, false, userId);
            DragAndDropArchiveEntryAction = (DragAndDropArchiveEntryAction)extValue.Value;

            return extValue;
        }

        /// <summary>
        /// Does the actual storing of the option value using the specified <see cref="IOptionsValueProvider" />.
        /// </summary>
        /// <param name="provider">The option provider used for getting the option values.</param>
        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            provider.SetValue(ObsalinOptions.DragAndDropArchiveEntryAction, DragAndDropArchiveEntryAction, UserId);
        }

        /// <summary>
        /// Checks if the specified text is contained in the option properties of the option.
        /// </summary>
        /// <param name="dataBase">The <see cref="IOptionsMetaDataBase"/> containing the <see cref="IOptionsMetaDataBase"/>.</param>
        /// <param name="text">The search text.</param>
        /// <returns></returns>
        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            var metaData = dataBase.GetMetaDataOfOption(ObsalinOptions.DragAndDropArchiveEntryAction);
            return metaData.Search(text);
        }
    }
}
