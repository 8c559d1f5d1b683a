using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Outlook2016.Common.Wrapper;
using System;

namespace Obsalin.NETClient.Outlook2016
{
  public partial class AddinModule
  {
    #region Private Fields

    private OutlookObsalinModuleManager _obsalinClientForMicrosoftOtlkSolutionModuleManager;

    #endregion Private Fields

    #region Private Methods

    /// <summary>
    /// Quits the obsalin client: releases its layers and the outlook wrapper. Outlook's quit and the add-in's finalize both call it; the second call finds nothing left.
    /// </summary>
    private void QuitClient()
    {
      try
      {
        this._obsalinClientForMicrosoftOutlookAddInModule?.Dispose();
        this._obsalinClientForMicrosoftOutlookAddInModule = null;

        OutlookApplicationWrapper.Instance.Dispose();
        this._obsalinClientForMicrosoftOtlkSolutionModuleManager = null;
      }
      catch ( Exception ex )
      {
        this.LogError( "While quitting obsalin client for microsoft outlook 2016 an error has occured.", ex );
      }
    }

    #endregion Private Methods
  }
}
