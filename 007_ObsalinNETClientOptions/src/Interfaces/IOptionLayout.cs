using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Interfaces
{
    /// <summary>
    /// Layout of the options window: its pages, and the options each page shows in their order.
    /// </summary>
    public interface IOptionLayout
    {
        /// <summary>
        /// Gets the pages with the options shown on each.
        /// </summary>
        IEnumerable<KeyValuePair<Common.OptionPage, IList<ObsalinOptions>>> GetPages();
    }
}
