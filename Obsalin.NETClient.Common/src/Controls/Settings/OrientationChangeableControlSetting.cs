/*
 * Stores the layout of a two-pane control: its orientation, whether it is collapsed, and its pane
 * sizes, together with an id, name and description fixed at construction. Only Orientation raises
 * PropertyChanged; the other layout values change silently. HasSameSettingValueAs compares the
 * four layout values and ignores id, name and description.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Settings;

namespace Obsalin.NETClient.Common.Controls.Settings
{
    /// <summary>
    /// Setting of a two-pane control whose panes stand side by side or one above the other.
    /// </summary>
    public class OrientationChangeableControlSetting : ISetting
    {
        private Orientation orientation;

        public OrientationChangeableControlSetting(string id, string name, string description)
        {
            ID = id;
            Name = name;
            Description = description;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDisposed { get; private set; }

        public string ID { get; }

        public string Name { get; }

        public string Description { get; }

        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                // Skipping equal values keeps handlers from running on no-op assignments. For
                // example, setting Horizontal twice raises one event.
                if (orientation == value)
                    return;
                orientation = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Orientation)));
            }
        }

        public bool IsCollapsed { get; set; }

        /// <summary>
        /// Width of the left pane (side by side) and height of the top pane (one above the other).
        /// </summary>
        public double LeftWidth { get; set; }

        public double TopHeight { get; set; }

        public bool HasSameSettingValueAs(ISetting setting)
        {
            var other = setting as OrientationChangeableControlSetting;
            return other != null && other.Orientation == Orientation && other.IsCollapsed == IsCollapsed
                && other.LeftWidth.Equals(LeftWidth) && other.TopHeight.Equals(TopHeight);
        }

        public ISetting Clone()
        {
            // Building through the constructor, not MemberwiseClone, gives the clone no
            // PropertyChanged handlers and an IsDisposed of false. Setting Orientation in the
            // initializer therefore notifies no one.
            return new OrientationChangeableControlSetting(ID, Name, Description)
            {
                Orientation = Orientation,
                IsCollapsed = IsCollapsed,
                LeftWidth = LeftWidth,
                TopHeight = TopHeight
            };
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
