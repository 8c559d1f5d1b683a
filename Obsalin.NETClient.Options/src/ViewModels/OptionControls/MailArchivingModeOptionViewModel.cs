/*
 * Edits the MailArchivingMode option. LoadValueCore reads the stored mode and maps the two modes
 * that include draft mails onto modes without drafts before showing it. SaveValueCore writes the
 * shown, mapped mode back for UserId, so saving replaces a stored draft mode.
 * EnableSettingMailArchivingModeOverUI is a separate UI flag, true by default, that is not part of
 * the option value. InitializeCore only reads the group title from metadata.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class MailArchivingModeOptionViewModel : OptionViewModel
    {
        #region Private fields

        private Obsalin.NETClient.Common.Helpers.MailArchivingModeType _mailArchivingMode;
        /// <summary>
        /// A change of this flag raises PropertyChanged only and does not mark the option value as
        /// changed.
        /// </summary>
        private bool _enableSettingMailArchivingModeOverUI = true;

        #endregion

        #region Constructors

        public MailArchivingModeOptionViewModel()
            : base()
        {
        }

        #endregion

        #region Public

        public bool EnableSettingMailArchivingModeOverUI
        {
            get { return _enableSettingMailArchivingModeOverUI; }
            set
            {
                if (_enableSettingMailArchivingModeOverUI != value)
                {
                    _enableSettingMailArchivingModeOverUI = value;
                    OnPropertyChanged("EnableSettingMailArchivingModeOverUI");
                }
            }
        }
        public Obsalin.NETClient.Common.Helpers.MailArchivingModeType MailArchivingMode
        {
            get { return _mailArchivingMode; }
            set
            {
                // A change marks the option value as changed, so mapping a stored draft mode
                // during LoadValueCore can already report a change.
                if (_mailArchivingMode != value)
                {
                    _mailArchivingMode = value;
                    NotifyValueChanged();
                    OnPropertyChanged("MailArchivingMode");
                }
            }
        }

        public override IEnumerable<Common.OptionValuePair> GetCurrentValues()
        {
            // Yields the mapped mode, not the stored one.
            yield return new Common.OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.MailArchivingMode, MailArchivingMode);
        }

        #endregion

        #region Protected (inherited)

        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.MailArchivingMode, UserId);
        }

        protected override void InitializeCore()
        {
            // Initialize properties with meta data
            IPredefinedOptionDescriptor metaData = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.MailArchivingMode);

            if (metaData == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.MailArchivingMode));

            GroupTitle = metaData.OptionTitle;
        }

        protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            var ret = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.MailArchivingMode, false, userId);
            // The value is unboxed directly, so it must hold a MailArchivingModeType; null throws
            // here.
            var mode = (MailArchivingModeType)ret.Value;
            // DraftAndSentMails is shown as SentMails and DraftMails as None; every other mode is
            // shown as stored.
            switch(mode)
            {
                case Obsalin.NETClient.Common.Helpers.MailArchivingModeType.DraftAndSentMails:
                    MailArchivingMode = MailArchivingModeType.SentMails;
                    break;

                case Obsalin.NETClient.Common.Helpers.MailArchivingModeType.DraftMails:
                    MailArchivingMode = Obsalin.NETClient.Common.Helpers.MailArchivingModeType.None;
                    break;

                default:
                    MailArchivingMode = mode;
                    break;
            }

            // ret is returned untouched, so it still holds the stored mode from before the
            // mapping.
            return ret;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.MailArchivingMode, MailArchivingMode, UserId);
        }

        protected override Boolean SearchTextCore(IOptionsMetaDataBase dataBase, String text)
        {
            // Check meta data of this option (this)
            return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.MailArchivingMode).Search(text);
        }

        #endregion
    }
}
