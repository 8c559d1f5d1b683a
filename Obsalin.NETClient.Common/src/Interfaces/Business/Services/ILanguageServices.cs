using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   /// <summary>
   /// Interface ILanguageServices
   /// </summary>
   public interface ILanguageServices : IDisposable, INotifyPropertyChanged
   {
      /// <summary>
      /// Occurs when [language changed].
      /// </summary>
      event LanguageEventHandler LanguageChanged;

      /// <summary>
      /// Occurs when [language changing].
      /// </summary>
      event LanguageEventHandler LanguageChanging;

      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }

      /// <summary>
      /// Gets a value indicating whether this instance is initialized.
      /// </summary>
      /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
      bool IsInitialized { get; }


      /// <summary>
      /// Gets the supported languages by this application.
      /// </summary>
      /// <value>The supported languages.</value>
      ObservableCollection<CultureInfo> SupportedLanguages { get; }


      /// <summary>
      /// Gets or sets the selected language.
      /// </summary>
      /// <value>The selected language.</value>
      CultureInfo SelectedLanguage { get; set; }


      /// <summary>
      /// Gets the application execution directory, this is normally the clients install directory.
      /// </summary>
      /// <value>The application execution directory.</value>
      string ApplicationExeuctionDirectory { get; }


      /// <summary>
      /// Gets the application neutral language.
      /// </summary>
      /// <value>The application neutral language.</value>
      CultureInfo ApplicationNeutralLanguage { get; }


      /// <summary>
      /// Initializes this instance of LanguageServices class
      /// </summary>
      /// <param name="applicationExecutionDirectory">The execution directory of the application</param>
      /// <param name="neutralCulture">The neutral language.</param>
      void Initialize(string applicationExecutionDirectory, CultureInfo neutralCulture);


      /// <summary>
      /// Refreshs language specific texts.
      /// </summary>
      void Refresh();
   }
}
