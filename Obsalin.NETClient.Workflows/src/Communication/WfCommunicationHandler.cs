/*
 * Connects one WPF WebBrowser to an IWfMessageHandler through JSON messages that are exchanged by
 * running script in the page. Each time the browser loads, navigates or refreshes, it installs a
 * scripting object and starts a handshake. Outgoing messages are dropped until
 * IsHandshakeSuccessful is set. A message that expects a reply gets an increasing request id, and
 * its response handler is stored under that id. Incoming messages first resolve a pending response
 * handler, then go to the message handler by type and, for plain messages, by name. After
 * disposal, sending throws, while receiving and internal sends return silently.
 */
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Workflows.Extensions;
using Obsalin.NETClient.Workflows.Helpers;
using Obsalin.NETClient.Workflows.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    /// <para>Base implementation of a communication handling for embedded worklows. This class initializes an communication interface on the 
    /// page owning the embedded <see cref="WebBrowser"/> instance to allow management of selection, hyperlinks and events. Event handling
    /// is developer editable.</para>
	/// <para>This handler listens to several state events and handles communication with the "outside world" in terms of hyperlinks, 
    /// selection change or executing events.</para>
    /// </summary>
    public class WfCommunicationHandler : IWfMessageSender, IDisposable
    {
        /// <summary>
        /// Held weakly, so this handler does not keep the browser alive. Once the browser is
        /// collected, sends do nothing.
        /// </summary>
        private WeakReference<WebBrowser> _webBrowser = null;
        private IWfMessageHandler _wfMessageHandler = null;
        /// <summary>
        /// Source of request ids. The first tracked request gets 1, the next 2. Messages sent
        /// without a response handler leave the counter unchanged.
        /// </summary>
        private int _requestCount = 0;
        /// <summary>
        /// Pending replies keyed by request id. An entry is removed when its response arrives.
        /// </summary>
        private Dictionary<int, IWfMessageResponseHandler> _responseHandlerDictionary = null;
        private bool _isHandshakeSuccessful = false;
        private WebBrowserEventProvider _eventProvider = null;

        public WfCommunicationHandler(WebBrowser webBrowser, IWfMessageHandler wfMessageHandler)
        {
            if (webBrowser == null)
            {
                throw new ArgumentNullException(nameof(webBrowser));
            }

            if (wfMessageHandler == null)
            {
                throw new ArgumentNullException(nameof(wfMessageHandler));
            }

            _webBrowser = new WeakReference<WebBrowser>(webBrowser);

            _requestCount = 0;
            _responseHandlerDictionary = new Dictionary<int, IWfMessageResponseHandler>();

            // Also sets the handler's MessageSender to this instance, so the handler can reply
            // through SendMessage.
            UpdateMessageHandler(wfMessageHandler);

            // All three browser events lead to HandleBrowserPageLoaded, so every new page gets the
            // scripting object and a fresh handshake.
            _eventProvider = new WebBrowserEventProvider(webBrowser);
            _eventProvider.Loaded += BrowserEventProvider_Loaded;
            _eventProvider.Navigated += BrowserEventProvider_Navigated;
            _eventProvider.Refreshed += BrowserEventProvider_Refreshed;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsHandshakeSuccessful
        {
            get
            { return _isHandshakeSuccessful; }
            // Set from inside this assembly. Every assignment, true or false, also resets the
            // message handler's dirty state.
            internal set
            {
                _isHandshakeSuccessful = value;
                _wfMessageHandler?.ResetIsDirty();
            }
        }

        /// <summary>
        /// The <see cref="WebBrowser"/> instance handled.
        /// </summary>
        public WebBrowser WebBrowser
        {
            // Returns null once the browser has been collected or after Dispose has cleared the
            // reference.
            get
            {
                WebBrowser webBrowser = null;
                if (_webBrowser != null)
                {
                    _webBrowser.TryGetTarget(out webBrowser);
                }
                return webBrowser;
            }
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Update the message handler. The message handler consumes all messages received from any obsalin component.
        /// Topic and activation handling must be done here.
        /// After the handler has been updated, the workflow has to receive its new state via <see cref="IWfMessageSender.SendMessage(EventMessage, IWfMessageResponseHandler)"/>
        /// </summary>
        /// <param name="wfMessageHandler">the new message handler</param>
        public void UpdateMessageHandler(IWfMessageHandler wfMessageHandler)
        {
            if (wfMessageHandler == null)
            {
                throw new ArgumentNullException(nameof(wfMessageHandler));
            }

            _wfMessageHandler = wfMessageHandler;
            _wfMessageHandler.MessageSender = this;
        }

        /// <summary>
        /// Send a message to the webBrowser.
        /// </summary>
        /// <param name="eventMessage">the message to be send</param>
        /// <param name="responseHandler">for custom responses. Set to null if response is not needed.</param>
        public void SendMessage(EventMessage eventMessage, IWfMessageResponseHandler responseHandler)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            if (eventMessage == null)
            {
                throw new ArgumentNullException(nameof(eventMessage));
            }

            // Before the handshake the message is only logged. Its response handler is not
            // registered either, so it will never be called.
            if (!IsHandshakeSuccessful)
            {
                this.LogInfo($"Couldn't send message because handshake wasn't yet successful. Message: {eventMessage}");
                return;
            }

            if (responseHandler != null)
            {
                // Creates the metadata when it is missing, so the request id has somewhere to go.
                var metaData = eventMessage.MetaData ?? (eventMessage.MetaData = new EventMessageMetaData());
                
                // Generate new unique request id and store it inside message meta data object
                _requestCount++;
                metaData.RequestId = _requestCount;

                // Add response handler to handler pool
                _responseHandlerDictionary.Add(_requestCount, responseHandler);
            }

            // Plain messages travel as MessageType.Message. The handshake instead uses
            // HandshakeFrameparent.
            var message = new Message(MessageType.Message, eventMessage);
            SendMessageInternal(message);
        }

        /// <summary>
        /// Entry point for messages that arrive from the page. A null message, or any message after
        /// disposal, is ignored.
        /// </summary>
        internal void OnMessageReceived(EventMessage eventMessage)
        {
            if (IsDisposed)
            {
                return;
            }
            if (eventMessage == null)
            {
                return;
            }

            IWfMessageResponseHandler messageResponseHandler = null;

            // Check if it is a response to a previous message which expects it.
            if (eventMessage.Type == EventMessageType.Response)
            {
                // Check if correct metadata exists.
                var metaData = eventMessage.MetaData;
                // A RequestId of -1 counts as no id. A response without an id throws below, to the
                // caller.
                if (metaData != null && metaData.RequestId != -1)
                {
                    // Find & remove corresponding handler.
                    _responseHandlerDictionary.TryGetValue(metaData.RequestId, out messageResponseHandler);
                    // Removing the entry means each id is answered once. An unknown id finds no
                    // handler, so no callback runs.
                    _responseHandlerDictionary.Remove(metaData.RequestId);

                    // Handle this response via callback, then continue with normal message handling.
                    messageResponseHandler?.OnResponseMessageReceived(eventMessage.Data, eventMessage);
                }
                else
                {
                    throw new InvalidOperationException("Response received, but no responseHandler found: " + eventMessage.Name);
                }
            }

            if (_wfMessageHandler == null)
            {
                return;
            }

            // Message it is NOT a message
            if (eventMessage.Type != EventMessageType.Message)
            {
                // It is NOT a message but a custom message
                if (eventMessage.Type == EventMessageType.CustomMessage)
                {
                    _wfMessageHandler.OnCustomMessage(eventMessage.Data, eventMessage);
                }
                else
                {
                    _wfMessageHandler.OnUnknownMessage(eventMessage.Data, eventMessage);
                }
            }
            else
            {
                // It is a message of type Message
                HandleMessage(eventMessage);
            }
        }

        private void StartHandshake()
        {
            if (IsDisposed)
            {
                return;
            }

            // Goes straight to SendMessageInternal, which skips the handshake check that
            // SendMessage makes. This lets the handshake itself get through.
            var message = new Message(MessageType.HandshakeFrameparent, null);
            SendMessageInternal(message);
        }

        private void SendMessageInternal(Message message)
        {
            if (IsDisposed)
            {
                return;
            }
            var jsonMessage = JsonConvert.SerializeObject(message);

            // Wrap message with js code so it is invoked by the browsers window
            string javaScriptMessage = string.Format("try {{if (obsalin && obsalin.communication && obsalin.communication.PostMessageHandler) {{obsalin.communication.PostMessageHandler.handleMessage({{data: {0}}});}}}} catch (e){{}}", jsonMessage);

            this.LogDebug($"Sends a message {jsonMessage}");

            WebBrowser browser = null;
            _webBrowser?.TryGetTarget(out browser);

            // The script runs through the browser's Dispatcher. If the browser is gone, the
            // null-conditional calls skip sending.
            browser?.Dispatcher?.CheckInvoke(() =>
            {
                try
                {
                    // Nothing is sent while there is no page or the page is about:blank.
                    if (browser.Source != null && !string.Equals(browser.Source.AbsoluteUri, "about:blank"))
                    {
                        browser.InvokeJavaScript(javaScriptMessage);
                    }
                }
                catch (Exception ex)
                {
                    // Script errors are logged and not rethrown, so senders never see a failed
                    // delivery.
                    this.LogError("An error occured while invoking java script code in browser. ", ex);
                }
            });
        }

        private void HandleMessage(EventMessage eventMessage)
        {
            // The names match those that EventMessageFactory creates. Any name without a case,
            // including none, goes to OnUnknownMessage.
            switch (eventMessage.Name)
            {
                case "SAVED":
                    _wfMessageHandler.OnSavedEvent(eventMessage.Data, eventMessage);
                    break;
                case "DONE":
                    _wfMessageHandler.OnDoneEvent(eventMessage.Data, eventMessage);
                    break;
                case "DIRTY":
                    _wfMessageHandler.OnDirtyEvent(eventMessage.Data, eventMessage);
                    break;
                case "CHANGED":
                    _wfMessageHandler.OnChangedEvent(eventMessage.Data, eventMessage);
                    break;
                case "LOG":
                    _wfMessageHandler.OnLogEvent(eventMessage.Data, eventMessage);
                    break;
                case "TRACK":
                    _wfMessageHandler.OnTrackEvent(eventMessage.Data, eventMessage);
                    break;
                case "CONFIGURATION":
                    _wfMessageHandler.OnConfigurationEvent(eventMessage.Data, eventMessage);
                    break;
                case "GOTO":
                    _wfMessageHandler.OnGotoFunction(eventMessage.Data, eventMessage);
                    break;
                case "VIEW":
                    _wfMessageHandler.OnViewFunction(eventMessage.Data, eventMessage);
                    break;
                case "CLOSEVIEW":
                    _wfMessageHandler.OnCloseViewFunction(eventMessage.Data, eventMessage);
                    break;
                case "GETGUID":
                    _wfMessageHandler.OnGetGuidFunction(eventMessage.Data, eventMessage);
                    break;
                case "GETUSER":
                    _wfMessageHandler.OnGetUserFunction(eventMessage.Data, eventMessage);
                    break;
                case "SHOWUSER":
                    _wfMessageHandler.OnShowUserFunction(eventMessage.Data, eventMessage);
                    break;
                case "SETOCRDATA":
                    _wfMessageHandler.OnSetOcrDataFunction(eventMessage.Data, eventMessage);
                    break;
                case "OPENBROWSER":
                    _wfMessageHandler.OnOpenBrowserFunction(eventMessage.Data, eventMessage);
                    break;
                case "SELECT":
                    _wfMessageHandler.OnSelectFunction(eventMessage.Data, eventMessage);
                    break;
                default:
                    _wfMessageHandler.OnUnknownMessage(eventMessage.Data, eventMessage);
                    break;
            }
        }

        /// <summary>
        /// Handle the browser page's "loaded" browser event and set an object to the respective scripting interface, so the Obsalin 
        /// webclient workflow can interact with this object to send its message way around.
        /// </summary>
        public void HandleBrowserPageLoaded()
        {
            try
            {
                if (_webBrowser == null || !_webBrowser.TryGetTarget(out var browser))
                {
                    return;
                }

                // We should set the object before the handshake.
                browser.ObjectForScripting = new WfCommunicationInterface(this);
                StartHandshake();
            }
            catch (Exception ex)
            {
                this.LogError("While setting object for scripting and beginning handshake, an exception occured.", ex);
            }
        }

        private void BrowserEventProvider_Loaded(object sender, EventArgs e)
        {
            HandleBrowserPageLoaded();
        }
        private void BrowserEventProvider_Navigated(object sender, EventArgs e)
        {
            HandleBrowserPageLoaded();
        }
        private void BrowserEventProvider_Refreshed(object sender, EventArgs e)
        {
            HandleBrowserPageLoaded();
        }

        /// <summary>
        /// Runs its body once. It unhooks Navigated and Refreshed, disposes the event provider and
        /// drops the browser, message handler and pending-reply references.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (!IsDisposed)
            {
                if (isDisposing)
                {
                    _eventProvider.Navigated -= BrowserEventProvider_Navigated;
                    _eventProvider.Refreshed -= BrowserEventProvider_Refreshed;
                    _eventProvider.Dispose();
                    _eventProvider = null;
                    _webBrowser = null;
                    _wfMessageHandler = null;
                    _responseHandlerDictionary = null;
                }

                // Set whether or not isDisposing is true, so later calls see the instance as
                // disposed.
                IsDisposed = true;
            }
        }
    }
}
