using System.Windows;

namespace Obsalin.NETClient.Controls.Settings
{
    /// <summary>
    /// Attached properties that mark an element (e.g. a list view column) whose layout is kept as a
    /// setting: the id of the setting and the name and description shown for it.
    /// </summary>
    public static class SettingsObserver
    {
        public static readonly DependencyProperty IDProperty =
            DependencyProperty.RegisterAttached("ID", typeof(string), typeof(SettingsObserver));

        public static readonly DependencyProperty SettingNameProperty =
            DependencyProperty.RegisterAttached("SettingName", typeof(string), typeof(SettingsObserver));

        public static readonly DependencyProperty SettingDescriptionProperty =
            DependencyProperty.RegisterAttached("SettingDescription", typeof(string), typeof(SettingsObserver));

        public static string GetID(DependencyObject element) => (string)element.GetValue(IDProperty);

        public static void SetID(DependencyObject element, string value) => element.SetValue(IDProperty, value);

        public static string GetSettingName(DependencyObject element) => (string)element.GetValue(SettingNameProperty);

        public static void SetSettingName(DependencyObject element, string value) => element.SetValue(SettingNameProperty, value);

        public static string GetSettingDescription(DependencyObject element) => (string)element.GetValue(SettingDescriptionProperty);

        public static void SetSettingDescription(DependencyObject element, string value) => element.SetValue(SettingDescriptionProperty, value);
    }
}
