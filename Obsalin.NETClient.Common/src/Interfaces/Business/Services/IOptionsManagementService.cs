using System;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   /// <summary>
   /// This interface defines which management methods are supported to manage archive stored option settings
   /// </summary>
   public interface IOptionsManagementService
   {
      #region Events

      event EventHandler<OptionEventArgs> OptionValueChanged;

      #endregion Events

      #region Properties
      /// <summary>
      /// Is type disposed
      /// </summary>
      bool IsDisposed { get; }


      /// <summary>
      /// determines if the service has been initialized
      /// </summary>
      bool IsInitialized { get; }


      /// <summary>
      /// Wrapper class for getting and setting options by its enum
      /// </summary>
      IOptionsValueProvider OptionValue { get; }


      /// <summary>
      /// database which stores all current values of options
      /// </summary>
      IOptionValuesDataBase OptionValuesDataBase { get; }


      /// <summary>
      /// database which contains all metadata informations about option infos like ix key string path 
      /// </summary>
      IOptionsMetaDataBase OptionsMetaDataBase { get; }

      #endregion Properties
   }
}
