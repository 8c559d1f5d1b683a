/*
 * Filters the rows of the form-field overview by the text filters of its columns (kind, name and
 * value).
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Filter;
using Obsalin.NETClient.Controls.CustomListView.Interfaces.Filter;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.ViewModels;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Filter
{
	public class OfficeFormFieldViewModelListViewItemsCustomFilter : ListViewItemCustomFilterBase
	{
		/// <summary>
		/// A row stays visible only while each active text filter accepts it, and the loop stops at
		/// the first filter that rejects it. Filters that are not text filters, or whose condition
		/// is NoFilter, are skipped. Rows that are not OfficeFormFieldViewModel objects are always
		/// visible.
		/// </summary>
		protected override bool InternalFilterMethod(object itemToFilter)
		{
			bool isItemVisible = true;
			var formFieldToFilter = itemToFilter as OfficeFormFieldViewModel;

			if (formFieldToFilter != null)
			{
				foreach (IListViewClmnValuesFilter filterToApplyOnProperty in FiltersToApply)
				{
					var textValueFilter = filterToApplyOnProperty as IListViewClmnTextValuesFilter;
					if (textValueFilter != null && textValueFilter.Condition != FilterConditions.NoFilter)
					{
						// a column whose property the rows do not have filters nothing
						string valueToFilter = GetValueToFilter(textValueFilter, formFieldToFilter);
						isItemVisible = valueToFilter == null || ApplyTextFilterOnValue(textValueFilter, valueToFilter);
					}

					if (!isItemVisible)
					{
						break;
					}
				}
			}

			return isItemVisible;
		}

		/// <summary>
		/// Gives the row's text for the filter's column: the kind as its enum name (for example
		/// "ContentControl") and the shown name, so an unnamed field is matched by the no-name
		/// text. A null value becomes an empty string so it can still be filtered, and any other
		/// property gives null.
		/// </summary>
		private string GetValueToFilter(IListViewClmnTextValuesFilter textValuesFilter, OfficeFormFieldViewModel formField)
		{
			switch (GetPropertyToApplyFilterOn(textValuesFilter))
			{
				case nameof(OfficeFormFieldViewModel.Type):
					return formField.Type.ToString();
				case nameof(OfficeFormFieldViewModel.Name):
					return formField.Name;
				case nameof(OfficeFormFieldViewModel.Value):
					return formField.Value ?? string.Empty;
				default:
					return null;
			}
		}
	}
}
