/*
 * A search filter that restricts results to one document mask. Its choices are the provider's
 * masks, headed by an empty entry, and the query writes the chosen mask's id against the mask id
 * field. A saved search string holding an id is turned back into the matching choice.
 * GetDocMaskIdOfFirstActiveFilter reads the mask id of the first filter that has typed text.
 */
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.StaticData;
using System;
using System.Collections.ObjectModel;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    public class MaskSearchFilter : AbstractDirectSearchFilter
    {
        public MaskSearchFilter()
        {
            Name = Messages.SearchFilter_Mask;
            FilterType = DirectSearchFilterType.Mask;
            FilterTerm = Messages.SearchFilter_Mask_Term;
            DefaultFilterString = Messages.SearchFilter_Mask_TermValue;
        }

        protected override ObservableCollection<Object> GetTypeValueList()
        {
            // The list is built only when the provider returns no values for this filter type and
            // a mask list exists. Otherwise null is returned.
            if (searchFilterDataProvider.GetValuesForFilterType(FilterType) == null && searchFilterDataProvider.IXMaskList != null)
            {
                var docMasks = new ObservableCollection<Object>();
                // This empty-named entry lets the user choose no mask. The search-string lookup
                // never returns it, because that path requires a non-empty name.
                docMasks.Add(new MaskName { name = String.Empty });
                foreach (var docMask in searchFilterDataProvider.IXMaskList)
                {
                    docMasks.Add(new MaskName { name = docMask.name, id = docMask.id });
                }
                return docMasks;
            }
            return null;
        }

        protected override String GetQueryRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            var maskValue = (filterViewModel?.FilterValue as MaskName)?.name;
            var valueIsEmpty = String.IsNullOrEmpty(maskValue);
            var returnValue = String.Empty;
            if (!valueIsEmpty)
            {
                // Only the numeric id is emitted, so a mask with id 12 gives "12". An empty name
                // gives an empty string.
                returnValue = (filterViewModel.FilterValue as MaskName)?.id + "" ?? "";
            }
            return returnValue;
        }

        protected override DirectSearchFilterViewModel CreateFilterViewModelFromSearchString(String searchString)
        {
            var docMaskId = -1;
            // The search string must parse as an integer and match a listed mask that has a name.
            // Anything else returns null.
            var hasId = Int32.TryParse(searchString, out docMaskId);
            if (hasId && Values != null)
            {
                foreach (var docMaskValueObject in Values)
                {
                    var docMaskValue = docMaskValueObject as MaskName;
                    if (docMaskValue != null && docMaskValue.id == docMaskId && !String.IsNullOrEmpty(docMaskValue.name))
                    {
                        return CreateFilterViewModelFromValue(docMaskValue);
                    }
                }
            }
            return null;
        }

        protected override String GetStringRepresentationOfValue(Object value)
        {
            if (value is MaskName)
            {
                return (value as MaskName).name;
            }
            return string.Empty;
        }

        protected override String GetDataBaseFieldName(FWConnection ixConnection)
        {
            return ixConnection?.CONST.FIND_DIRECT.FIELD_MASK_ID ?? String.Empty;
        }

        /// <summary>
        /// Returns -1 when no filter has text, or when the first filter with text does not resolve
        /// to a MaskName. Only that first filter is examined.
        /// </summary>
        public int GetDocMaskIdOfFirstActiveFilter()
        {
            var docMaskId = -1;
            var allDocMaskFilters = GetAllFilters();
            foreach(var docMaskFilter in allDocMaskFilters)
            {
                if (docMaskFilter != null && !String.IsNullOrEmpty(docMaskFilter.FilterString))
                {
                    var docMaskName = GetFilterValueOfString(docMaskFilter.FilterString) as MaskName;
                    if(docMaskName == null)
                    {
                        break;
                    }
                    docMaskId = docMaskName.id;
                    break;
                }
            }
            return docMaskId;
        }
    }
}
