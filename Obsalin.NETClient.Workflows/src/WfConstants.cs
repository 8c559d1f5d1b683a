namespace Obsalin.NETClient.Workflows
{
    public static class WfConstants
    {
        internal const string JAVA_SCRIPT_SEND_MESSAGE =
            "try {{" +
            "if (obsalin && obsalin.communication && obsalin.communication.PostMessageHandler) {{" +
            "obsalin.communication.PostMessageHandler.handleMessage({{data: {0}}});" +
            "}}" +
            "}} catch (e){{}}";

        internal const string DMS_DESKTOP_REFERENCE_ID = "DMS_DESKTOP";

        public const string MESSAGE_TYPE_MESSAGE = "message";

        public const string MESSAGE_TYPE_HANDSHAKE_FRAMEPARENT = "handshake-frameparent";

        public const string MESSAGE_TYPE_HANDSHAKE_SUCCESS = "handshake-success";

        public const string EVENT_MESSAGE_TYPE_MESSAGE = "MESSAGE";

        public const string EVENT_MESSAGE_TYPE_CUSTOM_MESSAGE = "CUSTOMMESSAGE";

        /// <summary>
        /// WF issue sent whenever a near requested response for previously messages should be passed back
        /// to WebFlow.
        /// </summary>
        public const string EVENT_MESSAGE_TYPE_RESPONSE = "RESPONSE";

        /// <summary>
        /// WF event sent whenever changes have been applied successfully.
        /// </summary>
        public const string EVENT_SAVED = "SAVED";

        /// <summary>
        /// WF event sent whenever ressubmission is performed.
        /// </summary>
        public const string EVENT_DONE = "DONE";

        /// <summary>
        /// WF event sent whenever changes should be applied to the client.
        /// </summary>
        public const string EVENT_DIRTY = "DIRTY";

        /// <summary>
        /// WF event send whenever copletion data fields contents have been changed. Might be of interest to
        /// synchronize web form with OBSALIN form.
        /// </summary>
        public const string EVENT_CHANGED = "CHANGED";

        /// <summary>
        /// WF event wheneber the DOM event customization is requested.
        /// </summary>
        public const string EVENT_CONFIGURATION = "CONFIGURATION";

        /// <summary>
        /// WF event which is used to log application notes managed by OBSALIN Client.
        /// </summary>
        public const string EVENT_LOG = "LOG";

        /// <summary>
        /// WF event which is used to track application data managed by OBSALIN Client.
        /// </summary>
        public const string EVENT_TRACK = "TRACK";

        /// <summary>
        /// WF command used to switch to a certain node in client with dataId as parameterId.
        /// </summary>
        public const string FUNCTION_GOTO = "GOTO";

        /// <summary>
        /// WF command which supported the multi selection.
        /// </summary>
        public const string FUNCTION_SELECT = "SELECT";

        /// <summary>
        /// WF command to surely display a certin form/document context.
        /// </summary>
        public const string FUNCTION_VIEW = "VIEW";

        /// <summary>
        /// WF command to close an already displayed form/document context.
        /// </summary>
        public const string FUNCTION_CLOSEVIEW = "CLOSEVIEW";

        /// <summary>
        /// <para>
        /// WF function request to pass the unique session id to the requester from the OBSALIN 
        /// client connected to.
        /// </para>
        /// 
        /// <para>
        /// WF should not be requested to work additionally with session secret which
        /// might be provided as an additional parameter by OBSALIN in the future. 
        /// </para>
        /// </summary>
        public const string FUNCTION_GETGUID = "GETGUID";

        /// <summary>
        /// <para>
        /// WF function used to request the current user's id and user name from OBSALIN Client.
        /// </para>
        /// </summary>
        public const string FUNCTION_GETUSER = "GETUSER";

        /// <summary>
        /// <para>
        /// WF function to show a certain user profile in OBSALIN.
        /// </para>
        /// 
        /// <para>
        /// WF should take care that the unac id is valid since OBSALIN does not check this in any way.
        /// </para>
        /// </summary>
        public const string FUNCTION_SHOWUSER = "SHOWUSER";

        /// <summary>
        /// <para>
        /// WF function used to pass result of an OCR into OBSALIN into certain fields of the document.
        /// </para>
        /// 
        /// <para>
        /// This function has to be passed to the client in the DOM for registration rather than to WF.
        /// </para>
        /// 
        /// <para>
        /// This function is allowed to be requested by node dataId.
        /// </para>
        /// 
        /// <para>
        /// SETOCRDATA is only valid if the completion data was zero before. Therefore it won't change any
        /// data but fills in completion data.
        /// 
        /// Multiple data-sets could be applied serially and appended using the DATA_APPEND property.
        /// </para>
        /// </summary>
        public const string FUNCTION_SETOCRDATA = "SETOCRDATA";

        /// <summary>
        /// <para>
        /// WF function used to surely load a certain URL into the OBSALIN Client default browser.
        /// </para>
        /// 
        /// <para>
        /// WF should not call this function multiple times when the user removes
        /// the focus from the document.
        /// </para>
        /// </summary>
        public const string FUNCTION_OPENBROWSER = "OPENBROWSER";

        /// <summary>
        /// <para>
        /// Contains the reference ID of the document manipulated.
        /// </para>
        /// 
        /// <para>
        /// Used by: <code>DMS_DESKTOP</code>
        /// </para>
        /// </summary>
        public const string DATA_GUID = "guid";

        /// <summary>
        /// <para>
        /// Contains the reference ID of the workflow of the current document.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>Multiple</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_FLOWID = "flowId";

        /// <summary>
        /// <para>
        /// Defines the reference ID of the processed node resp. dataID of the selected OBSALIN object.    
        /// </para>
        /// 
        /// <para>
        /// OBSALIN informs with this message about the current object in OBSALIN which changed resp. switched
        /// into the focus.
        /// </para>
        /// 
        /// Used by:
        /// <ul>
        /// <li><code>Multiple</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_NODEID = "nodeId";

        /// <summary>
        /// <para>
        /// Defines the reference ID of the current flowable node.
        /// </para>
        /// 
        /// Used by:
        /// <ul>
        /// <li><code>Multiple</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_REMINDERID = "reminderId";

        /// <summary>
        /// <para>
        /// Contains the name of the processed completion data field.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>CHANGED</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_NAME = "name";

        /// <summary>
        /// <para>
        /// In case of a CHANGED event this key reveals the value of the actual completion data
        /// field.
        /// 
        /// In case of the SETOCRDATA function, this key contains an array with the hash of the actual complation data field
        /// and the new value.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>CHANGED</code></li>
        /// <li><code>SETOCRDATA</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_VALUE = "value";

        /// <summary>
        /// <para>
        /// Sent by OBSALIN to tell WF whether data is expected to be just completed or overwritten.
        /// In case of SETOCRDATA the WF can optionally send <code>true</code> as value for this key.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>SETOCRDATA</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_APPEND = "Append";

        /// <summary>
        /// <para>
        /// In case of a DONE event this key reveals the next available status.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>DONE</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_NEXT = "next";

        /// <summary>
        /// <para>
        /// This key defines the user name of the user.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>GETUSER</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_USERNAME = "userName";

        /// <summary>
        /// <para>
        /// This key defines the user id.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>GETUSER</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_USERID = "userId";

        /// <summary>
        /// <para>
        /// Request multiple user selection if the corresponding value is true. Otherwise only
        /// a single user may be selected.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>SELECT</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_MULTIPLE = "multiple";

        /// <summary>
        /// <para>
        /// In case of a GETUSER request WF sends the then expected result collection containing
        /// the selected persons.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>SELECT</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_USERS = "users";

        /// <summary>
        /// <para>
        /// This key defines the user's text.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>GETUSER</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_TEXT = "text";

        /// <summary>
        /// <para>
        /// Contains the title of the processed node
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>SAVED</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_TITLE = "title";

        /// <summary>
        /// <para>
        /// Contains the information if a DocView is shown to the user.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>SAVED</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_HASDOCVIEW = "hasDocView";

        /// <summary>
        /// <para>
        /// Contains the title of the current event.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>TRACK</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_TRACKEVENT = "event";

        /// <summary>
        /// <para>
        /// Contains extra information to the track event.
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>TRACK</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_TRACKINFO = "additionalInfo";

        /// <summary>
        /// <para>
        /// The URL to be loaded in the default browser
        /// </para>
        /// 
        /// <para>
        /// Used by:
        /// <ul>
        /// <li><code>OPENBROWSER</code></li>
        /// </ul>
        /// </para>
        /// </summary>
        public const string DATA_URL = "url";

        /// <summary>
        /// <para>
        /// Used to Show only the Document View using the ObsalinApplication function <code>View(dataId)</code>.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_SHOW_CONTENT = "CONTENT";

        /// <summary>
        /// <para>
        /// Used to Show only the Document View together with a working area using the ObsalinApplication function
        /// <code>View(dataId)</code>.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_SHOW_CONTENT_FEED = "CONTENT_FEED";

        /// <summary>
        /// <para>
        /// Used to Show only the Document View together with a web form using the ObsalinApplication function
        /// <code>View(dataId)</code>.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_SHOW_CONTENT_FORM = "CONTENT_FORM";

        /// <summary>
        /// <para>
        /// Used to Show only the Document View together with a web form and a working area using the ObsalinApplication function
        /// <code>View(dataId)</code>.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_SHOW_CONTENT_FORM_FEED = "CONTENT_FORM_FEED";

        /// <summary>
        /// <para>
        /// Used to Show only the web form using the ObsalinApplication function <code>View(dataId)</code>.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_SHOW_FORM = "FORM";

        /// <summary>
        /// <para>
        /// Used to Show only the web form together with a working area using the ObsalinApplication function
        /// <code>View(dataId)</code>.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_SHOW_FORM_FEED = "FORM_FEED";

        /// <summary>
        /// <para>
        /// Identifies a document as region.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_TYPE_REGION = "REGION";

        /// <summary>
        /// <para>
        /// Identifies a document as docview.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_TYPE_DOV_VIEW = "DOCVIEW";

        /// <summary>
        /// <para>
        /// Indicates a focus event if the aplication window does have focus.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_FOCUS_APP = "APP";

        /// <summary>
        /// <para>
        /// Indicates a focus event if the document content does have focus.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_FOCUS_CONTENT = "CONTENT";

        /// <summary>
        /// <para>
        /// Indicates a focus event if the form does have focus.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_FOCUS_FORM = "FORM";

        /// <summary>
        /// <para>
        /// Indicates a focus event if the working area does have focus.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_FOCUS_FEED = "FEED";

        /// <summary>
        /// <para>
        /// Indicates a focus event if the fulltext view does have focus.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_FOCUS_FULLTEXT = "FULLTEXT";

        /// <summary>
        /// <para>
        /// Indicates a focus event if the index view does have focus.
        /// </para>
        /// </summary>
        public const string CLIENT_INFO_VIEW_FOCUS_INDEX = "INDEX";
    }
}
