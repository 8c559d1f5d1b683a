/*
 * Filters entries by entry type. Each chosen ObjectType becomes one or more sord type ranges on
 * the connection's type field: folders are 0 to 253, documents 254 and up, all objects is the
 * folder range plus the application's entry type ids, and a specific type is its own id. Saved
 * search strings keep a specific type by its id and the other kinds by enum name, and are read
 * back by matching against Values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Controls.Common.Exceptions;
using Obsalin.NETClient.Controls.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Filter by the kind of entries (entry type): documents, folders, the application's entries with all folders, or one sord type.
    /// </summary>
    public class ObjectTypeSearchFilter : AbstractDirectSearchFilter
    {
        /// <summary>
        /// Sord types of folders are below this one, those of documents start with it.
        /// </summary>
        public const int FIRST_DOCUMENT_SORD_TYPE = 254;

        public ObjectTypeSearchFilter()
        {
            Name = Messages.SearchFilter_ObjectType;
            FilterType = DirectSearchFilterType.ObjectType;
            FilterTerm = Messages.SearchFilter_EntryType_Term;
            DefaultFilterString = Messages.SearchFilter_ObjectType_TermValue;
        }

        public override string GetISearchFilterQuery()
        {
            // The business layer's connection is preferred and the data provider's is the
            // fallback; with neither, the field name is empty.
            var fieldName = GetDataBaseFieldName(businessLayer?.DataBase?.IXConnection ?? searchFilterDataProvider?.IXConnection);
            var parts = new List<string>();
            foreach (var filterViewModel in GetAllFilters())
            {
                var objectType = filterViewModel.FilterValue as ObjectType;
                if (objectType == null)
                {
                    // Typed text that matched no ObjectType throws instead of being dropped; a
                    // filter with no text is just skipped.
                    if (!string.IsNullOrEmpty(filterViewModel.FilterString))
                    {
                        throw new SearchFilterValueNotValidException(FilterType, FilterTerm, filterViewModel.FilterString);
                    }
                    continue;
                }
                // Each range is prefixed with the field name, so with a field named F, Folders
                // adds "F:[0 TO 253]"; the parts of all filters join with OR inside one pair of
                // brackets, led by a space.
                parts.AddRange(GetSordTypeRanges(objectType).Select(range => fieldName + ":" + range));
            }
            return parts.Count == 0 ? string.Empty : " (" + string.Join(OR, parts) + ")";
        }

        protected override ObservableCollection<object> GetTypeValueList()
        {
            // IXObjectTypeList is used only when the provider holds no list of its own for this
            // filter type; null entries are dropped.
            if (searchFilterDataProvider.GetValuesForFilterType(FilterType) == null && searchFilterDataProvider.IXObjectTypeList != null)
            {
                return new ObservableCollection<object>(searchFilterDataProvider.IXObjectTypeList.Where(o => o != null));
            }
            return null;
        }

        protected override string GetQueryRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            var objectType = filterViewModel?.FilterValue as ObjectType;
            // No field name here; several ranges, as for all objects, are joined with OR.
            return objectType == null ? string.Empty : string.Join(OR, GetSordTypeRanges(objectType));
        }

        /// <summary>
        /// A specific type is stored by its sord type id, the others by their kind.
        /// </summary>
        protected override string GetSearchStringRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            var objectType = filterViewModel?.FilterValue as ObjectType;
            if (objectType == null)
            {
                return string.Empty;
            }

            return objectType.Type == IXObjectType.SpecificObjectType ? objectType.SordTypeId.ToString() : objectType.Type.ToString();
        }

        protected override DirectSearchFilterViewModel CreateFilterViewModelFromSearchString(string searchString)
        {
            if (Values == null || string.IsNullOrEmpty(searchString))
            {
                return null;
            }

            int sordTypeId;
            IXObjectType type;
            ObjectType objectType = null;
            // Numbers are tried first, so a numeric string always counts as a sord type id and
            // matches only a specific type, never an enum value by its number.
            if (int.TryParse(searchString, out sordTypeId))
            {
                objectType = Values.OfType<ObjectType>().FirstOrDefault(o => o.Type == IXObjectType.SpecificObjectType && o.SordTypeId == sordTypeId);
            }
            else if (Enum.TryParse(searchString, out type))
            {
                objectType = Values.OfType<ObjectType>().FirstOrDefault(o => o.Type == type);
            }

            // Null when no entry of Values matches, which also covers text that is neither a
            // number nor an enum name.
            return objectType == null ? null : CreateFilterViewModelFromValue(objectType);
        }

        protected override string GetStringRepresentationOfValue(object value)
        {
            return (value as ObjectType)?.Text ?? string.Empty;
        }

        protected override string GetDataBaseFieldName(FWConnection ixConnection)
        {
            return ixConnection?.CONST.FIND_DIRECT.FIELD_TYPE ?? string.Empty;
        }

        protected virtual IEnumerable<string> GetSordTypeRanges(ObjectType objectType)
        {
            // With FIRST_DOCUMENT_SORD_TYPE at 254 this gives "[0 TO 253]", while documents get
            // "[254 TO *]", open at the top.
            var folders = "[0 TO " + (FIRST_DOCUMENT_SORD_TYPE - 1) + "]";
            switch (objectType.Type)
            {
                case IXObjectType.Documents:
                    return new[] { "[" + FIRST_DOCUMENT_SORD_TYPE + " TO *]" };
                case IXObjectType.Folders:
                    return new[] { folders };
                case IXObjectType.AllObjects:
                    // With application ids 300 and 301, for example, the ranges are "[0 TO 253]",
                    // "300" and "301"; without a provider or ids only the folder range is left.
                    return new[] { folders }.Concat((searchFilterDataProvider?.ApplicationArchiveEntryTypeIds ?? new List<int>()).Select(id => id.ToString()));
                case IXObjectType.SpecificObjectType:
                    return new[] { objectType.SordTypeId.ToString() };
                default:
                    // NotDefined or any other kind gives no range, so the filter adds nothing to
                    // the query.
                    return new string[0];
            }
        }
    }
}
