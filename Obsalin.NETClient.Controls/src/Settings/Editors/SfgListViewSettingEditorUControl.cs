using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Obsalin.NETClient.Common.Controls.Settings;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Settings;
using Obsalin.NETClient.Controls.Common.Interfaces.Editors;
using Obsalin.NETClient.Controls.UControls;

namespace Obsalin.NETClient.Controls.Settings.Editors
{
    /// <summary>
    /// Edits a stored list view setting (visible and hidden columns) in the options.
    /// </summary>
    public class SfgListViewSettingEditorUControl : UserControl, IUISettingsEditor
    {
        private readonly SfgListViewSettingUControl _settingControl = new SfgListViewSettingUControl();

        public SfgListViewSettingEditorUControl()
        {
            var panel = new DockPanel();
            var header = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(8, 8, 8, 0) };
            header.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Name"));
            DockPanel.SetDock(header, Dock.Top);
            panel.Children.Add(header);
            panel.Children.Add(_settingControl);
            Content = panel;
            _settingControl.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => SettingChanged?.Invoke(this, EventArgs.Empty)));
        }

        public event EventHandler SettingChanged;

        public IBusinessLayer BusinessLayer { get; private set; }

        public object Control => this;

        public ISetting Setting => _settingControl.Setting;

        public void Initialize(IBusinessLayer businessLayer, ISetting setting)
        {
            BusinessLayer = businessLayer;
            _settingControl.Setting = setting as SfgListViewSetting;
            DataContext = setting;
        }
    }
}
