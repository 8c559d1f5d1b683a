/*
 * Builds query-string URLs for the workflow server: an archive entry's activity feed, the user's
 * own feed, a user profile, workflow node forms and web apps. The server's base address comes from
 * a user option. Each builder checks disposal and usually the index server connection, appends the
 * base URL and a path, and then chains private Append helpers. Those helpers read the session
 * ticket, language and user id from the current connection, the colour properties and the local
 * time zone. Registry flags, reloaded whenever BusinessLayer changes, can switch off the feeds and
 * switch on a debug parameter. A set of registered forms lets their unsaved state be listed or
 * reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Media;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Workflows;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.Workflows.Communication;
using EloixClient.IndexServer;
using Exception = System.Exception;

namespace Obsalin.NETClient.Workflows.Services
{
    /// <summary>
    /// Service fuer das Arbeitsumfeld zum Abrufen der Feed Urls und Formular Urls.
    /// </summary>
    public class WorkflowService : IWorkflowService
    {
        /// <summary>
        /// Key looked up in the database's user option settings to get the workflow server base
        /// URL.
        /// </summary>
        private const string S_WF_SERVER_URL_OPTION = "Client.1398.1.0.Options.ObsalinWfUrl.";

        private const string SQUARED_BRACKET_OPEN = "[";
        private const string SQUARED_BRACKET_CLOSE = "]";

        private const string ROUND_BRACKET_OPEN = "(";
        private const string ROUND_BRACKET_CLOSE = ")";

        /// <summary>
        /// A form spec must be longer than this many characters before IsFormWorkflow accepts it.
        /// </summary>
        private const int MIN_FORM_FLOW_LENGTH = 5;


        /// <summary>
        /// Assigned only through the BusinessLayer setter, so every change reloads the registry
        /// flags and notifies listeners.
        /// </summary>
        private IBusinessLayer                  _businessLayer;
        /// <summary>
        /// Forms whose dirty flag GetUnsavedFormNames polls. As a HashSet, registering the same
        /// form twice keeps one entry. Dispose sets it to null, which is why its readers check
        /// IsDisposed first.
        /// </summary>
        private HashSet<IWfForm>                _registeredWfForms;

        public WorkflowService()
        {
            // ConvertFromString returns object, so the as Color? cast falls back to Transparent
            // for any result that is not a Color. AppendStyleParams treats Transparent as "leave
            // this parameter out".
            var feedBaseColor       = ColorConverter.ConvertFromString( "#0072C6" ) as Color? ?? Colors.Transparent;
            var feedLinkColor       = ColorConverter.ConvertFromString( "#CDE6F7" ) as Color? ?? Colors.Transparent;
            var feedButtonColor     = ColorConverter.ConvertFromString( "#E6F2FA" ) as Color? ?? Colors.Transparent;

            FeedBaseColor         = feedBaseColor;
            FeedLinkColor         = feedBaseColor;
            FeedButtonColor       = feedLinkColor;
            FeedRollOverColor     = feedButtonColor;
            FeedDarkBaseColor     = feedBaseColor;

            _registeredWfForms    = new HashSet<IWfForm>();
        }

        #region IDisposable

        /// <summary>
        /// Delegates to Dispose(bool) with true, so the business layer is detached and the form set
        /// released.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IWorkflowService

        public Color                                    FeedBaseColor           { get; set; }
        public Color                                    FeedLinkColor           { get; set; }
        public Color                                    FeedButtonColor         { get; set; }
        public Color                                    FeedRollOverColor       { get; set; }
        public Color                                    FeedDarkBaseColor       { get; set; }

        public virtual bool                             IsDisposed              { get; private set; }
        /// <summary>
        /// LoadSettings overwrites this from the wfDebug registry value each time a non-null
        /// database arrives through BusinessLayer.
        /// </summary>
        public bool                                     IsDebugEnabled          { get; set; }

        public IBusinessLayer                           BusinessLayer
        {
            get { return _businessLayer; }
            set
            {
                // Reference comparison: assigning the same instance again skips the reload and the
                // notification.
                if ( !ReferenceEquals(_businessLayer, value) )
                {
                    _businessLayer = value;

                    // LoadSettings returns early when the new layer or its DataBase is null, so
                    // the three flags keep their previous values in that case.
                    LoadSettings();

                    // The null-conditional chain passes a null name and version when the layer is
                    // cleared, as Dispose does.
                    EventMessageFactory.SetAppData( BusinessLayer?.DataBase?.ApplicationName, BusinessLayer?.DataBase?.ApplicationVersion );

                    OnPropertyChanged( nameof(BusinessLayer) );
                }
            }
        }

        /// <summary>
        /// Returns the configured base address with a trailing slash, so callers can append
        /// relative paths such as "social/feed/". For example, "server/wf" becomes "server/wf/".
        /// </summary>
        public string GetWorkflowServerUrl()
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            var database = BusinessLayer?.DataBase;

            if ( database == null )
                throw new InvalidOperationException( "BusinessLayer or Database are null. Can't get workflow url." );

            string url;
            // The return value is ignored. A missing key leaves url null, and the empty check
            // below passes null through as the result.
            database.UserOptionsSettings.TryGetValue( S_WF_SERVER_URL_OPTION, out url );

            if ( !String.IsNullOrEmpty( url ) && !url.EndsWith( "/" ) )
            {
                url += "/";
            }

            return url;
        }


        /// <summary>
        /// Produces
        /// "&lt;base&gt;social/feed/?guid=&lt;guid&gt;&amp;ticket=..&amp;userid=..&amp;lang=..&amp;showMetaData=true|false",
        /// followed by colour, timezone and optional debug parameters.
        /// </summary>
        public string GetFeedUrlFor( FWSord archiveEntry, bool showMetaDataInFeed = false )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( archiveEntry == null )
                throw new ArgumentNullException( nameof(archiveEntry) );

            // Checked before DisableFeed, so a missing connection throws even when the feed is
            // switched off.
            if ( IXConnection == null )
                throw new InvalidOperationException( "Loading feed url failed. Reference to ix server connection is null." );

            // falls der Feed deaktiviert ist, Url nicht zusammenbauen
            if ( DisableFeed )
                return null;

            var serverUrl = GetWorkflowServerUrl();
            var guid = archiveEntry.Guid;

            var url = new StringBuilder();
            url.Append( serverUrl );
            url.Append( "social/feed/" );

            // The guid takes the '?' as first parameter; every later append uses '&'.
            AppendParam( url, "guid", guid, isFirstParameter: true );
            AppendTicket( url );
            AppendUserId( url );
            AppendLanguage( url );
            // bool.ToString gives "True" or "False"; lowering turns it into "true" or "false".
            AppendParam( url, "showMetaData", showMetaDataInFeed.ToString().ToLower() );
            AppendStyleParams( url );
            AppendTimeZone( url );

            if ( IsDebugEnabled )
                AppendDebugParam( url );

            return url.ToString();
        }

        /// <summary>
        /// Same path as the entry feed but without a guid, so the ticket becomes the first
        /// parameter. Returns null when disabled in the registry.
        /// </summary>
        public string GetMyObsalinUrl( bool showMetaDataInFeed = false )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( IXConnection == null )
                throw new InvalidOperationException( "Loading my obsalin url failed. Reference to ix server connection is null." );

            // falls der MyObsalin-Include deaktiviert ist, Url nicht zusammenbauen
            if ( DisableMyObsalin )
                return null;

            var serverUrl = GetWorkflowServerUrl();

            var url = new StringBuilder();
            url.Append( serverUrl );
            url.Append( "social/feed/" );

            AppendTicket( url, isFirstParameter: true );
            AppendUserId( url );
            AppendLanguage( url );

            AppendParam( url, "showMetaData", showMetaDataInFeed.ToString().ToLower() );

            AppendStyleParams( url );
            AppendTimeZone( url );

            if ( IsDebugEnabled )
                AppendDebugParam( url );

            return url.ToString();
        }

        public string GetWorkflowDialogFormUrl( int workflowId, int nodeId )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( IXConnection == null )
                throw new InvalidOperationException( "IXConnection not available. Can't load workflow form url." );

            // Checks out the active workflow by its id as a string, without a lock, passing the
            // given member selection flags.
            var workflow = IXConnection.Ix.checkoutWorkFlow( workflowId.ToString(), WFTypeC.ACTIVE, new WFDiagramZ( 16777252L ), LockC.NO );
            // A missing workflow, or one without nodes, yields an empty string rather than null.
            if ( workflow?.nodes == null )
            {
                this.LogDebug( $"Workflow with id {workflowId} not found." );
                return String.Empty;
            }

            var url = String.Empty;

            // Only the node whose id equals nodeId and whose formSpec passes IsFormWorkflow yields
            // a URL. For example, spec "[myform(a=1)]" gives jsp "myform" and params "a=1", which
            // go to GenerateFormUrl with the workflow's object id. Otherwise the result stays
            // empty.
            foreach ( var node in workflow.nodes )
            {
                if ( node.id != nodeId )
                    continue;

                if ( !IsFormWorkflow( node.formSpec ) )
                    continue;

                var jsp = GetJspName( node.formSpec );
                var jspParams = GetParams( node.formSpec );
                url = GenerateFormUrl( workflow.objId, workflowId, nodeId, jsp, jspParams );
                break;
            }

            return url;
        }

        public string GetUserProfileUrl( string userId )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( String.IsNullOrEmpty( userId ) )
                throw new ArgumentException( nameof(userId) );

            var serverUrl = GetWorkflowServerUrl();

            var builder = new StringBuilder();
            // Profile URL: userid first, then disableFileDragDrop=true, ticket, lang, timezone and
            // the colour parameters.
            builder.Append( serverUrl + "social/profile/" );

            AppendParam( builder, "userid", userId, isFirstParameter: true );
            AppendParam( builder, "disableFileDragDrop", "true" );

            AppendTicket( builder );
            AppendLanguage( builder );
            AppendTimeZone( builder );
            AppendStyleParams( builder );

            if ( IsDebugEnabled )
                AppendDebugParam( builder );

            return builder.ToString();
        }

        #endregion IWorkflowService

        /// <summary>
        /// use this method if only the url of the web app is configured in the web application, without using namespace and name
        /// </summary>
        /// <param name="url"></param>
        /// <param name="useObsalinSession">append the session ticket as query parameter ticket</param>
        /// <returns></returns>
        public string GetWebAppUrlFor( string url, bool useObsalinSession )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( String.IsNullOrEmpty( url ) )
                throw new ArgumentException( nameof(url) );

            // With the session flag, the ticket must go before the last '#', because the part
            // after it is a fragment and is not part of the query. For example,
            // "app/index.html?x=1#/doc" becomes "app/index.html?x=1&ticket=T#/doc", and
            // "app/#/doc" becomes "app/?ticket=T#/doc".
            var builder = new StringBuilder();

            if ( useObsalinSession  )
            {
                int index = url.LastIndexOf( "#", StringComparison.OrdinalIgnoreCase );
                if ( index != -1 )
                {
                    var firstPart = url.Substring( 0, index );
                    var secondPart = url.Substring( index );
                    builder.Append( firstPart );

                    // Only the text before the '#' is searched for '?', so a '?' inside the
                    // fragment does not count as an existing query.
                    var isFirstParameter = firstPart.IndexOf( "?", StringComparison.OrdinalIgnoreCase ) == -1;
                    AppendTicket( builder, isFirstParameter );

                    if ( IsDebugEnabled )
                        AppendDebugParam( builder );

                    builder.Append( secondPart );
                }
                else
                {
                    builder.Append( url );
                    var isFirstParameter = url.IndexOf( "?", StringComparison.OrdinalIgnoreCase ) == -1;
                    AppendTicket( builder, isFirstParameter );

                    if ( IsDebugEnabled )
                        AppendDebugParam( builder );
                }
            }
            else
            {
                // Without the session flag the URL is returned unchanged, and no debug parameter
                // is added either.
                builder.Append( url );
            }

            return builder.ToString();
        }

        /// <summary>
        /// Diese Methode verwenden, falls die Webapp auch clientInfo-Elemente am Server konfiguriert hat
        ///<list type="bullet">
        ///   <item>
        ///     <description>Serverconfiguration > Client > ClientInfo</description>
        ///   </item>
        /// </list>     
        /// </summary>
        /// <param name="appNamespace"></param>
        /// <param name="appId"></param>
        /// <param name="clientInfoId"></param>
        /// <param name="useObsalinSession">append the session ticket as query parameter ticket</param>
        /// <param name="archiveEntryGuid">optional wird dieser Parameter gesetzt, benötigt auf dem Server die web app statische Variable 'guid' anstatt der lokalen Variable 'guid'</param>
        /// <param name="flowId"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public string GetWebAppUrlFor( string appNamespace, string appId, string clientInfoId, bool useObsalinSession, string archiveEntryGuid, int flowId = -1, int nodeId = -1 )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( String.IsNullOrEmpty( appNamespace ) )
                throw new ArgumentException( nameof(appNamespace) );

            if ( String.IsNullOrEmpty( appId ) )
                throw new ArgumentException( nameof(appId) );

            if ( String.IsNullOrEmpty( clientInfoId ) )
                throw new ArgumentException( nameof(clientInfoId) );

            var url = new StringBuilder();

            // The base address is taken through the business layer's workflow service, not from
            // this instance. For example, namespace "ns" and app id "viewer" give
            // "<base>apps/app/ns.viewer/?ciId=<id>&lang=..".
            url.Append( BusinessLayer.ArchiveServices.WorkflowService.GetWorkflowServerUrl() );
            url.Append( "apps/app/" );
            url.Append( appNamespace + "." + appId + "/" );
            AppendParam( url, "ciId", clientInfoId, isFirstParameter: true );
            AppendLanguage( url );

            if ( useObsalinSession )
                AppendTicket( url );

            // A null guid leaves the parameter out, but an empty string still appends "guid=".
            if ( archiveEntryGuid != null )
                AppendParam( url, "guid", archiveEntryGuid );

            // The default of -1 means the id is omitted.
            if ( flowId != -1 )
                AppendParam( url, "flowId", flowId.ToString() );

            if ( nodeId != -1)
                AppendParam( url, "nodeId", nodeId.ToString() );

            if ( IsDebugEnabled )
                AppendDebugParam( url );

            AppendTimeZone( url );

            return url.ToString();
        }

        /// <summary>
        /// Builds one of three shapes depending on jspName, then adds ticket, language, a
        /// cache-busting value, timezone and optional debug to all of them.
        /// </summary>
        public string GenerateFormUrl( string objId, int flowId = -1, int nodeId = -1, string jspName = null, string jspParams = null )
        {
            if ( IsDisposed )
                throw new ObjectDisposedException( GetType().FullName );

            if ( IXConnection == null )
                throw new InvalidOperationException( nameof(IXConnection) );

            var url = new StringBuilder();

            url.Append( GetWorkflowServerUrl() );

            if ( !String.IsNullOrEmpty( jspName ) )
            {
                // A name containing a dot is treated as a web app under "apps/app/". jspParams is
                // appended raw after '&', so it must already be query text such as "a=1&b=2".
                if ( jspName.Contains( "." ) )
                {
                    url.Append( "apps/app/" ).Append( jspName );

                    AppendParam( url, "source", "client", true );
                    AppendParam( url, "objId", objId );

                    if ( !String.IsNullOrEmpty( jspParams ) )
                        url.Append( "&" ).Append( jspParams );
                }
                else
                {
                    // Otherwise the name is a JSP page under the base, for example
                    // "myform.jsp?wfid=12&nodeid=3".
                    url.Append( jspName ).Append( ".jsp" );

                    AppendParam( url, "wfid", flowId.ToString(), isFirstParameter: true );
                    AppendParam( url, "nodeid", nodeId.ToString() );
                }
            }
            else
            {
                // With no jsp name and no usable object id there is nothing to open, so null is
                // returned before any parameters are added.
                if ( String.IsNullOrEmpty( objId ) || objId == "-1" )
                    return null;

                url.Append( "eloobjid.jsp" );

                AppendParam( url, "objid", objId, isFirstParameter: true );
                AppendParam( url, "wfid", "-1" );
                AppendParam( url, "nodeid", "-1" );
            }

            AppendTicket( url );
            AppendLanguage( url );
            // The current tick count makes every generated URL differ from the previous one.
            AppendParam( url, "random", DateTime.Now.Ticks.ToString() );

            AppendTimeZone( url );

            if ( IsDebugEnabled )
                AppendDebugParam( url );

            return url.ToString();
        }

        /// <summary>
        /// Adding an already registered form has no effect because of the HashSet.
        /// </summary>
        public void RegisterForChangeObservation( IWfForm wfForm ) 
        {
            if ( wfForm == null )
                throw new ArgumentNullException( "wfForm" );

            _registeredWfForms.Add( wfForm );

            this.LogDebug( $"Registered form for changes of dirty property: {wfForm.BrowserComponentName}" );
        }

        public void UnregisterForChangeObservation( IWfForm wfForm )
        {
            if ( wfForm == null )
                throw new ArgumentNullException( "wfForm" );

            _registeredWfForms.Remove( wfForm );
        }

        /// <summary>
        /// After disposal this returns null, not an empty list. Otherwise it lists the localized
        /// names of the forms whose IsDirty is true, in set enumeration order.
        /// </summary>
        public IReadOnlyList<string> GetUnsavedFormNames()
        {
            if ( IsDisposed )
                return null;

            var unsavedForms = new List<string>();
            foreach ( var registredForm in _registeredWfForms )
            {
                if ( registredForm.IsDirty )
                    unsavedForms.Add( registredForm.LocalizedComponentName );
            }

            return unsavedForms.AsReadOnly();
        }

        /// <summary>
        /// Calls ResetIsDirty on each registered form; it does nothing after disposal.
        /// </summary>
        public void ResetUnsavedForms()
        {
            if ( IsDisposed )
                return;

            foreach ( IWfForm wfForm in _registeredWfForms )
            {
                wfForm.ResetIsDirty();
            }
        }

        #region internal implementation

        /// <summary>
        /// Null if any link of the chain is missing. Most builders test this before the Append
        /// helpers, which dereference the session without null checks.
        /// </summary>
        private FWConnection IXConnection
        {
            get { return BusinessLayer?.DataBase?.IXConnection; }
        }

        /// <summary>
        /// Both flags are set only by LoadSettings from the registry; the builders return null when
        /// they are true.
        /// </summary>
        private bool DisableMyObsalin       { get; set; }
        private bool DisableFeed        { get; set; }

        /// <summary>
        /// Url Parameter anhängen, Separator: bei dem ersten Parameter '?', bei weiteren '&'
        /// </summary>
        /// <param name="url"> an die url wird angehängt </param>
        /// <param name="paramName"></param>
        /// <param name="value"></param>
        /// <param name="isFirstParameter"></param>
        private void AppendParam( StringBuilder url, string paramName, string value, bool isFirstParameter = false )
        {
            // The value is appended exactly as given, with no URL encoding; a null value yields
            // "name=".
            url.Append( (isFirstParameter ? "?" : "&") + paramName + "=" + value );
        }

        /// <summary>
        /// Url Parameter 'ticket' anhaengen, enthaelt den Ticket der Session
        /// </summary>
        /// <param name="url"> an die url wird angehängt </param>
        /// <param name="isFirstParameter"></param>
        private void AppendTicket( StringBuilder url, bool isFirstParameter = false )
        {
            // The ticket is read from the current login result on every call, so a new session's
            // ticket is picked up without caching.
            var ticket = IXConnection.Session.LoginResult.clientInfo.ticket;
            AppendParam( url, "ticket", ticket, isFirstParameter );
        }

        /// <summary>
        /// Url Parameter 'userid' anhaengen, enthaelt die User Id
        /// </summary>
        /// <param name="url"></param>
        private void AppendUserId( StringBuilder url )
        {
            // The session user's numeric id, converted to text.
            var userId = BusinessLayer.DataBase.IXConnection.Session.User.id;
            AppendParam( url, "userid", userId.ToString() );
        }

        /// <summary>
        /// Url Parameter 'lang' anhaengen, enthaelt die Sprachkennung der Session
        /// </summary>
        /// <param name="url"></param>
        private void AppendLanguage( StringBuilder url )
        {
            var lang = IXConnection.Session.LoginResult.clientInfo.language;
            AppendParam( url, "lang", lang );
        }

        private void AppendStyleParams( StringBuilder url )
        {
            // Each colour equal to Transparent is left out. For example, a base colour of #0072C6
            // becomes baseColor=0072C6.
            if ( FeedBaseColor != Colors.Transparent )
            {
                var hex = GetColorAsHexValue( FeedBaseColor );
                AppendParam( url, "baseColor", hex );
            }

            if ( FeedLinkColor != Colors.Transparent )
            {
                var hex = GetColorAsHexValue( FeedLinkColor );
                AppendParam( url, "linkColor", hex );
            }

            if ( FeedButtonColor != Colors.Transparent )
            {
                var hex = GetColorAsHexValue( FeedButtonColor );
                AppendParam( url, "buttonColor", hex );
            }

            if ( FeedRollOverColor != Colors.Transparent )
            {
                var hex = GetColorAsHexValue( FeedRollOverColor );
                AppendParam( url, "buttonColorHover", hex );
            }

            if ( FeedDarkBaseColor != Colors.Transparent )
            {
                var hex = GetColorAsHexValue( FeedDarkBaseColor );
                AppendParam( url, "darkBaseColor", hex );
            }
        }

        /// <summary>
        /// Parameter 'timezone' für die Zeitzone anhängen
        /// </summary>
        /// <param name="url"></param>
        private void AppendTimeZone( StringBuilder url )
        {
            // Uses the local offset at the current moment, so daylight saving is reflected. Only
            // the Hours component is used, with the inverted Etc sign: an offset of 5:30 gives "Etc/GMT-5".
            var timeZone = TimeZone.CurrentTimeZone;
            var offset = timeZone.GetUtcOffset( DateTime.Now );

            AppendParam( url, "timezone", string.Format( "Etc/GMT{0}{1}", offset.Hours > 0 ? "-" : "+", Math.Abs( offset.Hours ) ) );
        }

        /// <summary>
        /// Parameter 'debug' für Debugging anhängen
        /// </summary>
        /// <param name="url"></param>
        private void AppendDebugParam( StringBuilder url )
        {
            AppendParam( url, "debug", "true" );
        }

        /// <summary>
        /// For example, "[f(x)]" (length 6) passes, while "[f()]" (length 5) fails the length test
        /// even though it has all the brackets.
        /// </summary>
        private bool IsFormWorkflow( string formWorkflowDef )
        {
            // die form definition muss in eckigen Klammern stehen, runde Klammern enthalten
            // und laenger als MIN_FORM_FLOW_LENGTH Zeichen sein
            return formWorkflowDef.StartsWith( SQUARED_BRACKET_OPEN ) &&
                   formWorkflowDef.EndsWith( SQUARED_BRACKET_CLOSE ) &&
                   formWorkflowDef.Contains( ROUND_BRACKET_OPEN ) &&
                   formWorkflowDef.Contains( ROUND_BRACKET_CLOSE ) &&
                   formWorkflowDef.Length > MIN_FORM_FLOW_LENGTH;
        }

        private string GetJspName( string formWorkflowDef )
        {
            var index = formWorkflowDef.IndexOf( ROUND_BRACKET_OPEN, StringComparison.InvariantCultureIgnoreCase );
            if ( index == -1 )
                return String.Empty;

            // Starts after '[' and uses length index-1, which ends just before '('. For
            // "[myform(a=1)]", '(' is at 7, so Substring(1,6) gives "myform".
            var jspName = formWorkflowDef.Substring( SQUARED_BRACKET_OPEN.Length, index - 1 );
            return jspName;
        }

        private string GetParams( string formWorkflowDef )
        {
            var startIndex = formWorkflowDef.IndexOf( ROUND_BRACKET_OPEN, StringComparison.InvariantCultureIgnoreCase );
            if ( startIndex < 0 )
                return String.Empty;

            // The search for ')' starts at '(', so earlier ')' characters are ignored. For
            // "[myform(a=1)]", the start is 7 and the end is 11, giving length 3 and "a=1"; "()"
            // yields an empty string.
            var endIndex = formWorkflowDef.IndexOf( ROUND_BRACKET_CLOSE, startIndex, StringComparison.InvariantCultureIgnoreCase );
            if ( endIndex < 0 )
                return String.Empty;

            var anzDigits = endIndex - startIndex - 1;

            var jspParams = formWorkflowDef.Substring( startIndex + 1, anzDigits );
            return jspParams;
        }

        private string GetColorAsHexValue( Color color )
        {
            // Two uppercase hex digits per channel with alpha dropped and no '#'. For example,
            // R=0x00, G=0x72, B=0xC6 gives "0072C6".
            return color.R.ToString( "X2" ) + color.G.ToString( "X2" ) + color.B.ToString( "X2" );
        }

        private void LoadSettings()
        {
            var database = _businessLayer?.DataBase;

            if ( database == null )
            {
                return;
            }

            // Each value is read from the machine or user area under this root; any value above 0
            // turns the flag on, and an absent value defaults to 0, which is off.
            var registryRoot = database.ApplicationMainRootRegistryKey;

            DisableMyObsalin          = RegistryUtils.GetMachineOrUserInt( registryRoot, "disableMyObsalin", 0 ) > 0;
            DisableFeed           = RegistryUtils.GetMachineOrUserInt( registryRoot, "disableFeed",  0 ) > 0;
            IsDebugEnabled        = RegistryUtils.GetMachineOrUserInt( registryRoot, "wfDebug",      0 ) > 0;
        }

        protected virtual void OnPropertyChanged( [CallerMemberName] string property = null )
        {
            PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( property ) );
        }

        /// <summary>
        /// A second call does nothing. Setting BusinessLayer to null goes through its setter, which
        /// clears the app data and raises PropertyChanged. Dropping the form set is why
        /// GetUnsavedFormNames and ResetUnsavedForms check IsDisposed first.
        /// </summary>
        protected virtual void Dispose( bool isDisposing ) 
        {
            if ( IsDisposed )
                return;

            if ( isDisposing )
            {
                BusinessLayer = null;
                _registeredWfForms = null;
            }
            
            IsDisposed = true;
        }

        #endregion
    }
}
