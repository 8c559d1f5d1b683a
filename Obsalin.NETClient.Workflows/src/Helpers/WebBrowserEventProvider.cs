using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Controls;
using System.Windows.Navigation;
using Obsalin.NETClient.Common.Extensions;
using SHDocVw;

namespace Obsalin.NETClient.Workflows.Helpers
{
    /// <summary>
    /// Meldet, wann die Seite eines <see cref="WebBrowser"/> geladen, weiternavigiert oder neu geladen wurde.
    /// Geladen kommt vom WebBrowser selbst; Navigieren und Neuladen kommen von den Ereignissen des Browser Controls
    /// (<see cref="DWebBrowserEvents2"/>), da ein Neuladen der Seite im WebBrowser kein Ereignis ausloest.
    /// </summary>
    public class WebBrowserEventProvider : IDisposable
    {
        private readonly WebBrowser _webBrowser;
        private BrowserEventsSink _sink;
        private IConnectionPoint _connectionPoint;
        private int _connectionCookie;
        /// <summary>
        /// Set from Navigating until the page is loaded: downloads in between belong to the navigation, any other
        /// download begins a reload of the page.
        /// </summary>
        private bool _isNavigating;

        public WebBrowserEventProvider( WebBrowser webBrowser )
        {
            if ( webBrowser == null )
                throw new ArgumentNullException( nameof(webBrowser) );

            _webBrowser = webBrowser;
            _webBrowser.Navigating += WebBrowser_Navigating;
            _webBrowser.LoadCompleted += WebBrowser_LoadCompleted;

            ConnectBrowserEvents();
        }

        public event EventHandler Loaded;
        public event EventHandler Navigated;
        public event EventHandler Refreshed;

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if ( IsDisposed )
                return;

            _webBrowser.Navigating -= WebBrowser_Navigating;
            _webBrowser.LoadCompleted -= WebBrowser_LoadCompleted;
            DisconnectBrowserEvents();

            IsDisposed = true;
        }

        private void WebBrowser_Navigating( object sender, NavigatingCancelEventArgs e )
        {
            _isNavigating = true;

            // the browser control exists once the first navigation starts
            ConnectBrowserEvents();
        }

        private void WebBrowser_LoadCompleted( object sender, NavigationEventArgs e )
        {
            _isNavigating = false;
            Loaded?.Invoke( this, EventArgs.Empty );
        }

        private void BrowserControl_NavigateComplete2( object pDisp, ref object url )
        {
            // only the page itself, not its frames
            if ( ReferenceEquals( pDisp, BrowserControl ) )
                Navigated?.Invoke( this, EventArgs.Empty );
        }

        private void BrowserControl_DownloadBegin()
        {
            if ( !_isNavigating )
                Refreshed?.Invoke( this, EventArgs.Empty );
        }

        /// <summary>
        /// The browser control the WebBrowser hosts; the WebBrowser keeps it to itself.
        /// </summary>
        private object BrowserControl
        {
            get { return typeof(WebBrowser).GetProperty( "ActiveXInstance", BindingFlags.Instance | BindingFlags.NonPublic )?.GetValue( _webBrowser ); }
        }

        private void ConnectBrowserEvents()
        {
            if ( _connectionPoint != null )
                return;

            try
            {
                var connectionPointContainer = BrowserControl as IConnectionPointContainer;
                if ( connectionPointContainer == null )
                    return;

                var eventsId = typeof(DWebBrowserEvents2).GUID;
                connectionPointContainer.FindConnectionPoint( ref eventsId, out _connectionPoint );

                _sink = new BrowserEventsSink();
                _sink.NavigateComplete2 += BrowserControl_NavigateComplete2;
                _sink.DownloadBegin += BrowserControl_DownloadBegin;
                _connectionPoint.Advise( _sink, out _connectionCookie );
            }
            catch ( Exception ex )
            {
                _connectionPoint = null;
                this.LogError( "Could not connect to the events of the browser control.", ex );
            }
        }

        private void DisconnectBrowserEvents()
        {
            if ( _connectionPoint == null )
                return;

            try
            {
                _connectionPoint.Unadvise( _connectionCookie );
            }
            catch ( Exception ex )
            {
                this.LogError( "Could not disconnect from the events of the browser control.", ex );
            }

            _sink.NavigateComplete2 -= BrowserControl_NavigateComplete2;
            _sink.DownloadBegin -= BrowserControl_DownloadBegin;
            _sink = null;
            _connectionPoint = null;
        }

        /// <summary>
        /// Receives the events of the browser control and hands them on.
        /// </summary>
        [ComVisible( true )]
        [ClassInterface( ClassInterfaceType.None )]
        private sealed class BrowserEventsSink : DWebBrowserEvents2
        {
            public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;
            public event DWebBrowserEvents2_DownloadBeginEventHandler DownloadBegin;

            void DWebBrowserEvents2.DownloadBegin()
            {
                DownloadBegin?.Invoke();
            }

            void DWebBrowserEvents2.NavigateComplete2( object pDisp, ref object URL )
            {
                NavigateComplete2?.Invoke( pDisp, ref URL );
            }
        }
    }
}
