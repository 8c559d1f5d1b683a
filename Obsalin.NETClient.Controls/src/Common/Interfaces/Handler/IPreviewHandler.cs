/*
 * Declares a preview handler. It reports through a bool whether it can show given preview data,
 * shows that data, returns an information string about it, and closes the preview. It exposes a
 * title, an icon and a control, and it notifies property changes and can be disposed.
 */
using Obsalin.NETClient.Common.Interfaces.Business;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using Obsalin.NETClient.Controls.Common.Interfaces.Containers;
using Obsalin.NETClient.Controls.Common.Interfaces.Wrapper;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Handler
{
    public interface IPreviewHandler : INotifyPropertyChanged, IDisposable
    {
        string Title { get; }

        ImageSource Icon { get; }

        /// <summary>
        /// Settable here, while IPreviewContainer exposes PreviewHandler back, so a handler and its
        /// container can reference each other in both directions.
        /// </summary>
        IPreviewContainer PreviewContainer { get; set; }

        Control Control { get; }

        IBusinessLayer BusinessLayer { get; set; }

        bool CanShowPreviewFor(IPreviewDataWrapper previewData);

        void ShowPreviewFor(IPreviewDataWrapper previewData);

        string GetPreviewDataInformation(IPreviewDataWrapper previewData);

        void ClosePreview();
    }
}
