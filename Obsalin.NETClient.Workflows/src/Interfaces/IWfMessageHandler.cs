using Obsalin.NETClient.Common.Interfaces.Workflows;
using Obsalin.NETClient.Workflows.Communication;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.Workflows.Interfaces
{
    public interface IWfMessageHandler : IWfForm
    {
        IWfMessageSender MessageSender { get; set; }

        #region event functions

        /// <summary>
        /// <para>
        /// Call this method whenever an DIRTY message has been received. This event is used to synchronize changed
        /// data from Webflow.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnDirtyEvent(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an SAVED message has been received from WF. This event is an indicator for successfully completed
        /// and applied data changes.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnSavedEvent(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an DONE message has been received from WF. This event is an indicator for a finished
        /// workflow and could be used to take care of the next task.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnDoneEvent(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an CHANGED message has been received from WF. This event is an indicator for changed completion
        /// data. Take this message as a chance to synchronize OBSALIN data with web form data.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnChangedEvent(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an LOG message has been received from WF. This event is an indicator for a log event.
        /// The data parameter contains all needed info.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnLogEvent(JToken data, EventMessage eventMessage);

        #endregion

        #region function methods

        /// <summary>
        /// <para>
        /// Call this method whenever an GOTO message has been received from WF. This function is used to change
        /// the OBSALIN focus onto a new entity.
        /// </para>
        /// 
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnGotoFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an SELECT message has been received from WF. This function request to show
        /// a UI to search an user.
        /// </para>
        /// 
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnSelectFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an VIEW message has been received from WF. This function request to open a
        /// document view, by BOV, docview, region or other view
        /// </para>
        /// 
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnViewFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an CLOSEVIEW message has been received from WF. This function request to close ALL
        /// open views.
        /// </para>
        /// 
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnCloseViewFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an GETGUID message has been received from WF.This function requests the unique
        /// session id from the client.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnGetGuidFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an GETUSER message has been received from WF. This function is activated
        /// after calling <code>onSelectFunction(...)</code>.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnGetUserFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an SHOWUSER message has been received from WF. This function is activated
        /// after calling <code>onGetUserFunction(...)</code> and by displays the user profile with the given dataId.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnShowUserFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an OPENBROWSER message has been received from WF. This function is used to open
        /// a certain url inside the client browser.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnOpenBrowserFunction(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an TRACK message has been received from WF. This function is used to track WF events and could
        /// be overwritten to log the events somehow.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnTrackEvent(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an CONFIGURATION message has been received from WF. This event is useful to get
        /// the customization configuration which has been set inside webflow.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnConfigurationEvent(JToken data, EventMessage eventMessage);

        /// <summary>
        /// <para>
        /// Call this method whenever an SETOCRDATA message has been received from WF and implement the
        /// SETOCRDATA functionality.
        /// </para>
        /// </summary>
        /// <param name="data">the payload</param>
        /// <param name="eventMessage">the message that was received</param>
        void OnSetOcrDataFunction(JToken data, EventMessage eventMessage);
        #endregion

        void OnCustomMessage(JToken data, EventMessage eventMessage);

        void OnUnknownMessage(JToken data, EventMessage eventMessage);
    }
}
