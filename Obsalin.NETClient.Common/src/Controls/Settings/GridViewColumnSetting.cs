/*
 * Holds one list view column's header, width and order as a setting whose ID comes from the
 * get-only original header, so the ID stays fixed while Header changes. Equality, cloning and
 * disposal work on these values and on the Tag that holds the column.
 */
using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.Interfaces.Settings;

namespace Obsalin.NETClient.Common.Controls.Settings
{
    /// <summary>
    /// Setting of one column of a list view: its header, width and position.
    /// </summary>
    public class GridViewColumnSetting : ISetting
    {
        public GridViewColumnSetting(string header, string originalHeader, string description)
        {
            Header = header;
            OriginalHeader = originalHeader;
            Description = description;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDisposed { get; private set; }

        public virtual string ID => OriginalHeader;

        public virtual string Name => Header;

        public string Description { get; set; }

        public string Header { get; set; }

        public string OriginalHeader { get; }

        public double Width { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// The column the setting was taken from, if any.
        /// </summary>
        public object Tag { get; set; }

        public virtual bool HasSameSettingValueAs(ISetting setting)
        {
            var other = setting as GridViewColumnSetting;
            // The GetType check keeps a base setting from ever matching a derived one such as
            // SfgColumnSetting. Width uses Equals, so two NaN widths count as equal.
            return other != null && other.GetType() == GetType() && other.OriginalHeader == OriginalHeader
                && other.Header == Header && other.Width.Equals(Width) && other.Order == Order;
        }

        public virtual ISetting Clone()
        {
            // The copy is shallow: Tag, IsDisposed and any PropertyChanged handlers are carried
            // over to the clone.
            return (ISetting)MemberwiseClone();
        }

        public void Dispose()
        {
            // Dropping the column reference lets it be released. A second call has no further
            // effect.
            Tag = null;
            IsDisposed = true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
