using System;
using System.ComponentModel;
using System.Windows;

namespace Obsalin.NETClient.Common.Interfaces.Manager
{
    /// <summary>
    /// Interface IWindowStateManager
    /// </summary>
    public interface IWindowStateManager : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        ///   Gets if the manager is alread disposed
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        ///   Gets if the manager is alread initialized
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Gets the window states root registry key.
        /// </summary>
        /// <value>The window states root registry key.</value>
        string WindowsStateRootRegistryKey { get; }

        /// <summary>
        /// Initializes the specified window states root registry key.
        /// </summary>
        /// <param name="windowsStateRootRegistryKey">The window states root registry key.</param>
        void Initialize(string windowsStateRootRegistryKey);

        /// <summary>
        ///   Registry the window
        /// </summary>
        /// <param name="window">The window</param>
        void Register(Window window);
    }
}
