/*
 * A template-driven control that exposes two dependency properties for its style: the text naming
 * where an option's value comes from, and whether that source may be deleted.
 */
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls
{
  public class OptionSourceControl : Control
  {
    static OptionSourceControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof (OptionSourceControl), new FrameworkPropertyMetadata(typeof (OptionSourceControl)));
      IsTabStopProperty.OverrideMetadata(typeof(OptionSourceControl), new FrameworkPropertyMetadata(false));
    }

    /// <summary>
    /// Defaults to null until a value is set or bound.
    /// </summary>
    public static readonly DependencyProperty OptionSourceTextProperty =
      DependencyProperty.Register("OptionSourceText", typeof(string), typeof(OptionSourceControl), new PropertyMetadata(null));
    public string OptionSourceText
    {
      get { return (string)GetValue(OptionSourceTextProperty); }
      set { SetValue(OptionSourceTextProperty, value); }
    }

    /// <summary>
    /// Defaults to false; this class only stores the flag and takes no action on it.
    /// </summary>
    public static readonly DependencyProperty IsDeletableProperty =
      DependencyProperty.Register("IsDeletable", typeof(bool), typeof(OptionSourceControl), new PropertyMetadata(false));
    public bool IsDeletable
    {
      get { return (bool)GetValue(IsDeletableProperty); }
      set { SetValue(IsDeletableProperty, value); }
    }
  }
}
