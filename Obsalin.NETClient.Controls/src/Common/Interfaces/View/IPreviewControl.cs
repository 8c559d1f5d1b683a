/*
 * Contract for a disposable preview control that reports property changes. It shows preview data
 * from a wrapper, can clear it, and returns a typed document preview handler.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Obsalin.NETClient.Controls.Common.Interfaces.Wrapper;

namespace Obsalin.NETClient.Controls.Common.Interfaces.View
{
  public interface IPreviewControl : IDisposable, INotifyPropertyChanged
  {
    int? MaxArchiveDocumentSizeInMBForPreview { get; set; }

    Visibility Visibility { get; set; }

    bool IsPreviewEnabled { get; set; }

    void ClearDocumentPreview();

    void ClearPreview();

    void ShowPreviewFor(IPreviewDataWrapper previewData);

    T GetDocumentPreviewHandler<T>();

    void Refresh();
  }
}
