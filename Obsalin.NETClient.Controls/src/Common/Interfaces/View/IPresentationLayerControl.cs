/*
 * Contract for a control that receives its control unit through a write-only property and can take
 * focus.
 */
using Obsalin.NETClient.Controls.Interfaces;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
  public interface IPresentationLayerControl
  {
    IPresentationLayerControlUnit PresentationLayerControlUnit { set; }

    void Focus();
  }
}
