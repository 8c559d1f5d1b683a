using System;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Common.Services
{
   public interface IHelpServices : INotifyPropertyChanged, IDisposable
   {
      /// <summary>
      /// Gets a value indicating whether this instance is initialized.
      /// </summary>
      /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
      bool IsInitialized { get; }


      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }


      /// <summary>
      /// Gets the application key indicating the type of which application the service is running. 
      /// This key could be WB or ECM for example.
      /// </summary>
      string ApplicationKey { get; }


      /// <summary>
      /// Gets the major version of application
      /// </summary>
      string MajorVersion { get; }


      /// <summary>
      /// Gets the base URL.
      /// </summary>
      /// <value>The base URL.</value>
      string BaseUrl { get; }


      /// <summary>
      /// Initializes this instance.
      /// </summary>
      /// <param name="applicationKey">The application key.</param>
      /// <param name="majorVersion">Major version of application</param>
      void Initialize(string applicationKey, string majorVersion);


      /// <summary>
      /// Sets the base URL.
      /// </summary>
      /// <param name="baseUrl">The base URL.</param>
      void SetBaseUrl(string baseUrl);


      /// <summary>
      /// Resets the base URL.
      /// </summary>
      void ResetBaseUrl();


      /// <summary>
      /// Shows the global help window to the user with an optional entry point specified by the appTopicId.
      /// </summary>
      /// <param name="appTopicId">The application topic identifier. If this parameter is null or unset, the index site is shown which lists all sites available</param>
      void ShowHelp(string appTopicId = null);


      /// <summary>
      /// Register the specified visual to open the context help sites specified by appTopicId on specific help actions specified by showContextHelpOnActions.
      /// </summary>
      /// <param name="visual">The visual.</param>
      /// <param name="appTopicId">The application topic identifier.</param>
      /// <param name="showContextHelpOnActions">The show context help on actions.</param>
      void RegisterContextHelpFor(object visual, string appTopicId = null, ShowContextHelpOnAction showContextHelpOnActions = ShowContextHelpOnAction.ShowContextHelpCommandExecution | ShowContextHelpOnAction.F1);


      /// <summary>
      /// Unregisters the context help for - please unregister always after registering a context help to clean up memory.
      /// </summary>
      /// <param name="visual">The visual.</param>
      void UnregisterContextHelpFor(object visual);
   }
}
