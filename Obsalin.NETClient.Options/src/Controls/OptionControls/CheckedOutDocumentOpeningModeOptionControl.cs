/*
 * Lookless control for choosing how a checked-out document is opened; its template is expected to
 * supply the three radio buttons named in its TemplatePart attributes.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    /// <summary>
    /// Control enabling to choose how a checked out document is opened
    /// </summary>
    [TemplatePart(Name = "PART_RadioButton_DisplayDlg", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_IsDocumentOpeningPurposeToEdit", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_IsDocumentOpeningPurposeToView", Type = typeof(RadioButton))]
    public class CheckedOutDocumentOpeningModeOptionControl : Control
    {
        static CheckedOutDocumentOpeningModeOptionControl()
        {
          // Without this override the control would keep Control's default style, which has no
          // template, and would show nothing. IsTabStop false sends focus straight to the inner
          // buttons.
          DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckedOutDocumentOpeningModeOptionControl), new FrameworkPropertyMetadata(typeof(CheckedOutDocumentOpeningModeOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(CheckedOutDocumentOpeningModeOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
