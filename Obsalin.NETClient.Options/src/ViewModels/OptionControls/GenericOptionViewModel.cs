/*
 * Holds one option value of type T, identified by an ObsalinOptions member, together with its
 * label, default value and display messages. InitializeCore reads the option metadata for the
 * group title and, when the constructor received no label, for the label too. LoadValueCore casts
 * the stored value to T and puts it in Value, whose setter raises NotifyValueChanged only on real
 * changes. SaveValueCore, GetCurrentValues and DeleteValueCore all use the same option identifier,
 * and SaveValueCore and DeleteValueCore also use UserId.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class GenericOptionViewModel<T> : OptionViewModel
    {
        #region private fields

        private T _value;
        private string _descriptionMessage;
        #endregion

        #region ctor

        public GenericOptionViewModel(ObsalinOptions optionIdentifier, string label, T defaultValue = default(T), DialogIconType messageIcon = DialogIconType.None, string message = null, string helpMessage = null)
        {
            OptionIdentifier = optionIdentifier;
            Label = label;
            DefaultValue = defaultValue;
            MessageIcon = messageIcon;
            Message = message;
            HelpMessage = helpMessage;
        }
        #endregion

        #region public properties

        /// <summary>
        /// Set only by the constructor; nothing in this class copies it into Value.
        /// </summary>
        public T DefaultValue { get; }

		/// <summary>
		/// The setter is private so that InitializeCore can replace a null label with the metadata
		/// label.
		/// </summary>
		public string Label { get; private set; }

		public ObsalinOptions OptionIdentifier { get; }

		public T Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Static object.Equals handles null and boxed values, so the check works for both
				// reference and value types T; for example, setting 5 over 5 raises nothing.
				if (Equals(_value, value))
					return;
				_value = value;
				NotifyValueChanged();
				OnPropertyChanged("Value");
			}
		}
		public string DescriptionMessage
        {
            get
            {
                return _descriptionMessage;
            }
            set
            {
                if (_descriptionMessage != value)
                {
                    _descriptionMessage = value;
                    OnPropertyChanged("DescriptionMessage");
                }
            }
        }

        public string HelpMessage { get; }

		public DialogIconType MessageIcon { get; }

		public string Message { get; }

		#endregion

		#region public methods

		public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            yield return new OptionValuePair(OptionIdentifier, Value);
        }
		#endregion

		#region protected methods

		protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            dataBase.DeleteOptionValue(OptionIdentifier, UserId);
        }

        protected override void InitializeCore()
        {
            IPredefinedOptionDescriptor optionDescriptor = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(OptionIdentifier);
            if (optionDescriptor == null)
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(ObsalinOptions), OptionIdentifier));
            GroupTitle = optionDescriptor.OptionTitle;
            // A label passed to the constructor takes priority. Only null is replaced, so an empty
            // string is kept.
            if (Label == null)
            {
                Label = optionDescriptor.OptionLabel;
            }
        }

        protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            ExtendedOptionValue extendedOptionValue = provider.GetExtendedOptValue(OptionIdentifier, false, userId);
            // The stored value must already be a T. Any other type throws InvalidCastException,
            // and a null value works only when T is a reference type.
            Value = (T)extendedOptionValue.Value;
            return extendedOptionValue;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            // The current Value is written even when it equals DefaultValue.
            provider.SetValue(OptionIdentifier, Value, UserId);
        }

        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            IPredefinedOptionDescriptor metaData = dataBase.GetMetaDataOfOption(OptionIdentifier);
            return metaData.Search(text);
        }
        #endregion
    }
}
