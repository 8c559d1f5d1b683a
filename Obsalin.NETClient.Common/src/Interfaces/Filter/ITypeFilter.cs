using System;
using System.ComponentModel;

namespace Obsalin.NETClient.Common.Interfaces.Filter
{
    /// <summary>
    /// Interface ITypeFilter
    /// </summary>
    public interface ITypeFilter : INotifyPropertyChanged
    {
        /// <summary>
        /// Event that gets thrown if Filter Conditions has been changed
        /// </summary>
        event EventHandler FilterConditionsChanged;

        /// <summary>
        /// Gets or Sets if filter is enabled
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Indicates if item can be filtered
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns><c>True</c> if filtering the item is possible, otherwise <c>false</c>.</returns>
        bool CanFilter(object item);

        /// <summary>
        /// Filters the items
        /// </summary>
        /// <param name="item">The item</param>
        bool Filter(object item);
    }
}
