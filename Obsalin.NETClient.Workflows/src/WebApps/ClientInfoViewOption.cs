/*
 * Turns a client-info JSON object from the workflow server into read-only objects: the view where
 * a web app appears, the selector of archive entries it applies to, and the web app itself. Each
 * part is built only when its key holds a non-null token, so callers must null-check View,
 * Selector and WebApp. String values are upper-cased before being matched against constants; an
 * unknown view type or show stays null, while an unknown focus falls back to Feed. The web app's
 * icon is fetched lazily from the archive through the connection passed to the constructor and
 * kept once loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.WebApps
{
    /// <summary>
    /// A client info of the workflow server: where a web app is shown (view), for which archive entries (selector) and which app (webApp).
    /// </summary>
    public class ClientInfoViewOption
    {
        /// <summary>
        /// The connection is used only by the web app to load its icon; a null connection just
        /// means no icon.
        /// </summary>
        public ClientInfoViewOption( JToken clientInfoToken, FWConnection ixConn )
        {
            if ( clientInfoToken == null )
                throw new ArgumentNullException( nameof(clientInfoToken) );

            Id          = clientInfoToken["id"].TryGetStringValue();
            View        = !clientInfoToken["view"].IsNull() ? new ClientInfoView( clientInfoToken["view"] ) : null;
            Selector    = !clientInfoToken["selector"].IsNull() ? new ClientInfoSelector( clientInfoToken["selector"] ) : null;
            WebApp      = !clientInfoToken["webApp"].IsNull() ? new ClientInfoWebApp( clientInfoToken["webApp"], ixConn ) : null;
        }

        public string               Id          { get; }
        public ClientInfoView       View        { get; }
        public ClientInfoSelector   Selector    { get; }
        public ClientInfoWebApp     WebApp      { get; }

        /// <summary>
        /// A web app counts only if it has a url or an id; for example, a webApp object holding
        /// only a name gives false.
        /// </summary>
        public bool HasWebApp()
        {
            return WebApp != null && ( !String.IsNullOrEmpty( WebApp.Url ) || !String.IsNullOrEmpty( WebApp.Id ) );
        }
    }

    public class ClientInfoView
    {
        public ClientInfoView( JToken viewToken )
        {
            // A missing type yields the empty default, so ToUpperInvariant never runs on null; no
            // match leaves Type null.
            switch ( viewToken["type"].TryGetStringValue( String.Empty ).ToUpperInvariant() )
            {
                case WfConstants.CLIENT_INFO_VIEW_TYPE_DOV_VIEW:
                    Type = ClientInfoViewType.DocView;
                    break;
                case WfConstants.CLIENT_INFO_VIEW_TYPE_REGION:
                    Type = ClientInfoViewType.Region;
                    break;
            }

            switch ( viewToken["focus"].TryGetStringValue( String.Empty ).ToUpperInvariant() )
            {
                case WfConstants.CLIENT_INFO_VIEW_FOCUS_APP:      Focus = ClientInfoViewFocus.App;      break;
                case WfConstants.CLIENT_INFO_VIEW_FOCUS_CONTENT:  Focus = ClientInfoViewFocus.Content;  break;
                case WfConstants.CLIENT_INFO_VIEW_FOCUS_FORM:     Focus = ClientInfoViewFocus.Form;     break;
                case WfConstants.CLIENT_INFO_VIEW_FOCUS_FULLTEXT: Focus = ClientInfoViewFocus.Fulltext; break;
                case WfConstants.CLIENT_INFO_VIEW_FOCUS_INDEX:    Focus = ClientInfoViewFocus.Index;    break;
                // A missing or unknown focus becomes Feed, so Focus always has a value.
                default:                                          Focus = ClientInfoViewFocus.Feed;     break;
            }

            // There is no default here, so Show stays null for a missing or unknown value.
            switch ( viewToken["show"].TryGetStringValue( String.Empty ).ToUpperInvariant() )
            {
                case WfConstants.CLIENT_INFO_VIEW_SHOW_CONTENT:           Show = ClientInfoViewShow.Content;         break;
                case WfConstants.CLIENT_INFO_VIEW_SHOW_CONTENT_FEED:      Show = ClientInfoViewShow.ContentFeed;     break;
                case WfConstants.CLIENT_INFO_VIEW_SHOW_CONTENT_FORM:      Show = ClientInfoViewShow.ContentForm;     break;
                case WfConstants.CLIENT_INFO_VIEW_SHOW_CONTENT_FORM_FEED: Show = ClientInfoViewShow.ContentFormFeed; break;
                case WfConstants.CLIENT_INFO_VIEW_SHOW_FORM:              Show = ClientInfoViewShow.Form;            break;
                case WfConstants.CLIENT_INFO_VIEW_SHOW_FORM_FEED:         Show = ClientInfoViewShow.FormFeed;        break;
            }
        }

        /// <summary>
        /// Null for a type the client does not know, so the option is neither a document view nor a region.
        /// </summary>
        public ClientInfoViewType?  Type    { get; }
        public ClientInfoViewFocus  Focus   { get; }
        public ClientInfoViewShow?  Show    { get; }
    }

    public class ClientInfoSelector
    {
        public ClientInfoSelector( JToken selectorToken )
        {
            DocMask = !selectorToken["docMask"].IsNull() ? new ClientInfoDocMask( selectorToken["docMask"] ) : null;

            // Guids given in any other shape than an array, such as a single string, leave Guids
            // null.
            var guidsToken = selectorToken["guids"] as JArray;
            if ( guidsToken != null )
            {
                Guids = new List<string>();
                foreach ( var guid in guidsToken )
                {
                    var value = guid.TryGetStringValue();
                    // Entries that yield null or empty are skipped, so an array of only such
                    // entries leaves an empty list.
                    if ( !String.IsNullOrEmpty( value ) )
                        Guids.Add( value );
                }
            }
        }

        public ClientInfoDocMask    DocMask { get; }
        public List<string>         Guids   { get; }

        /// <summary>
        /// A selector picks entries only when it names a doc mask or guids.
        /// </summary>
        public bool IsValid()
        {
            // For example, {"guids":[""]} gives an empty list and no doc mask, so the selector is
            // invalid.
            return DocMask != null || ( Guids != null && Guids.Count > 0 );
        }
    }

    public class ClientInfoDocMask
    {
        public ClientInfoDocMask( JToken docMaskToken )
        {
            // Falls back to -1 when the id is missing or unreadable as an int.
            Id = docMaskToken["id"].TryGetIntValue( -1 );
        }

        public int Id { get; }
    }

    public class ClientInfoWebApp
    {
        private readonly FWConnection _ixConn;
        private readonly string _iconId;
        /// <summary>
        /// Stays null until an icon loads; a failed load returns null, so the next read of Icon
        /// tries the download again.
        /// </summary>
        private object _icon;

        public ClientInfoWebApp( JToken webAppToken, FWConnection ixConn )
        {
            _ixConn             = ixConn;
            Id                  = webAppToken["id"].TryGetStringValue();
            // Name falls back to an empty string, while Id, Url and AppNamespace may be null.
            Name                = webAppToken["name"].TryGetStringValue( String.Empty );
            Url                 = webAppToken["url"].TryGetStringValue();
            AppNamespace        = webAppToken["namespace"].TryGetStringValue();
            UseObsalinSession   = webAppToken["useSession"].TryGetBoolValue();
            _iconId             = webAppToken["icon"].TryGetStringValue();
        }

        public string   Id                  { get; }
        public string   Name                { get; }
        public string   Url                 { get; }
        public string   AppNamespace        { get; }
        public bool     UseObsalinSession   { get; }

        /// <summary>
        /// The icon is an archive document (id or guid); it is downloaded through the connection on first use.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                // Loading is attempted only when an icon id and a connection are present;
                // otherwise Icon is null.
                if ( _icon == null && !String.IsNullOrEmpty( _iconId ) && _ixConn != null )
                    _icon = LoadIcon();

                return _icon as ImageSource;
            }
        }

        private ImageSource LoadIcon()
        {
            try
            {
                // A missing document or one without a file gives no icon, and a later read
                // retries.
                var iconDocument = _ixConn.Content.GetDocument( _iconId );
                if ( iconDocument == null || !iconDocument.HasFile )
                    return null;

                iconDocument.Download();

                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole file during EndInit, so the downloaded file is not kept
                // open by the image.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri( iconDocument.LocalFile );
                image.EndInit();
                // A frozen image can no longer change and can be used from threads other than the
                // one that created it.
                image.Freeze();
                return image;
            }
            catch ( Exception ex )
            {
                this.LogError( $"Could not load icon {_iconId} of web app {Id}.", ex );
                return null;
            }
        }
    }
}
