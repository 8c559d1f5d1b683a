using System.Globalization;
using Obsalin.NETClient.Controls.Common.Converter;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Comparer
{
    /// <summary>
    /// Sorts users, groups and globals; their type is sorted by the description the list shows for it.
    /// </summary>
    public class UserNameViewModelListViewItemsCustomComparer : ListViewItemsCustomComparer
    {
        private readonly UserTypeToUserTypeDescriptionConverter _userTypeToStringConverter = new UserTypeToUserTypeDescriptionConverter();

        protected override object GetPropertyValue(object item, string propertyName)
        {
            if (item is UserNameViewModel user && propertyName == nameof(UserNameViewModel.Type))
            {
                return _userTypeToStringConverter.Convert(user.Type, typeof(string), null, CultureInfo.CurrentCulture);
            }
            return base.GetPropertyValue(item, propertyName);
        }
    }
}
