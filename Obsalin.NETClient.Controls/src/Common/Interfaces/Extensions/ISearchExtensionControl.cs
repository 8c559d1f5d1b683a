/*
 * Declares a disposable extension control that is identified by a Guid and exposes a header
 * string, an image icon and a disposal flag.
 */
using System;
using System.Windows.Media;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Extensions
{
    public interface ISearchExtensionControl : IDisposable
    {
        bool IsDisposed { get; }
        Guid ID { get; }

        string Header { get; }

        ImageSource Icon { get; }
    }
}
