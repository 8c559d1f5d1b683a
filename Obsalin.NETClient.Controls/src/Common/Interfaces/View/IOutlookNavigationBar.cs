/*
 * Contract for a navigation bar that exposes its selected section, raises routed events when the
 * selection changes or a section is chosen, and accepts a business layer through a write-only
 * property.
 */
using System.Windows;

using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
  public interface IOutlookNavigationBar
  {
    event RoutedEventHandler SelectedSectionChanged;
    event RoutedEventHandler SectionSelected;
    OBSALINOutlookBarSections SelectedSection { get; set; }
    IBusinessLayer BusinessLayer { set; }    
  }
}
