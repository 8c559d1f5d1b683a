/*
 * Draws a watermark over a FrameworkElement as an adorner on that element's adorner layer.
 * Attaching hooks Loaded and Unloaded, then lets the subclass subscribe its own triggers. On a
 * visible Loaded, a UIElementAdorner wrapping the content from ConstructWatermark becomes
 * DisplayedAdorner, and the subclass's UpdateAdorner decides whether it is on the layer. Unloading
 * and detaching remove the adorner and clear it, a visibility change rebuilds it, and changing
 * Watermark replaces an existing one. DisplayedAdorner is the shared state, and it stays null
 * until the element has been loaded while visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Interactivity;
using Obsalin.NETClient.Controls.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Behaviors
{
    public abstract class WatermarkBaseBehavior<T> : Behavior<T> where T : FrameworkElement
    {
        #region Public Dependency Properties

        /// <summary>
        /// Accepts a string, a UIElement or any other object, and ConstructWatermark picks the
        /// visual by that runtime type.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark",
                typeof(Object),
                typeof(WatermarkBaseBehavior<T>),
                new PropertyMetadata(null, Watermark_PropertyChangedCallback));

        /// <summary>
        /// Applies only to the TextBlock built for a string watermark.
        /// </summary>
        public static readonly DependencyProperty WatermarkStyleProperty =
            DependencyProperty.Register("WatermarkStyle",
                typeof(Style),
                typeof(WatermarkBaseBehavior<T>),
                new PropertyMetadata(null));

        /// <summary>
        /// Applies only to the ContentPresenter built for watermarks that are neither strings nor
        /// UIElements, including null.
        /// </summary>
        public static readonly DependencyProperty WatermarkTemplateProperty =
            DependencyProperty.Register("WatermarkTemplate",
                typeof(DataTemplate),
                typeof(WatermarkBaseBehavior<T>),
                new PropertyMetadata(null));

        #endregion

        #region Public Properties

        public Object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public Style WatermarkStyle
        {
            get { return (Style)GetValue(WatermarkStyleProperty); }
            set { SetValue(WatermarkStyleProperty, value); }
        }

        public DataTemplate WatermarkTemplate
        {
            get { return (DataTemplate)GetValue(WatermarkTemplateProperty); }
            set { SetValue(WatermarkTemplateProperty, value); }
        }

        /// <summary>
        /// Null until a visible Loaded, and reset to null on Unloaded and on detaching. Subclasses
        /// read it in UpdateAdorner.
        /// </summary>
        public Adorner DisplayedAdorner { get; protected set; }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called from OnAttached after the Loaded and Unloaded hooks. Subclasses subscribe
        /// whatever events should trigger UpdateAdorner.
        /// </summary>
        protected abstract void AddEventHandlers();

        protected abstract void RemoveEventHandlers();

        /// <summary>
        /// Must show or hide DisplayedAdorner through AddAdorner and RemoveAdorner. It runs after
        /// every rebuild and from both update handlers below.
        /// </summary>
        protected abstract void UpdateAdorner();

        #endregion

        #region Overrides

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
            {
                AssociatedObject.Loaded += AssociatedObject_Loaded;
                AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            }

            AddEventHandlers();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject != null)
            {
                AssociatedObject.Loaded -= AssociatedObject_Loaded;
                AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
                // Removing a handler that was never added has no effect, so this is fine even if
                // the element was never loaded while hidden.
                AssociatedObject.IsVisibleChanged -= AssociatedObject_IsVisibleChanged;

                if (DisplayedAdorner != null)
                {
                    RemoveAdorner(DisplayedAdorner);
                }

                DisplayedAdorner = null;
            }

            RemoveEventHandlers();
        }

        #endregion

        #region Public Methods

        protected void AddAdorner(Adorner adorner)
        {
            // GetAdornerLayer returns null when no ancestor supplies an adorner layer, for
            // instance before the element is in a visual tree. In that case nothing is added.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(AssociatedObject);

            // The ContainsAdorner check keeps the same adorner from being added twice when
            // UpdateAdorner runs repeatedly while the watermark stays visible.
            if (adornerLayer != null && adorner != null && !ContainsAdorner(adorner))
            {
                adornerLayer.Add(adorner);
            }
        }

        protected bool ContainsAdorner(Adorner adorner)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(AssociatedObject);

            if (adornerLayer == null) return false;

            // GetAdorners returns null when the element has no adorners at all.
            Adorner[] adorners = adornerLayer.GetAdorners(AssociatedObject);
            if (adorners != null)
            {
                foreach (Adorner existingAdorner in adorners)
                {
                    if (existingAdorner == adorner) return true;
                }
            }

            return false;
        }

        protected void RemoveAdorner(Adorner adorner)
        {
            UIElement adornedElement = AssociatedObject;
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(adornedElement);

            if (adorner != null && adornerLayer != null)
            {
                Adorner[] adorners = adornerLayer.GetAdorners(adornedElement);

                if (adorners == null) return;

                // Walks backwards and removes every entry equal to the given adorner, so duplicate
                // entries are cleared as well.
                for (int i = adorners.Length - 1; i >= 0; i--)
                {
                    if (adorners[i].Equals(adorner))
                    {
                        adornerLayer.Remove(adorners[i]);
                    }
                }
            }
        }

        protected void UpdateAdornerEventHandler(object sender, EventArgs e)
        {
            UpdateAdorner();
        }

        protected void UpdateAdornerPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateAdorner();
        }

        #endregion

        #region Private Methods

        private UIElement ConstructWatermark()
        {
            FrameworkElement watermarkElement;

            // Binding to the behavior's own Watermark property keeps the shown text or content
            // tied to the current value.
            Binding watermarkeBinding = new Binding("Watermark") { Source = this };
            if (Watermark is String)
            {
                watermarkElement = new TextBlock { Style = WatermarkStyle };
                watermarkElement.SetBinding(TextBlock.TextProperty, watermarkeBinding);
            }
            else if (Watermark is UIElement)
            {
                // A UIElement watermark is used as it is, so WatermarkStyle and WatermarkTemplate
                // have no effect on it.
                return (UIElement)Watermark;
            }
            else
            {
                // A null Watermark also ends up here and yields a ContentPresenter with null
                // content.
                watermarkElement = new ContentPresenter { ContentTemplate = WatermarkTemplate };
                watermarkElement.SetBinding(ContentPresenter.ContentProperty, watermarkeBinding);
            }

            return watermarkElement;
        }

        #endregion

        #region Event Handlers

        private static void Watermark_PropertyChangedCallback(DependencyObject dpObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            WatermarkBaseBehavior<T> watermarkBase = dpObject as WatermarkBaseBehavior<T>;

            // Before the first visible Loaded there is nothing to replace, and Loaded will build
            // from whatever value is current by then.
            if (watermarkBase != null && watermarkBase.DisplayedAdorner != null)
            {
                watermarkBase.RemoveAdorner(watermarkBase.DisplayedAdorner);
                watermarkBase.DisplayedAdorner = new UIElementAdorner(watermarkBase.AssociatedObject, watermarkBase.ConstructWatermark());
                watermarkBase.UpdateAdorner();
            }
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // An element that is loaded while hidden defers building until it becomes visible.
            // Unsubscribing before subscribing leaves exactly one subscription across repeated
            // Loaded events.
            if (AssociatedObject != null && !AssociatedObject.IsVisible)
            {
                AssociatedObject.IsVisibleChanged -= AssociatedObject_IsVisibleChanged;
                AssociatedObject.IsVisibleChanged += AssociatedObject_IsVisibleChanged;
                return;
            }

            // A repeated Loaded reuses the existing adorner and only re-evaluates whether it is
            // shown.
            if (DisplayedAdorner == null)
            {
                DisplayedAdorner = new UIElementAdorner(AssociatedObject, ConstructWatermark());
            }

            UpdateAdorner();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.IsVisibleChanged -= AssociatedObject_IsVisibleChanged;
            }

            if (DisplayedAdorner != null)
            {
                RemoveAdorner(DisplayedAdorner);
            }

            DisplayedAdorner = null;
        }

        private void AssociatedObject_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DisplayedAdorner != null)
            {
                RemoveAdorner(DisplayedAdorner);
            }

            // On becoming hidden, the old adorner leaves the layer but stays in DisplayedAdorner.
            // On becoming visible, it is replaced by a freshly built one.
            if (AssociatedObject != null && AssociatedObject.IsVisible)
            {
                DisplayedAdorner = new UIElementAdorner(AssociatedObject, ConstructWatermark());
                UpdateAdorner();
            }
        }

        #endregion
    }
}
