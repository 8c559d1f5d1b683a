/*
 * Edits the DefaultFileSavingMode option, whose value is a DuplicateFileSavingMode. InitializeCore
 * only reads the group title from the option metadata. LoadValueCore unboxes the stored value into
 * SavingMode, SaveValueCore writes it back for UserId, and DeleteValueCore removes the stored
 * value for UserId.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common.Extensions;
using System;
using System.Collections.Generic;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class DuplicateFileSavingModeOptionViewModel : OptionViewModel
    {
        #region Private fields

        private Obsalin.NETClient.Common.Helpers.DuplicateFileSavingMode _savingMode;

        #endregion

        #region Constructors

        public DuplicateFileSavingModeOptionViewModel()
            : base()
        {
        }

        #endregion

        #region Public

        public Obsalin.NETClient.Common.Helpers.DuplicateFileSavingMode SavingMode
        {
            get { return _savingMode; }
            set
            {
                // A change marks the option value as changed before PropertyChanged is raised; a
                // load that brings a different mode notifies in the same way.
                if (_savingMode != value)
                {
                    _savingMode = value;
                    NotifyValueChanged();
                    OnPropertyChanged("SavingMode");
                }
            }
        }

        public override IEnumerable<Common.OptionValuePair> GetCurrentValues()
        {
            // Yields exactly one pair: the option key with the current mode.
            yield return new Common.OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFileSavingMode, SavingMode);
        }

        #endregion

        #region Protected (inherited)

        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFileSavingMode, UserId);
        }

        protected override void InitializeCore()
        {
            // Initialize properties with meta data
            IPredefinedOptionDescriptor metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFileSavingMode);

            // Without metadata there is no group title, so initialization stops with an exception
            // naming the option.
            if (metaData == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFileSavingMode));

            GroupTitle = metaData.OptionTitle;
        }

        protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            var ret = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFileSavingMode, false, userId);

            // The value is unboxed directly, so it must hold a DuplicateFileSavingMode; null or an
            // unrelated type throws here.
            SavingMode = (DuplicateFileSavingMode)ret.Value;

            return ret;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFileSavingMode, SavingMode, UserId);
        }

        protected override Boolean SearchTextCore(IOptionsMetaDataBase dataBase, String text)
        {
            // Check meta data of this option (this)
            return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DefaultFileSavingMode).Search(text);
        }

        #endregion
    }
}
