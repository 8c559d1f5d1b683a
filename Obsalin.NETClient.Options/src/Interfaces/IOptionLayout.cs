using System.Collections.Generic;
using Obsalin.NETClient.Options.Common;

namespace Obsalin.NETClient.Options.Interfaces
{
    /// <summary>
    /// Layout of the options window, given by the application that opens it:
    /// the pages and the view models of the options each page shows, in their order.
    /// </summary>
    public interface IOptionLayout
    {
        /// <summary>
        /// Creates the pages with the view models of the options of a user or option group.
        /// </summary>
        IList<OptionPage> CreatePages(IOptionViewModelFactory factory, int userId);
    }
}
