/*
 * Registers an attached string property that gives any element a help topic id, with a default of
 * null. The static get and set pair reads and writes it from code and XAML.
 */
using System.Windows;

namespace Obsalin.NETClient.Common.Controls.AttachedProperties
{
    public static class ContextHelpAttachedProperties
    {
        /// <summary>
        /// Id of the help topic shown as context help of an element.
        /// </summary>
        public static readonly DependencyProperty AppTopicIdProperty =
            DependencyProperty.RegisterAttached("AppTopicId", typeof(string), typeof(ContextHelpAttachedProperties), new PropertyMetadata(null));

        /// <summary>
        /// A null element yields null, the same result as an element that has no topic set.
        /// </summary>
        public static string GetAppTopicId(DependencyObject element)
        {
            return element == null ? null : (string)element.GetValue(AppTopicIdProperty);
        }

        public static void SetAppTopicId(DependencyObject element, string value)
        {
            element.SetValue(AppTopicIdProperty, value);
        }
    }
}
