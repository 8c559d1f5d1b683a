/*
 * Names the groups of the form-field overview: a group holds the fields with the same value of the
 * grouping property (kind, name or value); fields without a name go into the "no name" group.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces;
using Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.ViewModels;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OfficeDocument.FormFieldManagement.Common.Converter
{
	public class OfficeFormFieldViewModelGroupNameConverter : IGroupNameConverter, IValueConverter
	{
		public IBusinessLayer BusinessLayer { get; set; }

		public string GroupingForColumn { get; set; }

		public string GroupingByProperty { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string groupName = value?.ToString();
			if (string.IsNullOrEmpty(groupName) && GroupingByProperty == nameof(OfficeFormFieldViewModel.Name))
			{
				groupName = Messages.Office_FormFieldOverview_NoName;
			}

			return groupName ?? string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
