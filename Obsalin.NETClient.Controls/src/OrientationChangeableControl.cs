/*
 * Lays out two visuals separated by a GridSplitter, switchable between a horizontal (left/right)
 * and a vertical (top/bottom) arrangement, with a toggle button that flips a collapsed flag. Size
 * is kept in two linked pairs: LeftWidth with UncollapsedLeftWidth, and TopHeight with
 * UncollapsedTopHeight. While the control is not collapsed, a change to either member of a pair is
 * copied into the other, and the content presenters' size-changed handlers feed the rendered size
 * back into LeftWidth or TopHeight. OnApplyTemplate unhooks handlers from the previous template's
 * parts, looks up the named parts, hooks handlers onto them and restores the remembered size.
 * Property changes and completed splitter drags are re-raised as plain CLR events carrying empty
 * arguments.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;

namespace Obsalin.NETClient.Controls
{
    /// <summary>
    /// Each named part is optional at run time: GetInnerElementReferences looks them up with "as",
    /// and AddEventHandlers skips any part that is null or of the wrong type.
    /// </summary>
    [TemplatePart(Name = "PART_CollapseToggleButton", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "PART_GridSplitter", Type = typeof(GridSplitter))]
    [TemplatePart(Name = "PART_LeftContentPresenter", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PART_TopContentPresenter", Type = typeof(ContentPresenter))]
    public class OrientationChangeableControl : Control
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to false, and its callback only raises IsCollapsedChanged. While it is true,
        /// LeftWidth and TopHeight changes are no longer copied into the remembered sizes, so those
        /// sizes survive a collapse.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(OrientationChangeableControl), new PropertyMetadata(false, IsCollapsed_Changed));

        /// <summary>
        /// Defaults to Horizontal. Its callback only raises OrientationChanged, so the size for the
        /// new orientation is not restored until OnApplyTemplate runs again.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(OrientationChangeableControl), new PropertyMetadata(Orientation.Horizontal, Orientation_Changed));

        /// <summary>
        /// Typed as Visual rather than object, so only visual elements can be assigned, not plain
        /// data.
        /// </summary>
        public static readonly DependencyProperty TopLeftContentProperty =
            DependencyProperty.Register("TopLeftContent", typeof(Visual), typeof(OrientationChangeableControl), new PropertyMetadata(null));

        public static readonly DependencyProperty BottomRightContentProperty =
            DependencyProperty.Register("BottomRightContent", typeof(Visual), typeof(OrientationChangeableControl), new PropertyMetadata(null));

        /// <summary>
        /// This style and VerticalToggleButtonStyle are never applied by code here; only the
        /// template can use them.
        /// </summary>
        public static readonly DependencyProperty HorizontalToggleButtonStyleProperty =
            DependencyProperty.Register("HorizontalToggleButtonStyle", typeof(Style), typeof(OrientationChangeableControl), new PropertyMetadata(null));

        public static readonly DependencyProperty VerticalToggleButtonStyleProperty =
            DependencyProperty.Register("VerticalToggleButtonStyle", typeof(Style), typeof(OrientationChangeableControl), new PropertyMetadata(null));

        public static readonly DependencyProperty GridSplitterStyleProperty =
            DependencyProperty.Register("GridSplitterStyle", typeof(Style), typeof(OrientationChangeableControl), new PropertyMetadata(null));

        public static readonly DependencyProperty CollapsedTextProperty =
            DependencyProperty.Register("CollapsedText", typeof(string), typeof(OrientationChangeableControl), new PropertyMetadata(null));

        /// <summary>
        /// The remembered left width in pixels, default 0. Setting it while expanded pushes it into
        /// LeftWidth; for example, setting 250 while LeftWidth is 200 makes LeftWidth a 250-pixel
        /// length.
        /// </summary>
        public static readonly DependencyProperty UncollapsedLeftWidthProperty =
            DependencyProperty.Register("UncollapsedLeftWidth", typeof(double), typeof(OrientationChangeableControl), new PropertyMetadata((double)0, UncollapsedLeftWidth_Changed));

        /// <summary>
        /// Only the numeric Value of this GridLength is copied into UncollapsedLeftWidth, and its
        /// unit type is ignored, so a 2* length would be stored as 2.
        /// </summary>
        public static readonly DependencyProperty LeftWidthProperty =
            DependencyProperty.Register("LeftWidth", typeof(GridLength), typeof(OrientationChangeableControl), new PropertyMetadata(new GridLength(), LeftWidth_Changed));

        /// <summary>
        /// Neither this nor RightMinWidth is checked in code here; both are plain values for the
        /// template to bind to.
        /// </summary>
        public static readonly DependencyProperty LeftMinWidthProperty =
            DependencyProperty.Register("LeftMinWidth", typeof(double), typeof(OrientationChangeableControl), new PropertyMetadata((double)0));

        public static readonly DependencyProperty RightMinWidthProperty =
            DependencyProperty.Register("RightMinWidth", typeof(double), typeof(OrientationChangeableControl), new PropertyMetadata((double)0));

        /// <summary>
        /// Vertical counterpart of UncollapsedLeftWidth, linked to TopHeight by the same rules.
        /// </summary>
        public static readonly DependencyProperty UncollapsedTopHeightProperty =
            DependencyProperty.Register("UncollapsedTopHeight", typeof(double), typeof(OrientationChangeableControl), new PropertyMetadata((double)0, UncollapsedTopHeight_Changed));

        public static readonly DependencyProperty TopHeightProperty =
            DependencyProperty.Register("TopHeight", typeof(GridLength), typeof(OrientationChangeableControl), new PropertyMetadata(new GridLength(), TopHeight_Changed));

        /// <summary>
        /// Like LeftMinWidth, this and BottomMinHeight are not enforced in code here.
        /// </summary>
        public static readonly DependencyProperty TopMinHeightProperty =
            DependencyProperty.Register("TopMinHeight", typeof(double), typeof(OrientationChangeableControl), new PropertyMetadata((double)0));

        public static readonly DependencyProperty BottomMinHeightProperty =
            DependencyProperty.Register("BottomMinHeight", typeof(double), typeof(OrientationChangeableControl), new PropertyMetadata((double)0));
        #endregion Dependency Properties

        #region ValueChangedEventHandlers

        public event EventHandler<EventArgs> OrientationChanged;

        public event EventHandler<EventArgs> IsCollapsedChanged;

        /// <summary>
        /// Fires on every LeftWidth change, including the ones written by the presenter's
        /// size-changed handler during layout, so it can fire many times while the splitter moves.
        /// </summary>
        public event EventHandler<EventArgs> LeftWidthChanged;

        public event EventHandler<EventArgs> TopHeightChanged;

        /// <summary>
        /// Unlike the width and height events, this fires once per finished, non-canceled splitter
        /// drag, which makes it the coarser signal for reacting to a user resize.
        /// </summary>
        public event EventHandler<EventArgs> GridSplitterDragged;
        #endregion ValueChangedEventHandlers

        #region Properties

        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        public bool IsCollapsed
        {
            get
            {
                return (bool)GetValue(IsCollapsedProperty);
            }
            set
            {
                SetValue(IsCollapsedProperty, value);
            }
        }

        public Visual BottomRightContent
        {
            get
            {
                return (Visual)GetValue(BottomRightContentProperty);
            }
            set
            {
                SetValue(BottomRightContentProperty, value);
            }
        }

        public Visual TopLeftContent
        {
            get
            {
                return (Visual)GetValue(TopLeftContentProperty);
            }
            set
            {
                SetValue(TopLeftContentProperty, value);
            }
        }

        public Style HorizontalToggleButtonStyle
        {
            get
            {
                return (Style)GetValue(HorizontalToggleButtonStyleProperty);
            }
            set
            {
                SetValue(HorizontalToggleButtonStyleProperty, value);
            }
        }

        public Style VerticalToggleButtonStyle
        {
            get
            {
                return (Style)GetValue(VerticalToggleButtonStyleProperty);
            }
            set
            {
                SetValue(VerticalToggleButtonStyleProperty, value);
            }
        }

        public Style GridSplitterStyle
        {
            get
            {
                return (Style)GetValue(GridSplitterStyleProperty);
            }
            set
            {
                SetValue(GridSplitterStyleProperty, value);
            }
        }

        public string CollapsedText
        {
            get
            {
                return (string)GetValue(CollapsedTextProperty);
            }
            set
            {
                SetValue(CollapsedTextProperty, value);
            }
        }

        public double UncollapsedLeftWidth
        {
            get
            {
                return (double)GetValue(UncollapsedLeftWidthProperty);
            }
            set
            {
                SetValue(UncollapsedLeftWidthProperty, value);
            }
        }

        public GridLength LeftWidth
        {
            get
            {
                return (GridLength)GetValue(LeftWidthProperty);
            }
            set
            {
                SetValue(LeftWidthProperty, value);
            }
        }

        public double LeftMinWidth
        {
            get
            {
                return (double)GetValue(LeftMinWidthProperty);
            }
            set
            {
                SetValue(LeftMinWidthProperty, value);
            }
        }

        public double RightMinWidth
        {
            get
            {
                return (double)GetValue(RightMinWidthProperty);
            }
            set
            {
                SetValue(RightMinWidthProperty, value);
            }
        }

        public double UncollapsedTopHeight
        {
            get
            {
                return (double)GetValue(UncollapsedTopHeightProperty);
            }
            set
            {
                SetValue(UncollapsedTopHeightProperty, value);
            }
        }

        public GridLength TopHeight
        {
            get
            {
                return (GridLength)GetValue(TopHeightProperty);
            }
            set
            {
                SetValue(TopHeightProperty, value);
            }
        }

        public double TopMinHeight
        {
            get
            {
                return (double)GetValue(TopMinHeightProperty);
            }
            set
            {
                SetValue(TopMinHeightProperty, value);
            }
        }

        public double BottomMinHeight
        {
            get
            {
                return (double)GetValue(BottomMinHeightProperty);
            }
            set
            {
                SetValue(BottomMinHeightProperty, value);
            }
        }
        #endregion Properties

        #region Fields

        /// <summary>
        /// These fields hold the parts found by the last OnApplyTemplate, or null where a part is
        /// missing. RemoveEventHandlers relies on them to detach from the old parts before they are
        /// replaced.
        /// </summary>
        private ToggleButton _collapseToggleButton;
        private GridSplitter _gridSplitter;
        private ContentPresenter _leftContentPresenter;
        private ContentPresenter _topContentPresenter;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// The default style key lets WPF find this type's theme style. IsTabStop is set to false
        /// so keyboard navigation skips the control itself, while the parts inside it can still
        /// take focus.
        /// </summary>
        static OrientationChangeableControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OrientationChangeableControl),
                                                     new FrameworkPropertyMetadata(typeof(OrientationChangeableControl)));

            IsTabStopProperty.OverrideMetadata(typeof(OrientationChangeableControl),
                                               new FrameworkPropertyMetadata(false));
        }
        #endregion Constructors

        #region Methods override

        /// <summary>
        /// The order matters: detach from the old parts, let the base build the new visual tree,
        /// find the new parts, then attach to them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                // This has to run before the fields are overwritten; otherwise the old parts would
                // keep handlers pointing at this control.
                RemoveEventHandlers();
                base.OnApplyTemplate();
                GetInnerElementReferences();
                AddEventHandlers();

                // When expanded, the remembered size becomes the live size. For example, an
                // UncollapsedLeftWidth of 300 sets LeftWidth to a 300-pixel length;
                // LeftWidth_Changed then writes 300 back, and since the value is unchanged WPF
                // raises no further callback. When collapsed, the sizes are left as they are.
                if (!IsCollapsed)
                {
                    if (Orientation == Orientation.Horizontal)
                    {
                        LeftWidth = new GridLength(UncollapsedLeftWidth);
                    }
                    else if (Orientation == Orientation.Vertical)
                    {
                        TopHeight = new GridLength(UncollapsedTopHeight);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failure partway through can leave
                // some parts without handlers.
                this.LogError("An error occured while applying template on OrientationChangeableControl: ", ex);
            }
        }
        #endregion Methods override

        #region Methods

        /// <summary>
        /// FindName searches the applied template with this control as the templated parent. If
        /// Template is null, the fields keep the references from the previous template.
        /// </summary>
        private void GetInnerElementReferences()
        {
            if (Template != null)
            {
                _collapseToggleButton = Template.FindName("PART_CollapseToggleButton", this) as ToggleButton;
                _gridSplitter         = Template.FindName("PART_GridSplitter", this) as GridSplitter;
                _leftContentPresenter = Template.FindName("PART_LeftContentPresenter", this) as ContentPresenter;
                _topContentPresenter  = Template.FindName("PART_TopContentPresenter", this) as ContentPresenter;
            }
        }

        /// <summary>
        /// Removing each handler before adding it keeps at most one subscription per part, even if
        /// this runs twice against the same part.
        /// </summary>
        private void AddEventHandlers()
        {
            if (_collapseToggleButton != null)
            {
                _collapseToggleButton.Click -= CollapseToggleButton_Click;
                _collapseToggleButton.Click += CollapseToggleButton_Click;
            }
            if (_gridSplitter != null)
            {
                _gridSplitter.DragCompleted -= GridSplitter_DragCompleted;
                _gridSplitter.DragCompleted += GridSplitter_DragCompleted;
            }
            if (_leftContentPresenter != null)
            {
                _leftContentPresenter.SizeChanged -= LeftContentPresenter_SizeChanged;
                _leftContentPresenter.SizeChanged += LeftContentPresenter_SizeChanged;
            }
            if (_topContentPresenter != null)
            {
                _topContentPresenter.SizeChanged -= TopContentPresenter_SizeChanged;
                _topContentPresenter.SizeChanged += TopContentPresenter_SizeChanged;
            }
        }

        private void RemoveEventHandlers()
        {
            if (_collapseToggleButton != null)
            {
                _collapseToggleButton.Click -= CollapseToggleButton_Click;
            }
            if (_gridSplitter != null)
            {
                _gridSplitter.DragCompleted -= GridSplitter_DragCompleted;
            }
            if (_leftContentPresenter != null)
            {
                _leftContentPresenter.SizeChanged -= LeftContentPresenter_SizeChanged;
            }
            if (_topContentPresenter != null)
            {
                _topContentPresenter.SizeChanged -= TopContentPresenter_SizeChanged;
            }
        }

        /// <summary>
        /// Flips IsCollapsed from its own current value rather than reading the button's IsChecked
        /// state.
        /// </summary>
        private void CollapseToggleButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IsCollapsed = !IsCollapsed;
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while toggling IsCollapsed property of OrientationChangeableControl: ", ex);
            }
        }

        /// <summary>
        /// Canceled drags are ignored. Width and height changes during a drag already arrive
        /// through the size-changed handlers, so this only announces that the drag has finished.
        /// </summary>
        private void GridSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            try
            {
                if (e.Canceled == false)
                {
                    OnGridSplitterDragged(new EventArgs());
                }
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while handling drag completeted event in OrientationChangeableControl: ", ex);
            }
        }

        /// <summary>
        /// This is how a splitter drag or a layout change becomes LeftWidth. It also runs while
        /// collapsed, but then LeftWidth_Changed leaves UncollapsedLeftWidth untouched.
        /// </summary>
        private void LeftContentPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                LeftWidth = new GridLength(_leftContentPresenter.ActualWidth);
            }
            catch (Exception ex)
            {
                this.LogError("An error occured while updating left width: ", ex);
            }
        }

        /// <summary>
        /// Vertical twin of the left handler, feeding the presenter's ActualHeight into TopHeight.
        /// </summary>
        private void TopContentPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                TopHeight = new GridLength(_topContentPresenter.ActualHeight);
            }
            catch (Exception ex)
            {
                this.LogDebug("An error occured while updating top height: ", ex);
            }
        }

        /// <summary>
        /// WPF calls the static callback with the object whose value changed; the cast guard skips
        /// any other type.
        /// </summary>
        private static void IsCollapsed_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                OrientationChangeableControl control = dependencyObject as OrientationChangeableControl;
                if (control != null)
                {
                    control.OnIsCollapsedChanged(new EventArgs());
                }
            }
            catch (Exception ex)
            {
                typeof(OrientationChangeableControl).LogError("An error occured while handling IsCollapsed changed event: ", ex);
            }
        }

        private static void Orientation_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                OrientationChangeableControl control = dependencyObject as OrientationChangeableControl;
                if (control != null)
                {
                    control.OnOrientationChanged(new EventArgs());
                }
            }
            catch (Exception ex)
            {
                typeof(OrientationChangeableControl).LogError("An error occured while handling Orientation changed event: ", ex);
            }
        }

        /// <summary>
        /// While expanded, the new width is stored as the remembered width, and LeftWidthChanged is
        /// raised in both states. For example, a drag that leaves the left presenter at 180 wide
        /// sets LeftWidth to 180, and UncollapsedLeftWidth follows to 180.
        /// </summary>
        private static void LeftWidth_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                OrientationChangeableControl control = dependencyObject as OrientationChangeableControl;
                if (control != null)
                {
                    if (!control.IsCollapsed)
                    {
                        // Assigning here triggers UncollapsedLeftWidth_Changed, which finds the
                        // two values equal and makes no further change, so the pair never loops.
                        control.UncollapsedLeftWidth = control.LeftWidth.Value;
                    }
                    control.OnLeftWidthChanged(new EventArgs());
                }
            }
            catch (Exception ex)
            {
                typeof(OrientationChangeableControl).LogDebug("An error occured while handling left width changed event: ", ex);
            }
        }

        /// <summary>
        /// Same rules as LeftWidth_Changed, applied to the vertical pair.
        /// </summary>
        private static void TopHeight_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                OrientationChangeableControl control = dependencyObject as OrientationChangeableControl;
                if (control != null)
                {
                    if (!control.IsCollapsed)
                    {
                        control.UncollapsedTopHeight = control.TopHeight.Value;
                    }
                    control.OnTopHeightChanged(new EventArgs());
                }
            }
            catch (Exception ex)
            {
                typeof(OrientationChangeableControl).LogDebug("An error occured while handling top height changed event: ", ex);
            }
        }

        /// <summary>
        /// Pushes the remembered width into LeftWidth only while expanded and only when the two
        /// differ, which ends the LeftWidth to UncollapsedLeftWidth round trip after one step.
        /// While collapsed, the new value is just stored until OnApplyTemplate restores it.
        /// </summary>
        private static void UncollapsedLeftWidth_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                OrientationChangeableControl control = dependencyObject as OrientationChangeableControl;
                if (control != null && control.IsCollapsed == false)
                {
                    // object.Equals boxes both doubles and compares their values, so 250.0 and
                    // 250.0 match and no new GridLength is written.
                    if (object.Equals(control.LeftWidth.Value, control.UncollapsedLeftWidth) == false)
                    {
                        control.LeftWidth = new GridLength(control.UncollapsedLeftWidth);
                    }
                }
            }
            catch (Exception ex)
            {
                typeof(OrientationChangeableControl).LogDebug("An error occured while handling uncollapsed left width changed event: ", ex);
            }
        }

        /// <summary>
        /// Vertical counterpart of UncollapsedLeftWidth_Changed, with the same collapsed check and
        /// equality guard.
        /// </summary>
        private static void UncollapsedTopHeight_Changed(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                OrientationChangeableControl control = dependencyObject as OrientationChangeableControl;
                if (control != null && control.IsCollapsed == false)
                {
                    if (object.Equals(control.TopHeight.Value, control.UncollapsedTopHeight) == false)
                    {
                        control.TopHeight = new GridLength(control.UncollapsedTopHeight);
                    }
                }
            }
            catch (Exception ex)
            {
                typeof(OrientationChangeableControl).LogDebug("An error occured while handling uncollapsed top height changed event: ", ex);
            }
        }

        #endregion Methods

        #region ValueChangedEventInvokers

        /// <summary>
        /// Raises the event only if a handler is attached; each of these invokers passes this
        /// control as the sender.
        /// </summary>
        private void OnIsCollapsedChanged(EventArgs e)
        {
            if (IsCollapsedChanged != null)
            {
                IsCollapsedChanged(this, e);
            }
        }

        private void OnOrientationChanged(EventArgs e)
        {
            if (OrientationChanged != null)
            {
                OrientationChanged(this, e);
            }
        }

        private void OnLeftWidthChanged(EventArgs e)
        {
            if (LeftWidthChanged != null)
            {
                LeftWidthChanged(this, e);
            }
        }

        private void OnTopHeightChanged(EventArgs e)
        {
            if (TopHeightChanged != null)
            {
                TopHeightChanged(this, e);
            }
        }

        /// <summary>
        /// Called only from GridSplitter_DragCompleted after a drag that was not canceled.
        /// </summary>
        private void OnGridSplitterDragged(EventArgs e)
        {
            if (GridSplitterDragged != null)
            {
                GridSplitterDragged(this, e);
            }
        }
        #endregion ValueChangedEventInvokers
    }
}
