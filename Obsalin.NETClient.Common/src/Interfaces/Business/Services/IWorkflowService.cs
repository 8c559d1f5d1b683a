using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Workflows;
using Color = System.Windows.Media.Color;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   public interface IWorkflowService : System.IDisposable, INotifyPropertyChanged
   {
      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }


      /// <summary>
      /// Gets or sets a value indicating whether [debug enabled].
      /// </summary>
      /// <value><c>true</c> if [debug enabled]; otherwise, <c>false</c>.</value>
      bool IsDebugEnabled { get; set; }


      /// <summary>
      /// Gets or sets the business layer.
      /// </summary>
      /// <value>The business layer.</value>
      IBusinessLayer BusinessLayer { get; set; }


      /// <summary>
      /// Gets or sets the color of the feed base.
      /// </summary>
      /// <value>The color of the feed base.</value>
      Color FeedBaseColor { get; set; }

      /// <summary>
      /// Gets or sets the color of the feed link.
      /// </summary>
      /// <value>The color of the feed link.</value>
      Color FeedLinkColor { get; set; }

      /// <summary>
      /// Gets or sets the color of the feed button.
      /// </summary>
      /// <value>The color of the feed button.</value>
      Color FeedButtonColor { get; set; }

      /// <summary>
      /// Gets or sets the color of the feed roll over.
      /// </summary>
      /// <value>The color of the feed roll over.</value>
      Color FeedRollOverColor { get; set; }

      /// <summary>
      /// Gets or sets the color of the feed dark base.
      /// </summary>
      /// <value>The color of the feed dark base.</value>
      Color FeedDarkBaseColor { get; set; }

      /// <summary>
      /// Gets the workflow server URL.
      /// </summary>
      /// <returns></returns>
      string GetWorkflowServerUrl();


      /// <summary>
      /// Gets the feed URL for. Returns the url to the current document Feed based on a sord id
      /// </summary>
      /// <param name="archiveEntry">The sord.</param>
      /// <param name="showMetaDataInFeed">If set to true the feed will show meta data if set to false the meta data will be collapsed</param>
      /// <returns></returns>
      string GetFeedUrlFor(FWSord archiveEntry, bool showMetaDataInFeed = false);


      /// <summary>
      /// Gets the net feed URL for. Returns the url to the My Document Feed
      /// </summary>
      /// <param name="showMetaDataInFeed">If set to true the feed will show meta data if set to false the meta data will be collapsed</param>
      /// <returns></returns>
      string GetMyObsalinUrl(bool showMetaDataInFeed = false);


      string GetWorkflowDialogFormUrl(int workflowId, int nodeId);


      string GetUserProfileUrl(string userId);

      /// <summary>
      /// Gets the web application URL for a given url in jsp style
      /// </summary>
      /// <param name="url">The URL.</param>
      /// <returns>System.String.</returns>
      string GetWebAppUrlFor(string url, bool useObsalinSession);

      /// <summary>
      /// Gets the web application URL for the specified app.
      /// </summary>
      /// <param name="appNamespace">The app namespace.</param>
      /// <param name="appId">The application identifier.</param>
      /// <param name="clientInfoId">The client information id.</param>
      /// <param name="useObsalinSession">if set to <c>true</c> [use obsalin session].</param>
      /// <param name="archiveEntryGuid">The box guid.</param>
      /// <param name="flowId">The flow identifier. Set -1 if no workflow task is involved</param>
      /// <param name="nodeId">The node identifier. Set -1 if no workflow task is involved</param>
      /// <returns>System.String.</returns>
      string GetWebAppUrlFor(string appNamespace, string appId, string clientInfoId, bool useObsalinSession, string archiveEntryGuid, int flowId = -1, int nodeId = -1);
      
      /// <summary>
      /// Generates the form URL.
      /// </summary>
      /// <param name="objId">The object id.</param>
      /// <param name="flowId">The flow id.</param>
      /// <param name="nodeId">The node id.</param>
      /// <param name="jspName">Name of the JSP.</param>
      /// <param name="jspParams">The JSP parameters.</param>
      /// <returns>System.String.</returns>
      string GenerateFormUrl(string objId, int flowId = -1, int nodeId = -1, string jspName = null, string jspParams = null);


      /// <summary>
      /// Registers the view model to watch for changes. Please make sure to call corresponding UnregisterForChangeObservation
      /// </summary>
      /// <param name="wfForm">The wf form.</param>
      void RegisterForChangeObservation(IWfForm wfForm);


      /// <summary>
      /// Unregisters a view model from the list of observed view models
      /// </summary>
      /// <param name="wfForm">The wf form.</param>
      void UnregisterForChangeObservation(IWfForm wfForm);


      /// <summary>
      /// Gets a list of all unsaved form names.
      /// </summary>
      /// <returns>The list of all unsaved form names. Null if no unsaved forms available.</returns>
      IReadOnlyList<string> GetUnsavedFormNames();


      /// <summary>
      /// Resets the unsaved forms.
      /// </summary>
      void ResetUnsavedForms();
   }
}
