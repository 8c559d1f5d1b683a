using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Application;
using System;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.Outlook2016.Common.Wrapper
{
  /// <summary>
  ///   Creates the OBSALIN folder in Outlook's default store, where the OBSALIN client shows its main content,
  ///   and the solution module for it; <see cref="UninstallObsalinModule"/> removes them.
  /// </summary>
  public class OutlookObsalinModuleManager
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="OutlookObsalinModuleManager"/> class: the folder is created
    ///   if the default store does not hold it yet, else the existing one is used.
    /// </summary>
    /// <param name="addinModule">The add-in module whose solution module shows the folder.</param>
    /// <param name="outlookApplication">The outlook application.</param>
    public OutlookObsalinModuleManager( AddinModule addinModule, Outlook._Application outlookApplication )
    {
      try
      {
        var rootFolder = GetDefaultStoreRootFolder( outlookApplication );
        this.ObsalinFolder = FindObsalinFolder( rootFolder ) ?? rootFolder.Folders.Add( Constants.OBSALIN_OUTLOOK_FOLDER_NAME, Type.Missing );

        if ( addinModule?.OutlookSolutionModule != null )
        {
          addinModule.OutlookSolutionModule.FolderName = OutlookApplicationWrapper.GetFolderName( this.ObsalinFolder );
        }
      }
      catch ( Exception exp )
      {
        this.LogError( "While creating the OBSALIN folder in outlook an error has occured.", exp );
      }
    }

    /// <summary>
    ///   Gets the OBSALIN folder, or null if it could not be created.
    /// </summary>
    public Outlook.MAPIFolder ObsalinFolder { get; private set; }

    /// <summary>
    ///   Removes the OBSALIN folder from the default store and the solution module's folder.
    /// </summary>
    /// <param name="outlookApplication">The outlook application.</param>
    public static void UninstallObsalinModule( Outlook._Application outlookApplication )
    {
      try
      {
        var obsalinFolder = FindObsalinFolder( GetDefaultStoreRootFolder( outlookApplication ) ) as Outlook.Folder;
        obsalinFolder?.Delete();
        ComHelper.Release( obsalinFolder );

        if ( AddinModule.CurrentInstance?.OutlookSolutionModule != null )
        {
          AddinModule.CurrentInstance.OutlookSolutionModule.FolderName = null;
        }
      }
      catch ( Exception exp )
      {
        typeof( OutlookObsalinModuleManager ).LogError( "While removing the OBSALIN folder from outlook an error has occured.", exp );
      }
    }

    private static Outlook.MAPIFolder GetDefaultStoreRootFolder( Outlook._Application outlookApplication )
    {
      return outlookApplication.GetNamespace( "MAPI" ).DefaultStore.GetRootFolder();
    }

    private static Outlook.MAPIFolder FindObsalinFolder( Outlook.MAPIFolder rootFolder )
    {
      foreach ( Outlook.MAPIFolder folder in rootFolder.Folders )
      {
        if ( string.Equals( folder.Name, Constants.OBSALIN_OUTLOOK_FOLDER_NAME, StringComparison.OrdinalIgnoreCase ) )
        {
          return folder;
        }

        ComHelper.Release( folder );
      }

      return null;
    }
  }
}
