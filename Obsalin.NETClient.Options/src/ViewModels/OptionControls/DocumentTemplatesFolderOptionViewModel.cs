/*
 * Lets the user pick an archive folder for document templates and stores its id under the
 * DocumentTemplateFolder option. Loading resolves the stored id to a folder over the IX connection
 * and falls back to the archive root. The ChooseFolder command opens a modal tree dialog that
 * replaces the folder on confirmation. Each change to DocumentTemplateFolder recomputes the
 * display path and the CanUserNotAccessPath flag, while IDataErrorInfo reports a message when the
 * user lacks View rights on the folder.
 */
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Services;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.ViewModels.ArchiveTree;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Commands;
using Obsalin.NETClient.Options.Common.Extensions;
using EloixClient.IndexServer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SD = Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
public class DocumentTemplatesFolderOptionViewModel : OptionViewModel, IDataErrorInfo
{
    private ICollection<CommandBinding> _commandBindings;

    private FWFolder _documentTemplateFolder;
    private string _documentTemplateFolderPath;
    private bool _canUserNotAccessPath;

    public DocumentTemplatesFolderOptionViewModel()
    {
    }

    public string Error
    {
        // IDataErrorInfo expects an empty string for no error, so a null from the check becomes an
        // empty string.
        get { return VerifyDocumentTemplateFolder() ?? ""; }
    }

    public string this[string columnName]
    {
        get 
        { 
            // Only the two folder properties are validated; every other column reports no error.
            if(columnName == "DocumentTemplateFolderPath" || columnName == "DocumentTemplateFolder") 
               return VerifyDocumentTemplateFolder() ?? "";
            return "";
        }
    }

    public ICollection<CommandBinding> CommandBindings
    {
        get
        {
            // The list is built on the first read and cached, so later reads return the same
            // binding of the ChooseFolder command to its handler.
            if(_commandBindings != null)
                return _commandBindings;

            _commandBindings = new List<CommandBinding>();
            _commandBindings.Add(new CommandBinding(DocumentTemplatesFolderCommands.ChooseFolder, ChooseFolder_Executed));

            return _commandBindings;
        }
    }

    public IDataBase DataBaseLayer
    {
        get { return BusinessLayer.DataBase; }
    }

    public FWFolder DocumentTemplateFolder
    {
        get { return _documentTemplateFolder; }
        set
        {
            // Setting the same folder again returns early and skips the path and access
            // recalculation.
            if (_documentTemplateFolder == value)
                return;

            _documentTemplateFolder = value;

            // The value change is announced first, then UpdateDocumentTemplatePath refreshes
            // DocumentTemplateFolderPath and CanUserNotAccessPath, and only after that is
            // DocumentTemplateFolder itself reported as changed.
            NotifyValueChanged();
            UpdateDocumentTemplatePath();
            OnPropertyChanged("DocumentTemplateFolder");
        }
    }

    public string DocumentTemplateFolderPath
    {
        get { return _documentTemplateFolderPath; }
        // Only this class can set the path; it changes only when DocumentTemplateFolder changes,
        // through UpdateDocumentTemplatePath.
        protected set
        {
            if(_documentTemplateFolderPath == value)
            {
                return;
            }

            _documentTemplateFolderPath = value;
            OnPropertyChanged("DocumentTemplateFolderPath");
        }
    }

    public UserInfo User
    {
        // Looked up from the user service on every read, so each validation pass does a fresh
        // lookup.
        get { return BusinessLayer.UserService.GetUser(UserId); }
    }

    /// <summary>
    /// Inverted flag: true means the selected user lacks View access to the chosen folder.
    /// </summary>
    public bool CanUserNotAccessPath
    {
        get { return _canUserNotAccessPath; }
        set
        {
            if(_canUserNotAccessPath != value)
            {
                _canUserNotAccessPath = value;
                OnPropertyChanged("CanUserNotAccessPath");
            }
        }
    }

    protected FWConnection Connection
    {
        // Null when the business layer has no database, which makes LoadValueCore clear the
        // folder.
        get { return (BusinessLayer.DataBase != null) ? BusinessLayer.DataBase.IXConnection : null; }
    }

