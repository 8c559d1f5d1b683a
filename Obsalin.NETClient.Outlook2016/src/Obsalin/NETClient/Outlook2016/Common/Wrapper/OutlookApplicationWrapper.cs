using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.Outlook2016.Common.Wrapper
{
  /// <summary>
  ///   The outlook host as the OBSALIN client sees it: its application, its main window and the OBSALIN folder
  ///   of the <see cref="OutlookObsalinModuleManager"/>.
  /// </summary>
  public class OutlookApplicationWrapper : IMicrosoftOutlook, IDisposable
  {
    private static OutlookApplicationWrapper _instance;

    private OutlookObsalinModuleManager _obsalinModuleManager;

    private Outlook.Explorer _mainExplorer;

    /// <summary>
    ///   Gets the wrapper of the running outlook.
    /// </summary>
    public static OutlookApplicationWrapper Instance
    {
      get { return _instance ?? ( _instance = new OutlookApplicationWrapper() ); }
    }

    /// <summary>
    ///   Gets the outlook application, null until <see cref="Initialize"/> has run.
    /// </summary>
    public Outlook._Application Application { get; private set; }

    /// <summary>
    ///   Initializes the wrapper with the outlook application and the module manager of the OBSALIN folder.
    /// </summary>
    public void Initialize( Outlook._Application application, OutlookObsalinModuleManager obsalinModuleManager )
    {
      this.Application = application ?? throw new ArgumentNullException( nameof( application ) );
      this._obsalinModuleManager = obsalinModuleManager;

      var explorers = application.Explorers;
      this._mainExplorer = explorers.Count > 0 ? explorers[1] : null;
      ComHelper.Release( explorers );
    }

    /// <summary>
    ///   Tells whether the active explorer shows the OBSALIN folder; null if the folder could not be loaded.
    /// </summary>
    public bool? IsObsalinFolderActive()
    {
      var obsalinFolder = this._obsalinModuleManager?.ObsalinFolder;
      if ( obsalinFolder == null )
      {
        return null;
      }

      var explorer = this.Application.ActiveExplorer();
      var currentFolder = explorer?.CurrentFolder;
      try
      {
        return currentFolder != null && currentFolder.EntryID == obsalinFolder.EntryID;
      }
      finally
      {
        ComHelper.Release( currentFolder );
        ComHelper.Release( explorer );
      }
    }

    /// <summary>
    ///   Shows the OBSALIN folder in outlook's main window.
    /// </summary>
    public void ShowObsalinFolder()
    {
      var obsalinFolder = this._obsalinModuleManager?.ObsalinFolder;
      if ( obsalinFolder != null && this._mainExplorer != null )
      {
        this._mainExplorer.CurrentFolder = obsalinFolder;
      }
    }

    /// <summary>
    ///   Tells whether the explorer is outlook's main window, the first one it opened.
    /// </summary>
    public bool IsMainExplorer( Outlook.Explorer explorer )
    {
      return explorer != null && explorer == this._mainExplorer;
    }

    /// <summary>
    ///   Gets the display name of outlook's default store, the store that holds the OBSALIN folder.
    /// </summary>
    public string GetOutlookDefaultStoreDisplayName()
    {
      var session = this.Application.GetNamespace( "MAPI" );
      var store = session.DefaultStore;
      try
      {
        return store.DisplayName;
      }
      finally
      {
        ComHelper.Release( store );
        ComHelper.Release( session );
      }
    }

    /// <summary>
    ///   Gets the name by which outlook addresses a folder of the default store: "&lt;store&gt;\&lt;folder&gt;".
    /// </summary>
    internal static string GetFolderName( Outlook.MAPIFolder folder )
    {
      return folder.FullFolderPath.TrimStart( '\\' );
    }

    /// <summary>
    ///   Releases the outlook objects; the next <see cref="Instance"/> is a new wrapper.
    /// </summary>
    public void Dispose()
    {
      ComHelper.Release( this._mainExplorer );
      this._mainExplorer = null;
      this._obsalinModuleManager = null;
      this.Application = null;

      if ( _instance == this )
      {
        _instance = null;
      }
    }
  }
}
