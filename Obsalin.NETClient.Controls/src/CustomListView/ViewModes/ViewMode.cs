using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Controls.CustomListView.ViewModes
{
    /// <summary>
    /// A named view (e.g. details, tiles) the user can switch the <see cref="SfgListView"/> to.
    /// </summary>
    public class ViewMode : DependencyObject
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(ViewMode));

        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(ViewBase), typeof(ViewMode));

        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(ViewMode));

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public ViewBase View
        {
            get { return (ViewBase)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        /// <summary>
        /// Shows the list view in this view mode.
        /// </summary>
        public virtual void ApplyTo(SfgListView listView)
        {
            listView.View = View;
            if (ItemContainerStyle != null)
            {
                listView.ItemContainerStyle = ItemContainerStyle;
            }
        }
    }

    /// <summary>
    /// The view modes of a list view, as written in XAML.
    /// </summary>
    public class ViewModeCollection : Collection<ViewMode>
    {
    }
}
