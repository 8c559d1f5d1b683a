/*
 * Lookless control for choosing the mail archiving mode. Its template is expected to provide the
 * five radio buttons named in the TemplatePart attributes, and it has no code beyond style setup.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.Controls.OptionControls
{
    /// <summary>
    /// Control enabling to choose MailArchivingMode
    /// </summary>
    [TemplatePart(Name = "PART_RadioButton_DisplayQueryDlg", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_ArchiveOnlyMail", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_ArchiveMailAndAttachments", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_ArchiveSeparatelyMailAndAttachments", Type = typeof(RadioButton))]
    [TemplatePart(Name = "PART_RadioButton_ArchiveOnlyMailAttachments", Type = typeof(RadioButton))]
    public class MailArchivingModeOptionControl : Control
    {
        static MailArchivingModeOptionControl()
        {
          // The type-keyed default style makes WPF apply the theme template for this class.
          // IsTabStop false lets Tab move straight to the radio buttons instead of stopping on the
          // container.
          DefaultStyleKeyProperty.OverrideMetadata(typeof(MailArchivingModeOptionControl), new FrameworkPropertyMetadata(typeof(MailArchivingModeOptionControl)));
      IsTabStopProperty.OverrideMetadata(typeof(MailArchivingModeOptionControl), new FrameworkPropertyMetadata(false));
        }
    }
}
