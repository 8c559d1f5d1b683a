/*
 * Holds the state of a dialog that shows a web page and answers the workflow messages the page
 * sends. Callers set the page through SetUrl or LoadWorkflowForm, and the Url setter raises
 * PropertyChanged so the owning window can navigate. Dirty, saved and done messages drive IsDirty,
 * and done and close-view raise CloseRequested. A select request opens a user picker and stores
 * the choice in fields that a later get-user request reads, so the order of those two messages
 * decides what the form receives. Replies go out through MessageSender, which must be assigned
 * first or no reply is sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Workflows;
using Obsalin.NETClient.Workflows.Communication;
using Obsalin.NETClient.Workflows.Extensions;
using Obsalin.NETClient.Workflows.Interfaces;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// View model of the dialog that shows a web form (a workflow node's form or any url) and talks with it through the
    /// workflow messages: done closes the dialog as confirmed, closing the view closes it as canceled.
    /// </summary>
    public class WorkflowDialogViewModel : IWfMessageHandler, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of the business layer and the index connection; every use goes through
        /// null-conditional access, so a null provider only disables the handlers that need it.
        /// </summary>
        private readonly IFunctionExecutionDataProvider _dataProvider;
        /// <summary>
        /// Reported by the get-guid reply; null gives a reply with null name and guid.
        /// </summary>
        private readonly FWSord _archiveEntry;
        private string _url;
        private bool _isDirty;
        /// <summary>
        /// The first user of the last confirmed picker, kept when a later confirmed pick returns no
        /// users.
        /// </summary>
        private UserNameViewModel _selectedUser;
        /// <summary>
        /// Set only when the select request asked for multiple users; null otherwise, and then
        /// get-user answers with a single user.
        /// </summary>
        private List<UserNameViewModel> _selectedUsers;

        /// <param name="dataProvider">The execution data provider of the calling function</param>
        /// <param name="title">The title of the dialog</param>
        /// <param name="archiveEntry">The archive entry the form is about; null if none</param>
        public WorkflowDialogViewModel(IFunctionExecutionDataProvider dataProvider, string title, FWSord archiveEntry)
        {
            _dataProvider = dataProvider;
            _archiveEntry = archiveEntry;
            Title = title;
        }

        /// <summary>
        /// Raised for Url and IsDirty, with the property name filled in by OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler IsDirtyChanged;
        public event EventHandler Changed;

        /// <summary>
        /// Raised when the form asks to close the dialog; the argument is the dialog result.
        /// </summary>
        public event EventHandler<bool> CloseRequested;

        public string Title { get; }

        public string Url
        {
            get { return _url; }
            // Raises PropertyChanged even when the value is unchanged, so setting the same url
            // again makes a listening window navigate again.
            private set
            {
                _url = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Assigned from outside; while it is null, the get-guid and get-user requests get no
        /// reply.
        /// </summary>
        public IWfMessageSender MessageSender { get; set; }

        public string BrowserComponentName => Workflows.BrowserComponentName.AppDialog.ToString();

        public string LocalizedComponentName => Title;

        public bool IsDirty
        {
            get { return _isDirty; }
            private set
            {
                // The events fire only on a real transition, so a form that sends dirty repeatedly
                // raises IsDirtyChanged once.
                if (_isDirty == value)
                    return;

                _isDirty = value;
                // IsDirtyChanged is raised before PropertyChanged.
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged();
            }
        }

        public void SetUrl(string url)
        {
            Url = url;
        }

        /// <summary>
        /// Shows the form of the given node of a running workflow.
        /// </summary>
        public void LoadWorkflowForm(IBusinessLayer businessLayer, int workflowId, int nodeId)
        {
            // The workflow service builds the form url from the workflow id and node id; the
            // setter then lets the window navigate to it.
            Url = businessLayer.ArchiveServices.WorkflowService.GetWorkflowDialogFormUrl(workflowId, nodeId);
        }

        /// <summary>
        /// Lets the owner clear the flag; the events are raised only if the flag was set.
        /// </summary>
        public void ResetIsDirty()
        {
            IsDirty = false;
        }

        #region IWfMessageHandler

        public void OnDirtyEvent(JToken data, EventMessage eventMessage)
        {
            IsDirty = true;
        }

        public void OnSavedEvent(JToken data, EventMessage eventMessage)
        {
            IsDirty = false;
        }

        public void OnDoneEvent(JToken data, EventMessage eventMessage)
        {
            // The flag is cleared before CloseRequested, so the dialog closes as confirmed with no
            // pending changes reported.
            IsDirty = false;
            CloseRequested?.Invoke(this, true);
        }

        public void OnChangedEvent(JToken data, EventMessage eventMessage)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void OnLogEvent(JToken data, EventMessage eventMessage)
        {
            this.LogInfo($"Form '{Title}': {data}");
        }

        /// <summary>
        /// Navigates the client to the archive entry whose guid the form sends; no reply goes back
        /// to the form.
        /// </summary>
        public void OnGotoFunction(JToken data, EventMessage eventMessage)
        {
            // With null data the whole chain short-circuits to null, and the method returns below.
            var guid = data?[WfConstants.DATA_GUID].TryGetStringValue();
            var ixConnection = _dataProvider?.BusinessLayer?.DataBase?.IXConnection;
            if (string.IsNullOrEmpty(guid) || ixConnection == null)
                return;

            // A null result, when no entry is found for the guid, means no navigation.
            var sord = ixConnection.Content.TryGetSord(guid);
            if (sord != null)
                _dataProvider.BusinessLayer.GoToService?.GoToArchiveEntry(new GoToRequest(sord));
        }

        public void OnCloseViewFunction(JToken data, EventMessage eventMessage)
        {
            // Closing the view closes the dialog as canceled, so the dialog result is false.
            CloseRequested?.Invoke(this, false);
        }

        public void OnGetGuidFunction(JToken data, EventMessage eventMessage)
        {
            // The reply is built against the incoming message and carries the name and guid of the
            // entry given to the constructor.
            MessageSender?.SendMessage(EventMessageFactory.Instance.CreateGetGuidResponse(eventMessage, _archiveEntry?.Name, _archiveEntry?.Guid), null);
        }

        // The user chosen in the picker that SELECT opened (every chosen user if SELECT asked for multiple), else the logged-in user.
        public void OnGetUserFunction(JToken data, EventMessage eventMessage)
        {
            // A multiple selection takes precedence: the reply lists every chosen user, with each
            // numeric id sent as a string.
            if (_selectedUsers != null)
            {
                MessageSender?.SendMessage(EventMessageFactory.Instance.CreateGetUserResponse(eventMessage, _selectedUsers.Select(u => new User(u.Text, u.Id.ToString())).ToList()), null);
                return;
            }

            // Without a picked user, the reply falls back to the logged-in session user; name and
            // id fall back separately, and both are null when there is no connection.
            var user = _dataProvider?.BusinessLayer?.DataBase?.IXConnection?.Session?.User;
            MessageSender?.SendMessage(EventMessageFactory.Instance.CreateGetUserResponse(eventMessage, _selectedUser?.Text ?? user?.name, _selectedUser?.Id.ToString() ?? user?.id.ToString()), null);
        }

        public void OnSelectFunction(JToken data, EventMessage eventMessage)
        {
            var businessLayer = _dataProvider?.BusinessLayer;
            // Without an index connection no picker is shown and the earlier choice stays.
            if (businessLayer?.DataBase?.IXConnection == null)
                return;

            var window = new ExtendedUserSelectionWindow { ExtendedUserSelectionViewModel = new ExtendedUserSelectionViewModel(businessLayer) };
            // ShowDialog blocks until the picker closes; if it is canceled, both stored selections
            // are left as they were.
            if (window.ShowDialog() == true)
            {
                _selectedUser = window.ExtendedUserSelectionViewModel.SelectedUsers.FirstOrDefault() ?? _selectedUser;
                // The multiple flag is read on each select, so a later select without it resets
                // the list to null and get-user answers with a single user again.
                _selectedUsers = data?[WfConstants.DATA_MULTIPLE].TryGetBoolValue() == true ? window.ExtendedUserSelectionViewModel.SelectedUsers.ToList() : null;
            }
        }

        public void OnOpenBrowserFunction(JToken data, EventMessage eventMessage)
        {
            // The form may send the object as a JSON string; it is parsed first, and a string that
            // is not valid JSON makes JToken.Parse throw.
            var urlToken = data?.Type == JTokenType.String ? JToken.Parse((string)data) : data;
            var url = urlToken?[WfConstants.DATA_URL].TryGetStringValue();
            // Process.Start hands the url to the shell, which opens it with the default handler
            // for that url.
            if (!string.IsNullOrEmpty(url))
                Process.Start(url);
        }

        // The dialog shows no archive view, user profile or capture: these requests of the form are only logged.
        public void OnViewFunction(JToken data, EventMessage eventMessage) => LogUnhandled(eventMessage);
        public void OnShowUserFunction(JToken data, EventMessage eventMessage) => LogUnhandled(eventMessage);
        public void OnTrackEvent(JToken data, EventMessage eventMessage) => LogUnhandled(eventMessage);
        public void OnConfigurationEvent(JToken data, EventMessage eventMessage) => LogUnhandled(eventMessage);
        public void OnSetOcrDataFunction(JToken data, EventMessage eventMessage) => LogUnhandled(eventMessage);
        public void OnCustomMessage(JToken data, EventMessage eventMessage) => LogUnhandled(eventMessage);
        public void OnUnknownMessage(JToken data, EventMessage eventMessage) => LogUnhandled(eventMessage);

        #endregion

        /// <summary>
        /// Debug-level entry naming the dialog's title and the message.
        /// </summary>
        private void LogUnhandled(EventMessage eventMessage)
        {
            this.LogDebug($"Form '{Title}': message not handled in the dialog: {eventMessage}");
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the Url and IsDirty setters
        /// each raise with their own name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
