using System.Windows;

namespace Obsalin.NETClient.Controls.Common.AttachedProperties
{
    /// <summary>
    /// Attached properties for editable texts: IsInEditMode marks an element or data item whose
    /// text is being edited (an <see cref="UControls.EditableTextBlock"/> bound to it shows its editor).
    /// </summary>
    public static class TextAttachedProperties
    {
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.RegisterAttached("IsInEditMode", typeof(bool), typeof(TextAttachedProperties),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static bool GetIsInEditMode(DependencyObject element)
        {
            return (bool)element.GetValue(IsInEditModeProperty);
        }

        public static void SetIsInEditMode(DependencyObject element, bool value)
        {
            element.SetValue(IsInEditModeProperty, value);
        }
    }
}
