/*
 * Finds top-level windows through user32 by class name, by process id or by exact title, and
 * restores and foregrounds them. Setting ApplicationMainWindowHandle subclasses that window
 * through a NativeWindow hook, so a WM_CLOSE sent to it first raises MainWindowClosing, where a
 * handler can stop the close. SetWindowOwner makes that handle, or else the window found by
 * WindowClassName, the native owner of a WPF window. BringWindowToFrontAsync retries
 * TryBringWindowToFront on a pool thread until it succeeds, is cancelled or runs out of attempts,
 * then calls back. Dispose removes the hook by resetting the handle to zero.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Common.Services;

namespace Obsalin.NETClient.Common.Services
{
    /// <summary>
    /// Finds and activates top level windows (user32) and makes the application main window (the host window
    /// of the add-in) owner of WPF windows; MainWindowClosing is raised when the main window gets WM_CLOSE.
    /// </summary>
    public class InteropWindowServices : IInteropWindowServices
    {
        private const int WM_CLOSE = 0x0010;
        /// <summary>
        /// ShowWindow command that restores a minimized window to its former size and position.
        /// </summary>
        private const int SW_RESTORE = 9;

        /// <summary>
        /// Returning false from this callback stops EnumWindows, which the lambdas below use to
        /// keep only the first match.
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Called with a null window name, so only the class name is matched.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowW(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassNameW(IntPtr hWnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextW(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int processId);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int command);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Window currently subclassed by _mainWindowHook; zero means no window is hooked.
        /// </summary>
        private IntPtr _applicationMainWindowHandle;
        private string _windowClassName;
        /// <summary>
        /// Non-null exactly while the handle is non-zero, because the setter rebuilds it on every
        /// change of the handle.
        /// </summary>
        private MainWindowHook _mainWindowHook;

        public event PropertyChangedEventHandler PropertyChanged;

        public event CancelEventHandler MainWindowClosing;

        public bool IsDisposed { get; private set; }

        public IntPtr ApplicationMainWindowHandle
        {
            get { return _applicationMainWindowHandle; }
            set
            {
                // An unchanged handle leaves the hook in place and raises no PropertyChanged.
                if (_applicationMainWindowHandle == value)
                {
                    return;
                }

                // The old window is released before switching, so it stops raising
                // MainWindowClosing once another handle or zero is set.
                _mainWindowHook?.ReleaseHandle();
                _mainWindowHook = null;
                _applicationMainWindowHandle = value;
                if (value != IntPtr.Zero)
                {
                    // Each handle gets a new hook; after AssignHandle every message of that window
                    // passes through MainWindowHook.WndProc.
                    _mainWindowHook = new MainWindowHook(this);
                    _mainWindowHook.AssignHandle(value);
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ApplicationMainWindowHandle)));
            }
        }

        public string WindowClassName
        {
            get { return _windowClassName; }
            set
            {
                _windowClassName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(WindowClassName)));
            }
        }

        public void SetWindowOwner(Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            // A known main window handle wins; otherwise the window is looked up by
            // WindowClassName, which gives zero when that name is null or empty.
            IntPtr owner = ApplicationMainWindowHandle != IntPtr.Zero ? ApplicationMainWindowHandle : FindWindow(WindowClassName);
            // An owner the WPF window already has is kept, and nothing is set when no owner window
            // is found.
            if (owner != IntPtr.Zero && window.Owner == null)
            {
                new WindowInteropHelper(window).Owner = owner;
            }
        }

        public IntPtr FindWindow(string classNameOfWindowToFind)
        {
            // A null or empty class name gives zero without calling user32.
            return string.IsNullOrEmpty(classNameOfWindowToFind) ? IntPtr.Zero : FindWindowW(classNameOfWindowToFind, null);
        }

        /// <summary>
        /// Finds the first visible top level window of the process that has one of the class names (any class if none is given).
        /// </summary>
        public IntPtr FindWindow(int pid, params string[] classNames)
        {
            // Stays zero when no window passes the filter.
            IntPtr result = IntPtr.Zero;
            EnumWindows((hWnd, lParam) =>
            {
                // Matches need the same process id, a visible window and, unless classNames is
                // null or empty, a class equal to one name ignoring case; e.g. classNames
                // {"MyClass"} accepts a window of class "MYCLASS".
                if (GetWindowProcessId(hWnd) == pid && IsWindowVisible(hWnd)
                    && (classNames == null || classNames.Length == 0 || classNames.Contains(GetClassName(hWnd), StringComparer.OrdinalIgnoreCase)))
                {
                    result = hWnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return result;
        }

        public string GetWindowTitle(IntPtr hWnd)
        {
            // GetWindowTextW writes at most 511 characters plus the terminating null, so longer
            // titles come back cut.
            var title = new StringBuilder(512);
            GetWindowTextW(hWnd, title, title.Capacity);
            return title.ToString();
        }

        public int GetWindowProcessId(IntPtr hWnd)
        {
            int processId;
            GetWindowThreadProcessId(hWnd, out processId);
            return processId;
        }

        public int GetWindowProcessIDByTitle(string caption)
        {
            // Zero when no top-level window has exactly this caption.
            int result = 0;
            EnumWindows((hWnd, lParam) =>
            {
                // Case-sensitive ordinal comparison, and invisible windows are checked too, unlike
                // FindWindow(pid, ...).
                if (string.Equals(GetWindowTitle(hWnd), caption, StringComparison.Ordinal))
                {
                    result = GetWindowProcessId(hWnd);
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return result;
        }

        public bool TryBringWindowToFront(int pid, params string[] classNames)
        {
            IntPtr hWnd = FindWindow(pid, classNames);
            if (hWnd == IntPtr.Zero)
            {
                return false;
            }

            // A minimized window is restored first, since bringing it to the foreground alone
            // would leave it minimized.
            if (IsIconic(hWnd))
            {
                ShowWindow(hWnd, SW_RESTORE);
            }
            // Windows may refuse the foreground change, giving false, which makes
            // BringWindowToFrontAsync try again.
            return SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Tries for up to ten seconds to bring the window of the process to the front, then calls back.
        /// </summary>
        public void BringWindowToFrontAsync(int pid, string[] windowClassNameToBringToFront, Action<AsyncCompletedEventArgs> asyncCallback, CancellationToken canllationToken)
        {
            // Runs on the thread pool, so the method returns at once and the callback comes on a
            // pool thread.
            Task.Run(async () =>
            {
                Exception error = null;
                try
                {
                    // 50 attempts 200 ms apart make the ten seconds.
                    for (int attempt = 0; attempt < 50 && !canllationToken.IsCancellationRequested; attempt++)
                    {
                        if (TryBringWindowToFront(pid, windowClassNameToBringToFront))
                        {
                            break;
                        }
                        // The token ends a pending delay at once by throwing
                        // OperationCanceledException, caught below as a plain cancellation.
                        await Task.Delay(200, canllationToken);
                    }
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception exception)
                {
                    error = exception;
                    this.LogError("Bringing window to front failed.", exception);
                }
                // Called exactly once per run; Error is null and Cancelled false both after a
                // success and after all 50 attempts fail.
                asyncCallback?.Invoke(new AsyncCompletedEventArgs(error, canllationToken.IsCancellationRequested, null));
            });
        }

        public bool IsListeningToMainWindowClosing(CancelEventHandler eventHandler)
        {
            // Delegate equality: a handler matches when it has the same target and method as one
            // subscribed.
            return MainWindowClosing != null && MainWindowClosing.GetInvocationList().Contains(eventHandler);
        }

        public void Dispose()
        {
            // Going through the property releases the hook and raises PropertyChanged.
            ApplicationMainWindowHandle = IntPtr.Zero;
            IsDisposed = true;
        }

        private static string GetClassName(IntPtr hWnd)
        {
            var className = new StringBuilder(256);
            GetClassNameW(hWnd, className, className.Capacity);
            return className.ToString();
        }

        /// <summary>
        /// Subclasses the main window to see its WM_CLOSE; a cancelled MainWindowClosing swallows the message.
        /// </summary>
        private class MainWindowHook : System.Windows.Forms.NativeWindow
        {
            private readonly InteropWindowServices _services;

            public MainWindowHook(InteropWindowServices services)
            {
                _services = services;
            }

            /// <summary>
            /// Receives every message of the subclassed main window.
            /// </summary>
            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                if (m.Msg == WM_CLOSE)
                {
                    var args = new CancelEventArgs();
                    // Handlers run synchronously on the window's thread; any handler setting
                    // Cancel stops the close.
                    _services.MainWindowClosing?.Invoke(_services, args);
                    if (args.Cancel)
                    {
                        // Skipping base.WndProc keeps WM_CLOSE from the original window procedure,
                        // so the window stays open.
                        return;
                    }
                }
                // All other messages, and a close nobody cancelled, reach the original window
                // procedure.
                base.WndProc(ref m);
            }
        }
    }
}
