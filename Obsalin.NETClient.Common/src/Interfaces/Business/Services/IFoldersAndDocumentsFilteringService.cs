using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Filter;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface IFoldersAndDocumentsFilteringService : IDisposable, INotifyPropertyChanged
   {
      /// <summary>
      /// Event raised on filter conditioned change
      /// </summary>
      event System.EventHandler<System.EventArgs> FilterConditionsChanged;

      bool IsInitialized { get; }

      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      bool IsDisposed { get; }

      bool IsActive { get; }

      /// <summary>
      /// Gets or sets the type filter mode used by filtering.
      /// </summary>
      /// <value>The type filter mode to apply when filtering.</value>
      TypeFilterModes TypeFilterMode { get; set; }

      /// <summary>
      /// Starts the filter engine by registering query event handler.
      /// </summary>
      void Activate();

      /// <summary>
      /// Pauses or stop filter engine by de-registering query event handler.
      /// </summary>
      void DeActivate();


      /// <summary>
      /// Initializes the specified service.
      /// </summary>
      /// <param name="typeFilter">The type of filter relevant folders and document are pumped through.</param>
      /// <param name="typeFilterMode">The filter mode used when filtering.</param>
      void Initialize(List<ITypeFilter> typeFilter, TypeFilterModes typeFilterMode);


      /// <summary>
      /// Filters the specified item based on filterMode.
      /// </summary>
      /// <param name="item">Item for filtering.</param>
      /// <param name="typeFilterMode">Filter mode on which filtering should operate</param>
      /// <returns>System.Boolean.</returns>
      bool Filter(object item, TypeFilterModes typeFilterMode);
   }
}
