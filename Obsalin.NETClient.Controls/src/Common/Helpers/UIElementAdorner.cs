/*
 * Hosts one UIElement as the visual content of a WPF adorner over another element. The constructor
 * registers the content as the adorner's only visual child. The measure and arrange overrides hand
 * the adorner's size straight to it, so the content is laid out over the whole adorner area.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// Generischer Handler der einen Adorner mit UIElement als Content direkt erstellt.
    /// Siehe Obsalin.NETClient.UndoFramework special für eine Idee.
    /// </summary>
    public class UIElementAdorner : Adorner
    {
        public  UIElementAdorner(UIElement adornedElement, UIElement contentElement) : base(adornedElement)
        {
            Content = contentElement;
            // Without AddVisualChild, GetVisualChild would return an element that is not linked
            // into the visual tree.
            AddVisualChild(contentElement);
        }

        public UIElement Content { get; set; }

        protected override Size MeasureOverride(Size constraint)
        {
            Content.Measure(constraint);
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Content.Arrange(new Rect(finalSize));
            return base.ArrangeOverride(finalSize);
        }

        protected override Visual GetVisualChild(int index)
        {
            return Content;
        }

        protected override int VisualChildrenCount => 1;
    }
}
