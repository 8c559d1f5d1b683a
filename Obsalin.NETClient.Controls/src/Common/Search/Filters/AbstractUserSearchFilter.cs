/*
 * Serves filters whose choices are the archive's users: the user list comes from the data
 * provider, a chosen UserNameViewModel goes into the query as its numeric id and is shown by its
 * Text, and a stored id becomes a filter again only if a user with that id is in Values.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Obsalin.NETClient.Controls.ViewModels;

namespace Obsalin.NETClient.Controls.Common.Search.Filters
{
    /// <summary>
    /// Base of the filters whose values are the users of the archive: chosen by name, searched for and stored by id.
    /// </summary>
    public abstract class AbstractUserSearchFilter : AbstractDirectSearchFilter
    {
        protected override ObservableCollection<object> GetTypeValueList()
        {
            // IXUserList is used only when the provider holds no list of its own for this filter
            // type; null users are dropped, and otherwise null is returned.
            if (searchFilterDataProvider.GetValuesForFilterType(FilterType) == null && searchFilterDataProvider.IXUserList != null)
            {
                return new ObservableCollection<object>(searchFilterDataProvider.IXUserList.Where(u => u != null));
            }
            return null;
        }

        protected override string GetQueryRepresentationOfFilterModel(DirectSearchFilterViewModel filterViewModel)
        {
            var user = filterViewModel?.FilterValue as UserNameViewModel;
            return user == null ? string.Empty : user.Id.ToString();
        }

        protected override DirectSearchFilterViewModel CreateFilterViewModelFromSearchString(string searchString)
        {
            int userId;
            // A non-numeric string, missing Values or an id that matches no user gives null, so no
            // filter is restored.
            if (Values != null && int.TryParse(searchString, out userId))
            {
                var user = Values.OfType<UserNameViewModel>().FirstOrDefault(u => u.Id == userId);
                if (user != null)
                {
                    return CreateFilterViewModelFromValue(user);
                }
            }
            return null;
        }

        protected override string GetStringRepresentationOfValue(object value)
        {
            return (value as UserNameViewModel)?.Text ?? string.Empty;
        }
    }
}
