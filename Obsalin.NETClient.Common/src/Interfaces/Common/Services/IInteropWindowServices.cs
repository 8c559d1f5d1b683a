using System;
using System.ComponentModel;
using System.Windows;

namespace Obsalin.NETClient.Common.Interfaces.Common.Services
{
   /// <summary>
   /// Service which helps identify windows and bring them to the front. Apart from some helpers it also monitors the 
   /// window closed event of the main window.
   /// </summary>
   public interface IInteropWindowServices: INotifyPropertyChanged, IDisposable
   {
      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }


      /// <summary>
      /// Occurs when [main window closing].
      /// </summary>
      event CancelEventHandler MainWindowClosing;


      /// <summary>
      /// Gets or sets the application main window handle.
      /// </summary>
      /// <value>The application main window handle.</value>
      IntPtr ApplicationMainWindowHandle { get; set; }


      /// <summary>
      /// Gets or sets the main window class name.
      /// </summary>
      /// <value>The main window class name.</value>
      string WindowClassName { get; set; }


      /// <summary>
      /// Sets the window owner.
      /// </summary>
      /// <param name="window">The window.</param>
      void SetWindowOwner(Window window);


      /// <summary>
      /// Brings the window to front async.
      /// </summary>
      /// <param name="pid">The pid.</param>
      /// <param name="windowClassNameToBringToFront">The window class name to bring to front.</param>
      /// <param name="asyncCallback">The async callback.</param>
      /// <param name="canllationToken">The canllation token.</param>
      void BringWindowToFrontAsync(int pid, string[] windowClassNameToBringToFront, Action<System.ComponentModel.AsyncCompletedEventArgs> asyncCallback, System.Threading.CancellationToken canllationToken);


      /// <summary>
      /// Finds the window.
      /// </summary>
      /// <param name="classNameOfWindowToFind">The class name of window to find.</param>
      /// <returns>IntPtr.</returns>
      IntPtr FindWindow(string classNameOfWindowToFind);


      /// <summary>
      /// Finds the window.
      /// </summary>
      /// <param name="pid">The pid.</param>
      /// <param name="classNames">The class names.</param>
      /// <returns>IntPtr.</returns>
      IntPtr FindWindow(int pid, params string[] classNames);


      /// <summary>
      /// Gets the window title.
      /// </summary>
      /// <param name="hWnd">The h WND.</param>
      /// <returns>System.String.</returns>
      string GetWindowTitle(IntPtr hWnd);


      /// <summary>
      /// Tries to bring main window to front.
      /// </summary>
      /// <param name="pid">The pid.</param>
      /// <param name="classNames">The class name to show and bring to front on success.</param>
      bool TryBringWindowToFront(int pid, params string[] classNames);


      /// <summary>
      /// Gets the window process identifier.
      /// </summary>
      /// <param name="hWnd">The h WND.</param>
      /// <returns>System.Int32.</returns>
      int GetWindowProcessId(IntPtr hWnd);


      /// <summary>
      /// Finds the window.
      /// </summary>
      /// <param name="caption">Name of the caption.</param>
      /// <returns>System.Int32.</returns>
      int GetWindowProcessIDByTitle(string caption);


      /// <summary>
      /// Determines whether this instance is listening to no event handler registered at some instance
      /// </summary>
      /// <param name="eventHandler"></param>
      /// <returns></returns>
      bool IsListeningToMainWindowClosing(CancelEventHandler eventHandler);
   }
}
