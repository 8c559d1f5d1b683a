/*
 * Lets the user pick one of the archive's document entry types and stores its sord type id under
 * the ArchiveTypeForMailWithAttachment option. InitializeCore must run before LoadValueCore. It
 * fills AvailableObjectTypes from the business layer's archive services, keeping only named types
 * that those services accept as document types, sorted by display text. It also sets GroupTitle
 * from the option metadata. LoadValueCore maps the stored integer id onto one of those entries,
 * falling back to the entry with id 254 and then to the first entry. SaveValueCore and
 * GetCurrentValues write the chosen entry's sord type id back under the same option, and
 * DeleteValueCore removes the value stored for UserId.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Extensions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Common.Interfaces;
using Obsalin.NETClient.Options.Common.Extensions;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class ArchiveTypeForMailWithAttachmentOptionViewModel : OptionViewModel
    {
        #region private fields

        /// <summary>
        /// Starts as an empty list from the constructor and is filled in place by InitializeCore.
        /// The setter's change notification therefore fires only when a whole new list is assigned.
        /// </summary>
        private IList<ObjectType> _availableObjectTypes;
        /// <summary>
        /// The chosen entry; LoadValueCore and SaveValueCore translate it to and from the stored
        /// sord type id.
        /// </summary>
        private ObjectType _selectedObjectType;
        #endregion

        #region ctor

        public ArchiveTypeForMailWithAttachmentOptionViewModel()
        {
            AvailableObjectTypes = new List<ObjectType>();
        }
        #endregion

        #region public properties

        public IList<ObjectType> AvailableObjectTypes
        {
            get
            {
                return _availableObjectTypes;
            }
            set
            {
                // For a List<T>, Equals compares references, so assigning the same list instance
                // again raises no notification.
                if (Equals(_availableObjectTypes, value))
                    return;
                _availableObjectTypes = value;
                OnPropertyChanged("AvailableObjectTypes");
            }
        }

        public ObjectType SelectedObjectType
        {
            get
            {
                return _selectedObjectType;
            }
            set
            {
                // An assignment that changes nothing returns early, so NotifyValueChanged is not
                // raised for it.
                if (Equals(_selectedObjectType, value))
                    return;
                _selectedObjectType = value;
                NotifyValueChanged();
                OnPropertyChanged("SelectedObjectType");
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Yields nothing when there is no selection or the selection has no sord type, so the
        /// option is absent from the current values; otherwise yields one pair holding the sord
        /// type id.
        /// </summary>
        public override IEnumerable<OptionValuePair> GetCurrentValues()
        {
            if (SelectedObjectType != null && SelectedObjectType.SordType != null)
            {
                yield return new OptionValuePair(ObsalinOptions.ArchiveTypeForMailWithAttachment, SelectedObjectType.SordType.id);
            }
        }
        #endregion

        #region protected methods

        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            if (dataBase == null)
            {
                throw new ArgumentNullException(nameof(dataBase));
            }
            // Removes only the value stored for this view model's UserId.
            dataBase.DeleteOptionValue(ObsalinOptions.ArchiveTypeForMailWithAttachment, UserId);
        }

        /// <summary>
        /// Both checks throw InvalidOperationException before anything is read, so a view model
        /// without a business layer or archive services fails here rather than later.
        /// </summary>
        protected override void InitializeCore()
        {
            if (BusinessLayer == null)
            {
                throw new InvalidOperationException("Reference to business layer is not available.");
            }
            if (BusinessLayer.ArchiveServices == null)
            {
                throw new InvalidOperationException("Reference to archive services component in business layer is not available.");
            }

            // A null result leaves AvailableObjectTypes empty; LoadValueCore then finds no match
            // and no fallback, and leaves the selection null.
            IEnumerable<EloixClient.IndexServer.SordType> sordTypes = BusinessLayer.ArchiveServices.GetArchiveEntryTypes(null, null, false, true);
            if (sordTypes != null)
            {
                foreach (EloixClient.IndexServer.SordType sordType in sordTypes)
                {
                    // The ?. operator lets null entries reach this check, so null entries and
                    // entries without a name are both skipped.
                    if (string.IsNullOrEmpty(sordType?.name))
                    {
                        continue;
                    }

                    // Only types that the archive services classify as document types are offered.
                    if (!BusinessLayer.ArchiveServices.IsArchiveEntryTypeForDocument(sordType))
                    {
                        continue;
                    }

                    // The list icon is looked up by sord type id in the master data image list.
                    BitmapImage imageSource = BusinessLayer.DataBase.IXConnection.MasterData.ImageList.GetWpfImageForSordType(sordType.id, false);
                    // Wraps the sord type with its name as display text and its icon;
                    // LoadValueCore and SaveValueCore later read the id back through SordType.
                    ObjectType newItem = new ObjectType(IXObjectType.Folder, sordType.name, sordType, imageSource);
                    // The comparison orders entries by Text, ignoring case under the invariant
                    // culture, so "invoice" sorts before "Letter".
                    AvailableObjectTypes.AddSorted(newItem, (a, b) =>
                    {
                        return string.Compare(a.Text, b.Text, StringComparison.InvariantCultureIgnoreCase);
                    });
                }
            }

            // The option metadata supplies the group title; missing metadata throws.
            IPredefinedOptionDescriptor newOptionDescriptor = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(ObsalinOptions.ArchiveTypeForMailWithAttachment);
            if (newOptionDescriptor == null)
            {
                throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(ObsalinOptions), ObsalinOptions.ArchiveTypeForMailWithAttachment));
            }
            GroupTitle = newOptionDescriptor.OptionTitle;
        }

        protected override Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            Obsalin.NETClient.Common.Helpers.Options.ExtendedOptionValue extendedOptionValue = provider.GetExtendedOptValue(ObsalinOptions.ArchiveTypeForMailWithAttachment, false, userId);

            // The stored value must be a boxed int holding a sord type id; the cast throws for any
            // other type.
            int value = (int)extendedOptionValue.Value;
            ObjectType defaultObjectType = null;
            // One pass finds both the entry matching the stored id and the entry with id 254. For
            // example, with entries 3, 7 and 254, a stored id of 7 selects 7 and a stored id of 9
            // selects 254. With only 3 and 5, a stored 9 selects the first entry in sorted order.
            foreach (ObjectType objectType in AvailableObjectTypes)
            {
                if (objectType == null)
                    continue;
                if (objectType.SordType.id == value)
                {
                    SelectedObjectType = objectType;
                }
                if (objectType.SordType.id == 254)
                {
                    defaultObjectType = objectType;
                }
            }
            // The fallbacks apply only when no entry matched the stored id.
            if (SelectedObjectType == null)
            {
                if (defaultObjectType != null)
                {
                    SelectedObjectType = defaultObjectType;
                }
                else if (AvailableObjectTypes.Count > 0)
                {
                    SelectedObjectType = AvailableObjectTypes[0];
                }
            }

            // The extended value is returned as read from the provider.
            return extendedOptionValue;
        }

        protected override void SaveValueCore(IOptionsValueProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }
            // With nothing selected, nothing is written and any stored value stays as it was.
            if (SelectedObjectType == null || SelectedObjectType.SordType == null)
            {
                return;
            }
            provider.SetValue(ObsalinOptions.ArchiveTypeForMailWithAttachment, SelectedObjectType.SordType.id, UserId);
        }

        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            // Matching is done against the option's metadata, not against the listed entry types.
            IPredefinedOptionDescriptor metaData = dataBase.GetMetaDataOfOption(ObsalinOptions.ArchiveTypeForMailWithAttachment);
            return metaData.Search(text);
        }
        #endregion
    }
}