    public override IEnumerable<OptionValuePair> GetCurrentValues()
    {
        // Nothing is yielded while no folder is set, so the sequence can be empty.
        if(DocumentTemplateFolder != null)
            yield return new OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DocumentTemplateFolder, DocumentTemplateFolder.Id);
    }

    protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
    {
        dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DocumentTemplateFolder, UserId);
    }

    protected override void InitializeCore()
    {
        var option = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DocumentTemplateFolder);

        if(option == null)
        {
            throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.DocumentTemplateFolder));
        }

        GroupTitle = option.OptionTitle;
    }

    protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
    {
        // Without a connection the folder is cleared and null is returned instead of the stored
        // value.
        if(Connection == null)
        {
            DocumentTemplateFolder = null;

            return null;
        }

        var value = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DocumentTemplateFolder, false, userId);
        var folderId = (int)value.Value;
        FWFolder folder = null;

        // Ids below 1 skip the lookup and go straight to the root fallback; a stored 0 logs the
        // folder as missing and loads RootArchiveEntryId instead.
        if(folderId >= 1)
        {
            try
            {
                folder = Connection.Content.GetFolder(folderId);
            }
            catch(Exception ex)
            {
                // A failed lookup is logged and treated like a missing folder, so the fallback
                // below still runs.
                this.LogError($"While loading templates folder with id {folderId} an error has occured.", ex);
            }
        }

        if(folder == null)
        {
            this.LogInfo($"Document template folder with id {folderId} is missing.");

            try
            {
                // If loading the root also fails, folder stays null and the option ends up
                // cleared.
                folder = Connection.Content.GetFolder(BusinessLayer.DataBase.RootArchiveEntryId);
            }
            catch(Exception ex)
            {
                this.LogError("Couldn't load root archive folder to use as fallback for the document template folder.", ex);
            }
        }

        DocumentTemplateFolder = folder;
        // The original value is returned even when the root fallback replaced the folder, so it
        // still carries the stored id.
        return value;
    }

    protected override void SaveValueCore(IOptionsValueProvider provider)
    {
        // With no folder set nothing is written, and any stored value is left as it is.
        if(DocumentTemplateFolder != null)
            provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DocumentTemplateFolder, DocumentTemplateFolder.Id, UserId);
    }

    private void ChooseFolder_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        try
        {
            // The tree starts at the archive root and loads only folders, so only a folder can be
            // picked.
            IArchiveTreeView viewModel = new ArchiveTreeViewModel((FWSord)DataBaseLayer.IXConnection.Content.RootFolder, false, true, false, ArchiveFolderEntriesLoadingModes.OnlyFolders, BusinessLayer);

            ArchiveEntrySelectionWindow win = new ArchiveEntrySelectionWindow();
            win.BusinessLayer = BusinessLayer;
            win.Topmost = true;

            win.WindowTitle = SD.Messages.Browse;
            win.AdditionalHeader = SD.Messages.SelectPathForDocumentTemplates;
            win.ArchiveTreeViewModel = viewModel;
            win.ArchiveTreeViewModel.LoadArchiveEntries();

            // The owner is set before ShowDialog so the modal dialog is attached to the calling
            // window.
            Obsalin.NETClient.Common.Services.CommonServiceManager.Instance.InteropWindowServices.SetWindowOwner(win);

            win.ShowDialog();
            // Counts as confirmed only when DialogResult is true; a closed or cancelled dialog
            // leaves the folder unchanged.
            var res = (win.DialogResult.HasValue && win.DialogResult.Value);
            var folder_notNull = (viewModel.SelectedArchiveFolder != null);
            var blayer_notNull = (BusinessLayer != null && BusinessLayer.OptionsServices != null);
            var dbase_notNull  = (DataBaseLayer != null && DataBaseLayer.IXConnection != null);

            if(res)
            {
                // A confirmed dialog with a missing reference only writes a log entry; the
                // assignment below does not depend on the business-layer check.
                if(!folder_notNull || !blayer_notNull || !dbase_notNull)
                {
                    this.LogInfo("Saving new selected folder for document templates is not possible. Reference to options layer is null, ix connection or new selected document templates folder is not available.");
                }
            }

            if(folder_notNull && res && dbase_notNull)
            {
                // If the selected entry's Core is not an FWFolder, the as-cast yields null and the
                // setter clears the folder.
                DocumentTemplateFolder = ((ArchiveEntryViewModel)viewModel.SelectedArchiveFolder).Core as FWFolder;
            }
        }
        catch(Exception ex)
        {
            // Any failure while building or showing the dialog is logged and shown to the user,
            // with the exception message inserted into the localized text.
            this.LogError("While opening window to select new folder with document templates an error has occured.", ex);
            var msg = string.Format(SD.Messages.SelectionOfFolderWithDocumentTemplatesFailedBecauseOfFollowingFailure, ex.Message);
            CustomMessageBoxWindow.Show(SD.Messages.InfoMessage_Title, SD.Messages.FolderSelectionFailed, msg, MessageBoxImage.Error);
        }
    }

    private void UpdateDocumentTemplatePath()
    {
        // A cleared folder empties the path and returns before the access check, so
        // CanUserNotAccessPath keeps its previous value.
        if(DocumentTemplateFolder == null)
        {
            DocumentTemplateFolderPath = "";
            return;
        }

        string templatesPath = BusinessLayer.DocumentServices.GetFromSordGoToPathWithSectionNames(DocumentTemplateFolder);

        if(!string.IsNullOrEmpty(templatesPath))
        {
            // Section separators become readable slashes, so "Archive¶Templates" turns into
            // "Archive / Templates".
            templatesPath = templatesPath.Replace("¶", " / ");
        }

        DocumentTemplateFolderPath = templatesPath;

        try
        {
            // When IsUserAGroup returns true the warning flag is cleared without looking at the
            // folder's ACL.
            if(IsUserAGroup())
            {
                CanUserNotAccessPath = false;
            }
            else
            {
                // Checks the folder's ACL items for View rights of UserId; if the check throws,
                // the error is logged and the flag keeps its earlier value.
                CanUserNotAccessPath = !BusinessLayer.UserRightServices.HasUserAccess(DocumentTemplateFolder.AclItems.Items, UserId, Obsalin.NETClient.Common.Helpers.ObsalinRights.View);
            }
        }
        catch(Exception ex)
        {
            this.LogError("An error occured while checking if selected user has access to document templates folder: ", ex);
        }
    }

    private string VerifyDocumentTemplateFolder()
    {
        if(DocumentTemplateFolder == null)
        {
            return null;
        }

        // Uses HasUserRightOn with the looked-up User, a different check from the ACL-based one
        // behind CanUserNotAccessPath; the returned message is what bindings show as the error.
        if(!BusinessLayer.UserRightServices.HasUserRightOn(DocumentTemplateFolder, User, Obsalin.NETClient.Common.Helpers.ObsalinRights.View))
        {
            return SD.Messages.FolderMayNotBeVisibleForUser;
        }

        return null;
    }

    protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
    {
        // Matches the text against the option's metadata only, not against the selected folder or
        // its path.
        return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.DocumentTemplateFolder).Search(text);
    }
}
}
