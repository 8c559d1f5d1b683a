/*
 * Builds the JSON event messages that the client sends to an embedded workflow form, and the
 * replies it returns to the form's requests. Plain events such as SAVED, DONE, DIRTY and CHANGED
 * carry only a name. Function requests carry a small JObject payload. Every message gets the
 * application name and version that were last stored through SetAppData. A reply is not a new
 * message: the incoming request itself is changed into the response, so that it keeps the request
 * id the sender uses to match it.
 */
using Obsalin.NETClient.Common.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Obsalin.NETClient.Workflows.Communication
{
    /// <summary>
    /// Event message factory for creation of query or response messages. Applications implementing capture or archive client apis have
    /// to register at this factory instance.
    /// </summary>
    public class EventMessageFactory
    {
        /// <summary>
        /// Created lazily on the first read of Instance. The private constructor leaves Instance as
        /// the only way to get an instance.
        /// </summary>
        private static EventMessageFactory _instance = null;

        private EventMessageFactory()
        {
        }

        /// <summary>
        /// singleton access
        /// </summary>
        public static EventMessageFactory Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new EventMessageFactory();
                return _instance;
            }
        }

        /// <summary>
        /// Application name
        /// </summary>
        public string ApplicationName { get; private set; }

        /// <summary>
        /// Application version
        /// </summary>
        public string ApplicationVersion { get; private set; }

        /// <summary>
        /// Stores the values that SetAppInfo stamps onto every message created or answered after
        /// this call. Until it runs, both values are null.
        /// </summary>
        internal static void SetAppData(string appName, string appVersion)
        {
            Instance.ApplicationName = appName;
            Instance.ApplicationVersion = appVersion;
        }

        /// <summary>
        /// SAVED, DONE, DIRTY and CHANGED carry no data. WfCommunicationHandler dispatches incoming
        /// messages by these same names.
        /// </summary>
        public EventMessage CreateSavedEvent()
        {
            return Create(EventMessageType.Message, "SAVED", null);
        }

        public EventMessage CreateDoneEvent()
        {
            return Create(EventMessageType.Message, "DONE", null);
        }

        public EventMessage CreateDirtyEvent()
        {
            return Create(EventMessageType.Message, "DIRTY", null);
        }

        public EventMessage CreateChangedEvent()
        {
            return Create(EventMessageType.Message, "CHANGED", null);
        }

        public EventMessage CreateGotoFunction(string guid)
        {
            var data = new JObject
            {
                { "guid", guid }
            };
            return Create(EventMessageType.Message, "GOTO", data);
        }

        public EventMessage CreateSelectFunction(string guid)
        {
            var data = new JObject
            {
                { "guid", guid }
            };
            return Create(EventMessageType.Message, "SELECT", data);
        }

        public EventMessage CreateViewFunction(string guid)
        {
            var data = new JObject
            {
                { "guid", guid }
            };
            return Create(EventMessageType.Message, "VIEW", data);
        }

        /// <summary>
        /// Sends an empty JSON object as data rather than null.
        /// </summary>
        public EventMessage CreateCloseViewFunction()
        {
            var data = new JObject
            {

            };
            return Create(EventMessageType.Message, "CLOSEVIEW", data);
        }

        public EventMessage CreateGetUser(string text)
        {
            var data = new JObject
            {
                { "text", text }
            };
            return Create(EventMessageType.Message, "GETUSER", data);
        }

        /// <summary>
        /// Same GETUSER name as the one-argument overload, with title and multiple added to the
        /// payload.
        /// </summary>
        public EventMessage CreateGetUser(string text, string title, bool multiple)
        {
            var data = new JObject
            {
                { "text", text },
                { "title", title },
                { "multiple", multiple }
            };
            return Create(EventMessageType.Message, "GETUSER", data);
        }

        public EventMessage CreateShowUser(string userName, string userId)
        {
            // JObject.FromObject serializes User, so the payload keys follow User's serialized
            // property names.
            var data = JObject.FromObject(new User(userName, userId));
            return Create(EventMessageType.Message, "SHOWUSER", data);
        }

        public EventMessage CreateGetUserResponse(EventMessage request, string userName, string userId)
        {
            var data = JObject.FromObject(new User(userName, userId));
            return CreateResponse(request, data);
        }

        /// <summary>
        /// The list is placed under "users". An empty list gives an empty JSON array.
        /// </summary>
        public EventMessage CreateGetUserResponse(EventMessage request, List<User> users)
        {
            var data = new JObject
            {
                { "users", JToken.FromObject(users) }
            };
            return CreateResponse(request, data);
        }

        public EventMessage CreateGetGuidFunction(string text)
        {
            var data = new JObject
            {
                { "text", text }
            };
            return Create(EventMessageType.Message, "GETGUID", data);
        }

        public EventMessage CreateGetGuidResponse(EventMessage request, string name, string guid)
        {
            var data = new JObject
            {
                { "name", JToken.FromObject(name) },
                { "guid", guid },
            };
            return CreateResponse(request, data);
        }

        /// <summary>
        /// The url object is first serialized to text, so Data becomes a JSON string token that
        /// holds the text, e.g. {"url":"x"}, not a nested object.
        /// </summary>
        public EventMessage CreateOpenBrowser(string url)
        {
            var urlObject = new JObject
            {
                { "url", url }
            };
            var data = JsonConvert.SerializeObject(urlObject);
            return Create(EventMessageType.Message, "OPENBROWSER", data);
        }

        /// <summary>
        /// Typed CustomMessage, so the receiving handler routes it to OnCustomMessage instead of
        /// the name switch used for plain messages.
        /// </summary>
        public EventMessage CreateCustomMessage(string name, JToken data) {
            return Create(EventMessageType.CustomMessage, name, data);
        }

        public EventMessage CreateCustomResponse(EventMessage request, JToken data) {
            return CreateResponse(request, data);
        }

        /// <summary>
        /// Replaces any existing ApplicationInfo with the current name and version, and returns the
        /// same metadata object it was given.
        /// </summary>
        private EventMessageMetaData SetAppInfo(EventMessageMetaData meta) {
            meta.ApplicationInfo = new ApplicationInfo(new Application(this.ApplicationName, this.ApplicationVersion));
            return meta;
        }

        private EventMessage Create(EventMessageType type, string name, JToken data)
        {
            return new EventMessage
            {
                MetaData = SetAppInfo(new EventMessageMetaData()),
                Type = type,
                Name = name,
                Data = data
            };
        }

        /// <summary>
        /// Changes the request in place and keeps its Name and MetaData, including RequestId, so
        /// the other side can pair the reply with its pending request. The caller's request object
        /// is itself the response afterwards.
        /// </summary>
        private EventMessage CreateResponse(EventMessage request, JToken data)
        {
            request.Type = EventMessageType.Response;
            request.Data = data;
            request.MetaData = SetAppInfo(request.MetaData);
            
            return request;
        }
    }
}
