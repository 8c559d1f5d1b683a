using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Settings;

namespace Obsalin.NETClient.Common.Controls.Settings
{
    /// <summary>
    /// Setting of a column of the sortable, filterable and groupable list view.
    /// </summary>
    public class SfgColumnSetting : GridViewColumnSetting
    {
        public SfgColumnSetting(string header, string originalHeader, string description)
            : base(header, originalHeader, description)
        {
        }

        public override string Name => Header;

        public bool AlwaysVisible { get; set; }

        /// <summary>
        /// Name of the property of the list items the column shows.
        /// </summary>
        public string PropertyName { get; set; }

        public SortDirection SortDirection { get; set; }

        public override bool HasSameSettingValueAs(ISetting setting)
        {
            var other = setting as SfgColumnSetting;
            return other != null && base.HasSameSettingValueAs(setting) && other.AlwaysVisible == AlwaysVisible
                && other.PropertyName == PropertyName && other.SortDirection == SortDirection;
        }
    }
}
