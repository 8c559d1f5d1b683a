/*
 * Keeps the placement of registered windows (position, size, state) under a registry key per
 * window type: restored when the window is shown, saved when it closes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using Microsoft.Win32;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Manager;

namespace Obsalin.NETClient.Business.Manager
{
    public class WindowStateManager : IWindowStateManager
    {
        public bool IsDisposed { get; private set; }
        public bool IsInitialized { get; private set; }
        public string WindowsStateRootRegistryKey { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Initialize(string windowsStateRootRegistryKey)
        {
            if (string.IsNullOrEmpty(windowsStateRootRegistryKey))
            {
                throw new ArgumentNullException(nameof(windowsStateRootRegistryKey));
            }
            WindowsStateRootRegistryKey = windowsStateRootRegistryKey;
            IsInitialized = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsInitialized)));
        }

        public void Register(Window window)
        {
            // Before Initialize there is no root key, so windows registered then are neither
            // restored nor saved.
            if (window == null || !IsInitialized)
            {
                return;
            }
            // SourceInitialized fires before the window is first shown, so the restored placement
            // is the one the user sees.
            window.SourceInitialized += (s, e) => Restore(window);
            window.Closing += (s, e) => Save(window);
        }

        /// <summary>
        /// Example: root "R" and window type A.B give "R\A.B", so all windows of one type share one
        /// stored placement.
        /// </summary>
        protected virtual string KeyOf(Window window) => WindowsStateRootRegistryKey + "\\" + window.GetType().FullName;

        protected virtual void Restore(Window window)
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(KeyOf(window)))
                {
                    // No key means nothing was saved yet; the window keeps its own placement.
                    if (key == null)
                    {
                        return;
                    }
                    // Without Manual, a startup location such as CenterScreen would override the
                    // restored Left and Top.
                    window.WindowStartupLocation = WindowStartupLocation.Manual;
                    window.Left = Read(key, "Left", window.Left);
                    window.Top = Read(key, "Top", window.Top);
                    window.Width = Read(key, "Width", window.Width);
                    window.Height = Read(key, "Height", window.Height);
                    // A missing or unreadable State keeps the window's current state; Minimized is
                    // skipped so the restore never minimizes a window.
                    if (Enum.TryParse(key.GetValue("State") as string, out WindowState state) && state != WindowState.Minimized)
                    {
                        window.WindowState = state;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so registry problems do not stop a window
                // from opening.
                this.LogError("Restoring the window state failed.", ex);
            }
        }

        protected virtual void Save(Window window)
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(KeyOf(window)))
                {
                    // When maximized or minimized, Left, Top, Width and Height do not hold the
                    // normal size, so RestoreBounds is stored; a maximized window reopens
                    // maximized and can still return to its normal size.
                    var bounds = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.Width, window.Height) : window.RestoreBounds;
                    // Written in invariant culture so Read parses them the same under any user
                    // culture, e.g. 12.5, never 12,5.
                    key.SetValue("Left", bounds.Left.ToString(CultureInfo.InvariantCulture));
                    key.SetValue("Top", bounds.Top.ToString(CultureInfo.InvariantCulture));
                    key.SetValue("Width", bounds.Width.ToString(CultureInfo.InvariantCulture));
                    key.SetValue("Height", bounds.Height.ToString(CultureInfo.InvariantCulture));
                    key.SetValue("State", window.WindowState.ToString());
                }
            }
            catch (Exception ex)
            {
                this.LogError("Saving the window state failed.", ex);
            }
        }

        private static double Read(RegistryKey key, string name, double defaultValue)
        {
            // A missing, non-string or unparsable value falls back to the window's current value.
            return double.TryParse(key.GetValue(name) as string, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public void Dispose()
        {
            // Only sets the flag; handlers attached by Register stay attached.
            IsDisposed = true;
        }
    }
}
