using System;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Controls.Settings;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Settings;
using Obsalin.NETClient.Controls.Common.Interfaces.Editors;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Settings.Editors
{
    /// <summary>
    /// Edits the orientation of a stored two-pane layout in the options.
    /// </summary>
    public class OrientationChangeableControlSettingEditorUControl : UserControl, IUISettingsEditor
    {
        private readonly RadioButton _horizontalRadioButton;
        private readonly RadioButton _verticalRadioButton;
        private OrientationChangeableControlSetting _setting;

        public OrientationChangeableControlSettingEditorUControl()
        {
            _horizontalRadioButton = new RadioButton { Content = Messages.Horizontal, Margin = new Thickness(0, 2, 0, 2) };
            _verticalRadioButton = new RadioButton { Content = Messages.Vertical, Margin = new Thickness(0, 2, 0, 2) };
            _horizontalRadioButton.Checked += (s, e) => Orientation = Orientation.Horizontal;
            _verticalRadioButton.Checked += (s, e) => Orientation = Orientation.Vertical;

            var header = new TextBlock { FontWeight = FontWeights.Bold };
            header.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Name"));
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(header);
            panel.Children.Add(_horizontalRadioButton);
            panel.Children.Add(_verticalRadioButton);
            Content = panel;
        }

        public event EventHandler SettingChanged;

        public IBusinessLayer BusinessLayer { get; private set; }

        public object Control => this;

        public ISetting Setting => _setting;

        /// <summary>
        /// Orientation of the panes; a change is written into the setting.
        /// </summary>
        public Orientation Orientation
        {
            get { return _setting?.Orientation ?? Orientation.Horizontal; }
            set
            {
                _horizontalRadioButton.IsChecked = value == Orientation.Horizontal;
                _verticalRadioButton.IsChecked = value == Orientation.Vertical;
                if (_setting == null || _setting.Orientation == value)
                {
                    return;
                }
                _setting.Orientation = value;
                SettingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Initialize(IBusinessLayer businessLayer, ISetting setting)
        {
            BusinessLayer = businessLayer;
            this._setting = setting as OrientationChangeableControlSetting;
            DataContext = setting;
            Orientation = this._setting?.Orientation ?? Orientation.Horizontal;
        }
    }
}
