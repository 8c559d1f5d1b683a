using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// Erweiterte Statische Helfer-Klasse für das Visual-Tree-API in Wpf.
    /// Its seems like that the pure Wpf-API has still no nice and smooth
    /// methods to find childs of certain type in the visual tree. Okay. Thanks IntelliSense!
    /// Same stuff with parents. In my opinion this is something like a very basic part of the Visual Tree
    /// API. Silly Microsoft! Generic Methods! More Generics! ;)
    /// </summary>
    public static class VisualTreeHelperEx
    {
        /// <summary>
        /// Sucht die visuellen Kindelemente der angegebenen visuelle in dem Tree nach
        /// dem angegebenen Typ und gibt das erste gefundene zurück.
        /// </summary>
        /// <typeparam name="T">Typ der gesucht wird</typeparam>
        /// <param name="visual">Visuelle von aus gesucht wird</param>
        /// <returns>Das erste gefundene Element des Types</returns>
        public static T FindVisualChild<T>(Visual visual) where T : Visual
        {
            if (visual != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
                {
                    var child = (Visual)VisualTreeHelper.GetChild(visual, i);
                    if (child != null)
                    {
                        var correctlyTyped = child as T;

                        if (correctlyTyped != null)
                        {
                            return correctlyTyped;
                        }

                        T descendent = FindVisualChild<T>(child);
                        if (descendent != null)
                        {
                            return descendent;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sucht anhand der angegebenen UI-Element im Visual Tree bis zur Wurzel nach
        /// dem ersten Visual mit dem angegebenen Typ und gibt das zurück. Sollte der Typ
        /// nirgends im Visual Tree bis zur Wurzel vorkommen wird <c>null</c> zurück gegeben.
        /// </summary>
        /// <typeparam name="T">Visuelles Element, nach dem gesucht wird.</typeparam>
        /// <param name="element">UI-Element, bei dem die Suche beginnen soll.</param>
        /// <returns>Das erste gefundene Elternteil des angegebenen Types.</returns>
        public static T FindVisualParent<T>(Visual element)
            where T : Visual
        {
            Visual currentElement = element;
            for (; currentElement != null; currentElement = VisualTreeHelper.GetParent(currentElement) as UIElement)
            {
                var correctlyTyped = currentElement as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
            }
            return null;
        }

        /// <summary>
        /// Sucht im VisualTree nach dem angegebenen Typ und liefert die Visual-Instanz zurück, welche diesen
        /// Typ hat. Sollte das angegebenen Element oder eines seiner Eltern-Elemente angegebene
        /// Element <code>stopAt</code> sein wird die Suche abgebrochen und <c>Null</c> zurück gegeben.
        /// Sollte es kein Element mit dem gewünschten Typs geben wird ebenfalls <c>Null</c> zurück
        /// gegeben.
        /// </summary>
        /// <typeparam name="T">Typ des Elements, welches gesucht wird. Es muss von <see cref="Visual"/>
        /// erben.</typeparam>
        /// <param name="element"><see cref="Visual"/>, von welchem aus die geparente Struktur
        /// durchsucht wird</param>
        /// <param name="stopAt">Element, ab dem die Suche abgebrochen wird. Darf ein gültiger Verweis
        /// sein.</param>
        /// <returns>Das gefundene Element vom gewünschten Typ.</returns>
        /// <LastEdit>27.02.2014</LastEdit>
        public static T FindVisualParent<T>(Visual element, object stopAt)
            where T : Visual
        {
            Visual currentElement = element;
            for (; currentElement != null && currentElement != stopAt;
                currentElement = VisualTreeHelper.GetParent(currentElement) as UIElement)
            {
                var correctlyTyped = currentElement as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }
            }
            return null;
        }

        /// <summary>
        /// Sucht nach der übergebenen einem Element im Visual-Tree das der Typ
        /// <see cref="TreeViewItem"/> ist.
        /// Dies kann für Bindings an ein Cell angewendet werden.
        /// </summary>
        /// <param name="element">Element das gesucht werden soll.</param>
        /// <param name="doEvents">Das Dispatcher-Event aufgerufen werden soll</param>
        /// <returns>Das TreeViewItem Element</returns>
        public static TreeViewItem GetTreeViewItemFromElement(this object element, bool doEvents = true)
        {
            var currentElement = element as FrameworkElement;
            TreeViewItem item = null;
            if (currentElement != null)
            {
                while (currentElement != null && VisualTreeHelper.GetParent(currentElement) != null)
                {
                    currentElement = VisualTreeHelper.GetParent(currentElement) as FrameworkElement;
                    item = currentElement as TreeViewItem;
                    if (doEvents)
                    {
                        DispatcherHelper.DoEvents();
                    }
                    if (item != null)
                    {
                        break;
                    }
                }
            }
            return item;
        }

        public static ScrollViewer GetScrollViewerOf(DependencyObject currentVisualElement)
        {
            ScrollViewer scrollViewer = null;
            if (currentVisualElement != null)
            {
                if (currentVisualElement is ScrollViewer)
                {
                    scrollViewer = currentVisualElement as ScrollViewer;
                }
                else
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(currentVisualElement); i++)
                    {
                        scrollViewer = GetScrollViewerOf(VisualTreeHelper.GetChild(currentVisualElement, i));
                        if (scrollViewer != null)
                        {
                            break;
                        }
                    }
                }
            }
            return scrollViewer;
        }
    }
}
