/*
 * Stores the option values set on one level, keyed by option, and links to the table of the level
 * above. Lookups can stop at this table or walk up the chain of higher tables until a value is
 * found. Setting and removing values changes only this table and raises PropertyChanged with the
 * option's name, so bindings on a specific option can refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Options.Service
{
    /// <summary>
    /// The option values of one level (standard, global, option group or user).
    /// A value missing here is taken from the table of the higher level.
    /// </summary>
    public class OptionValuesTable : IOptionValuesTable
    {
        #region Fields

        /// <summary>
        /// Holds only the values set on this level; inherited values are never copied in.
        /// </summary>
        private readonly Dictionary<ObsalinOptions, IOption> _options = new Dictionary<ObsalinOptions, IOption>();

        #endregion

        #region Constructors

        public OptionValuesTable(string name, OptionValuesLevel level, int? userOptGroupId, IOptionValuesTable higherLevelOptionValuesTable)
        {
            Name = name;
            Level = level;
            UserOptGroupId = userOptGroupId;
            HigherLevelOptionValuesTable = higherLevelOptionValuesTable;
            IsInitialized = true;
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public bool IsDisposed { get; private set; }

        public bool IsInitialized { get; private set; }

        public string Name { get; private set; }

        public int? UserOptGroupId { get; private set; }

        public OptionValuesLevel Level { get; private set; }

        public IOptionValuesTable HigherLevelOptionValuesTable { get; private set; }

        #endregion

        #region Methods

        public IOption GetOption(ObsalinOptions optionKey, bool excludeInheritedOptions = true)
        {
            IOption option;
            if (_options.TryGetValue(optionKey, out option))
            {
                return option;
            }

            // With the default excludeInheritedOptions of true, only this level counts. For
            // example, a user table without the option returns null by default even when its
            // higher group table has the option, but returns the group's option when called with
            // false.
            if (excludeInheritedOptions || HigherLevelOptionValuesTable == null)
            {
                return null;
            }

            // Passing false keeps the lookup going through every higher level up to the top table.
            return HigherLevelOptionValuesTable.GetOption(optionKey, false);
        }

        public IReadOnlyList<IOption> GetOptions()
        {
            // Returns a new list of this level's own options, so callers can iterate it while the
            // table changes.
            return _options.Values.ToList();
        }

        /// <summary>
        /// Sets the value of an option in this table, taking the option's description from the template.
        /// </summary>
        internal IOption SetOptionValue(IOption template, string value)
        {
            IOption option;
            if (!_options.TryGetValue(template.OBSALINOption, out option))
            {
                // The first value for an option creates an item from the template, and later calls
                // only overwrite the value of that same item.
                option = Option.CreateItemFromTemplate(template);
                _options[template.OBSALINOption] = option;
            }
            ((Option)option).Value = value;
            OnPropertyChanged(template.OBSALINOption.ToString());
            return option;
        }

        internal bool RemoveOptionValue(ObsalinOptions optionKey)
        {
            var removed = _options.Remove(optionKey);
            if (removed)
            {
                // This notifies only when something was removed; afterwards an inherited lookup
                // falls back to the higher level.
                OnPropertyChanged(optionKey.ToString());
            }
            return removed;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
