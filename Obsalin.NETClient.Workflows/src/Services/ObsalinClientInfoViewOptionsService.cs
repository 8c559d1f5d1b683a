/*
 * Downloads the client info configurations from the workflow server's REST endpoint on a
 * background task and sorts them into document view options and region apps. It then answers which
 * web app and which focused view belong to an archive entry. Initialize must run first: it builds
 * fresh collections, swaps them into the fields only if not cancelled, and marks the service
 * initialized unless cancelled. GetAppInfoFor and GetFocusedViewFor pick the matching option
 * by document mask and GUID and ask the business layer's workflow service for the app URL. Reset
 * cancels a running load and clears the collections so Initialize can run again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.Workflows.WebApps;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Obsalin.NETClient.Common.Helpers.Preview;
namespace Obsalin.NETClient.Workflows.Services
{
    public class ObsalinClientInfoViewOptionsService : IArchiveEntryViewOptionsService
    {
        /// <summary>
        /// Region apps keyed by client info id; a later entry with the same id replaces the earlier
        /// one.
        /// </summary>
        private Dictionary<string /* regionAppId */ , ClientInfoViewOption> _regionAppDictionary;
        /// <summary>
        /// Document view options in download order. The order decides which option GetClientInfoFor
        /// returns when several match by mask only.
        /// </summary>
        private List<ClientInfoViewOption> _docViewOptions;
        /// <summary>
        /// Token source of the most recent load; Reset and each new Initialize cancel it.
        /// </summary>
        private CancellationTokenSource _cancelInitializationTokenSource;

        public ObsalinClientInfoViewOptionsService()
        {
            _regionAppDictionary = new Dictionary<string, ClientInfoViewOption>();
            _docViewOptions = new List<ClientInfoViewOption>();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose( isDisposing: true );
            GC.SuppressFinalize( this );
        }

        #endregion

        /// <summary>
        /// Set true in the load task's finally block, so it is also set after a failed download.
        /// Only Reset sets it back to false.
        /// </summary>
        public bool IsInitialized { get; private set; }
        public bool IsDisposed    { get; private set; }

        public void Initialize()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().FullName);

            // IsInitialized becomes true only when the task ends, so a second call while a load is
            // still running passes this check and cancels the earlier load.
            if (IsInitialized)
            {
                throw new InvalidOperationException( "Service has already been initialized." );
            }

            var ixConn = BusinessLayer?.DataBase?.IXConnection;
            if ( ixConn == null )
            {
                throw new InvalidOperationException( "No index server connection available." );
            }

            // cancel previous initalizing task
            _cancelInitializationTokenSource?.Cancel();
            _cancelInitializationTokenSource = new CancellationTokenSource();
            // The token goes both to Task.Run and to the checks inside the loop. If it is
            // cancelled before the task starts, the delegate never runs and IsInitialized stays
            // false.
            var cancelInitializationToken = _cancelInitializationTokenSource.Token;

            // run new initializing task
            Task.Run( () =>
            {
                try
                {
                    // load clientInfos from the rest service of the workflow server
                    var docViewOptions    = new List<ClientInfoViewOption>();

                    var regionAppDictionary = new Dictionary<string, ClientInfoViewOption>();

                    var serverUrl = BusinessLayer.ArchiveServices.WorkflowService.GetWorkflowServerUrl();
                    var ticket = ixConn.Session.LoginResult.clientInfo.ticket;
                    var lang = ixConn.Session.LoginResult.clientInfo.language;

                    // Builds "<base>apps/rest/clientinfos/?lang=<lang>&ticket=<ticket>". Download
                    // and parse errors fall to the catch below, and the fields keep their previous
                    // collections.
                    var url = serverUrl + "apps/rest/clientinfos/?lang=" + lang + "&ticket=" +  ticket;
                    string text;
                    using ( var client = new WebClient() )
                    {
                        text = client.DownloadString( url );
                    }
                    var clientInfoViewOptions = LoadClientInfoViewOptions(text, ixConn);
                    if (clientInfoViewOptions != null)
                    {
                        foreach ( var viewOption in clientInfoViewOptions )
                        {
                            // cancel this initializing task
                            if ( cancelInitializationToken.IsCancellationRequested )
                            {
                                this.LogDebug( "Initialization has been cancelled." );
                                return;
                            }

                            // Only DocView options with a valid selector are kept for document
                            // matching, region apps are stored by id, and any other type is
                            // ignored.
                            if ( viewOption.View?.Type == ClientInfoViewType.DocView )
                            {
                                 // check if view provides a selector value
                                if (viewOption.Selector == null || !viewOption.Selector.IsValid())
                                {
                                    this.LogInfo($"Dropped ClientInfo '{viewOption.Id}' from docView because selector is empty.");
                                    continue;
                                }

                                docViewOptions.Add( viewOption );
                            }
                            else if ( viewOption.View?.Type == ClientInfoViewType.Region )
                            {
                                regionAppDictionary[viewOption.Id] = viewOption;
                            }
                        }
                    }
                    else
                    {
                        this.LogInfo("Downloading client infos got no result.");
                    }

                    // A last check before the swap, so a cancelled load never replaces the
                    // collections of a newer one.
                    if ( cancelInitializationToken.IsCancellationRequested )
                    {
                        this.LogDebug( "Initialization has been cancelled." );
                        return;
                    }

                    // The field references are replaced instead of filling the existing
                    // collections, so readers see either the whole old set or the whole new set.
                    _docViewOptions    = docViewOptions;
                    _regionAppDictionary = regionAppDictionary;

                }
                catch ( Exception ex )
                {
                    this.LogError( "Could not load web apps", ex );
                }
                finally
                {
                    if ( !cancelInitializationToken.IsCancellationRequested )
                        IsInitialized = true;
                }

            }, cancelInitializationToken );
        }

        public WebAppInfo GetAppInfoFor( FWSord archiveEntry )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( !IsInitialized )
            {
                throw new InvalidOperationException( "Service has not yet been initialized." );
            }

            if ( archiveEntry == null )
                throw new ArgumentNullException( nameof(archiveEntry) );

            WebAppInfo webAppInfo = null;
            try
            {
                var viewOption = GetClientInfoFor( archiveEntry );
                if ( viewOption != null && viewOption.HasWebApp() )
                {
                    var webApp = viewOption.WebApp;

                    // An explicit app Url takes precedence, with the ticket added only according
                    // to the app's session flag. Otherwise the URL is built from namespace, app id
                    // and client info id, plus the entry's guid.
                    var url = !String.IsNullOrEmpty( webApp.Url ) ?
                        BusinessLayer.ArchiveServices.WorkflowService.GetWebAppUrlFor( webApp.Url, webApp.UseObsalinSession ) :
                        BusinessLayer.ArchiveServices.WorkflowService.GetWebAppUrlFor( webApp.AppNamespace, webApp.Id, viewOption.Id, webApp.UseObsalinSession, archiveEntry.Guid );
                    webAppInfo = new WebAppInfo( viewOption.Id, viewOption.WebApp.Icon, viewOption.WebApp.Name, url );
                }
            }
            catch ( Exception ex )
            {
                // Any error is logged and null returned, the same result as no matching option.
                this.LogError( $"An error occured while getting app info for archiveEntry '{archiveEntry.Name}' with id {archiveEntry.Id}", ex );
            }

            return webAppInfo;
        }

        public ClientInfoViewFocus GetFocusedViewFor( FWSord archiveEntry )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( !IsInitialized )
            {
                throw new InvalidOperationException( "Service has not yet been initialized." );
            }

            if ( archiveEntry == null )
                throw new ArgumentNullException( nameof(archiveEntry) );

            // Without a matching document view option the focus falls back to Feed.
            return GetClientInfoFor( archiveEntry )?.View.Focus ?? ClientInfoViewFocus.Feed;
        }

        public void Reset()
        {
            // Cancelling stops a running load from swapping in its results; the current
            // collections are then emptied in place.
            _cancelInitializationTokenSource?.Cancel();
            _cancelInitializationTokenSource = null;

            _docViewOptions.Clear();
            _regionAppDictionary.Clear();

            IsInitialized = false;
        }

        public IBusinessLayer BusinessLayer { get; set; }

        /// <summary>
        /// Parses the "clientInfos" entries of the given json text into view options.
        /// </summary>
        private List<ClientInfoViewOption> LoadClientInfoViewOptions( string clientInfoJsonString, FWConnection ixConn )
        {
            // Returns null for empty text or a missing or empty "clientInfos" token. JObject.Parse
            // throws on malformed JSON, and Initialize's catch logs it.
            if ( string.IsNullOrEmpty( clientInfoJsonString ) )
                return null;

            // parse given json text string into object model

            var r = JObject.Parse( clientInfoJsonString );

            if (r == null)
                throw new InvalidOperationException( "Parsing message from given json text failed. Parsing passed in json text failed." );

            var token = r["clientInfos"];
            if (token == null || !token.HasValues)
                return null;

            var list = new List<ClientInfoViewOption>();

            foreach (var child in token.Children())
            {
                if ( child == null )
                    continue;

                var viewOption = new ClientInfoViewOption( child, ixConn );

                list.Add(viewOption);
            }
            return list;
        }

        /// <summary>
        /// Returns the first option whose mask matches and whose guid list contains the entry's
        /// guid; failing that, the last option whose mask matches and that has no guid list. A null
        /// mask matches any entry. For example, with A (mask 5, no guids) and B (mask 5, guids
        /// [g1]), an entry with mask 5 and guid g1 gets B, and one with guid g2 gets A.
        /// </summary>
        private ClientInfoViewOption GetClientInfoFor( FWSord archiveEntry )
        {
            ClientInfoViewOption viewOption = null;

            foreach ( var currOption in _docViewOptions )
            {
                // selector: exact match on doc mask id, if a doc mask is specified
     
                if ( currOption?.Selector == null )
                    continue;

                var docMask = currOption.Selector.DocMask;

                if (docMask != null && archiveEntry.MaskId != docMask.Id)
                    continue;

                // selector: exact match on guid list
                // guid list specified

                var guids = currOption.Selector.Guids;

                // A mask-only match is remembered, but the search continues in case a later option
                // lists this guid; a later mask-only match overwrites it.
                if (guids == null || guids.Count <= 0)
                {
                    viewOption = currOption;
                    continue;
                }

                if (!guids.Contains(archiveEntry.Guid))
                    continue;

                
                viewOption = currOption;
                break;

            }
 
            
            return viewOption;
        }

        #region internal implementation

        /// <summary>
        /// Reset cancels any load and clears the collections; a second call does nothing.
        /// </summary>
        protected virtual void Dispose( bool isDisposing )
        {
            if ( IsDisposed )
                return;

            if ( isDisposing )
            {
                Reset();
            }
            
            IsDisposed = true;
        }

        #endregion
    }
}
