using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.Common.Interfaces.DataBase
{
   /// <summary>
   ///    Interface which contains different kinds of properties. The Dictionary itself also realizes multiple application doamins
   ///    shared database. Therfor the string index can be bound by multiple resources - different application at runtime, divided
   ///    by dot sign. Eg .NETComponents.Offfice could bind on key "DataBase[.NETComponents.Office]"
   /// </summary>
   public interface IDataBase : INotifyPropertyChanged, System.IDisposable
   {
      #region Properties

      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }


      /// <summary>
      /// Gets a value indicating whether access to the dictionary is synchronized (thread safe).
      /// </summary>
      /// <value><c>true</c> if this instance is synchronized; otherwise, <c>false</c>.</value>
      bool IsSynchronized { get; }


      /// <summary>
      /// Gets an object that can be used to synchronize access to the dictionary.
      /// </summary>
      /// <value>The sync root.</value>
      object SyncRoot { get; }


      /// <summary>
      /// Gets or sets the name of the running application (is necessary for the notification area (balloon window))
      /// </summary>
      /// <value>The name of the application.</value>
      string ApplicationName { get; set; }


      /// <summary>
      /// Gets or sets the application version.
      /// </summary>
      /// <value>The application version.</value>
      string ApplicationVersion { get; set; }


      /// <summary>
      /// Gets or sets the host application.
      /// </summary>
      /// <value>The host application.</value>
      OfficeApplication HostApplication { get; set; }


      /// <summary>
      /// Gets or sets the application type.
      /// </summary>
      /// <value>The application identifier.</value>
      string ApplicationTypeName { get; set; }


      /// <summary>
      /// Gets or sets the application unique identifier.
      /// </summary>
      /// <value>The application unique identifier.</value>
      string ApplicationIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the application files root directory.
      /// </summary>
      /// <value>The application files root directory.</value>
      string ApplicationFilesRootDirectory { get; set; }


      /// <summary>
      /// Gets or sets the application data cache directory.
      /// </summary>
      /// <value>The application data cache directory.</value>
      string ApplicationCacheDirectory { get; set; }


      /// <summary>
      /// Gets or sets the application temporary files directory.
      /// </summary>
      /// <value>The application temporary files directory.</value>
      string ApplicationTempFilesDirectory { get; set; }


      /// <summary>
      /// Gets or sets the office documents opened in application for view temporary files directory.
      /// </summary>
      /// <value>The office documents opened in application for view temporary files directory.</value>
      string OfficeDocumentsOpenedInApplicationForViewTempFilesDirectory { get; set; }


      /// <summary>
      /// Gets or sets the application document preview files directory.
      /// </summary>
      /// <value>The application document preview files directory.</value>
      string ApplicationDocumentPreviewFilesDirectory { get; set; }


      /// <summary>
      /// Gets or sets the application profiles directory.
      /// </summary>
      /// <value>The application profiles directory.</value>
      string ApplicationProfilesDirectory { get; set; }


      /// <summary>
      /// Gets or sets the application main root registry key.
      /// </summary>
      /// <value>The application main root registry key.</value>
      string ApplicationMainRootRegistryKey { get; set; }


      /// <summary>
      /// Gets or sets the application window states registry key.
      /// </summary>
      /// <value>The application window states registry key.</value>
      string ApplicationWindowStatesRegistryKey { get; set; }


      /// <summary>
      /// Gets or sets the application archives registry key.
      /// </summary>
      /// <value>The application archives registry key.</value>
      string ApplicationArchivesRegistryKey { get; set; }


      /// <summary>
      /// Gets the options over which the user may searches for within the ContentNavigator
      /// </summary>
      /// <value>The user options settings.</value>
      Dictionary<string, string> UserOptionsSettings { get; }


      /// <summary>
      /// Gets or sets the ix connection.
      /// </summary>
      /// <value>The ix connection.</value>
      FWConnection IXConnection { get; set; }


      /// <summary>
      /// Gets or sets the root archive entry id.
      /// </summary>
      /// <value>The root archive entry id.</value>
      int RootArchiveEntryId { get; set; }


      /// <summary>
      /// Gets or sets the selected archive folder id.
      /// </summary>
      /// <value>The selected archive folder id.</value>
      int SelectedArchiveFolderId { get; set; }


      /// <summary>
      /// Gets the microsoft outlook application.
      /// </summary>
      /// <value>The outlook app.</value>
      Application OutlookApp { get; set; }


      /// <summary>
      /// Gets the selected outlook bar navigation section.
      /// </summary>
      /// <value>The selected navigation bar section.</value>
      OBSALINOutlookBarSections SelectedNavigationBarSection { get; set; }

      #endregion Properties

      #region Indexers

      /// <summary>
      /// Gets or sets the property specified by parameter.
      /// </summary>
      /// <value>The <see cref="System.Object" />.</value>
      object this[string property] { get; set; }

      #endregion Indexers

      /// <summary>
      /// Gets all propertyNames which are contained in this data base.
      /// </summary>
      string[] Elements { get; }


      /// <summary>
      /// Gets a specified property from the database.
      /// </summary>
      /// <param name="property">The property as string object.</param>
      /// <returns>Returns the value specified by the property parameter.</returns>
      object Get(string property);


      /// <summary>
      /// Sets a specified property with a specified value within or to the database.
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="property">The key (string property).</param>
      /// <param name="value">The new value</param>
      void Set<T>(string property, T value);


      /// <summary>
      /// Determines whether the database contains the specified property.
      /// </summary>
      /// <param name="property">For example: "FrameworkElement.Window.X".</param>
      /// <returns>True if the database contains specified property, otherwise false.</returns>
      bool Contains(string property);
   }
}
