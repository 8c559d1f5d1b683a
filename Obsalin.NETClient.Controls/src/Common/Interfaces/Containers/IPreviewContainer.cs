/*
 * Declares the contract for a preview container. It exposes a preview handler and a WPF control,
 * and offers operations to attach, detach and hide a preview, show or hide a titled message, and
 * start or stop a loading animation, along with disposal and property-change notification.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Obsalin.NETClient.Controls.Common.Interfaces.Handler;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Containers
{
    public interface IPreviewContainer : IDisposable, INotifyPropertyChanged
    {
        bool IsDisposed { get; }
        IPreviewHandler PreviewHandler { get; }
        Control Control { get; }

        void AttachPreview();

        void DetachPreview();

        void HidePreview();

        void ShowMessage(string title, string message);

        void HideMessage();

        void StartLoadingPreviewAnimation();
        void StopLoadingPreviewAnimation();
    }
}
