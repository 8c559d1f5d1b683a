/*
 * Builds an Office add-in's ribbon tabs, menus and mail context menu from static tables, and sends
 * every click and enabled query to the function framework of the active window. CreateControls
 * reads OfficeApplicationType and TabLetterStyle, picks the ribbon set, and gives each function
 * list to CreateTab. CreateTab makes a button per id or, for ids in Choices, a dynamic menu. Every
 * control keeps its function id in Tag, and its Click and Enabled handlers, like the choice
 * buttons built when a menu opens, end in RunFunction with execute true or false. RunFunction
 * looks up the active presentation layer on each call, so one set of controls serves whichever
 * window is in front.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using AddinExpress.MSO;
using AddinExpress.OL;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Search;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Common.Events;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Obsalin.NETClient.Controls.ViewModels.ArchiveViews;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.PresentationLayer;
using Obsalin.NETClient.StaticData;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Controls
{
    /// <summary>
    /// The ribbon tabs and menus of an add-in: the add-in sets what it is, <see cref="CreateControls"/> builds the tabs its host shows.
    /// Each button holds the id of a function (in <see cref="ADXRibbonControl.Tag"/>); a click runs that function in the active window.
    /// </summary>
    public class ControlDefinitionAddInModule
    {
        #region buttons per tab

        /// <summary>
        /// Buttons of the document tab in Word, Excel and PowerPoint, in group order; Outlook puts
        /// MailFunctions on that tab instead.
        /// </summary>
        private static readonly FunctionsHelper[] DocumentFunctions = { FunctionsHelper.ArchiveDirectlyOfficeDocument, FunctionsHelper.SaveOfficeDocumentInArchive, FunctionsHelper.SaveAsOfficeDocumentInArchive };

        /// <summary>
        /// Used three times in Outlook: on the document tab, on the mail read inspector tab and in
        /// the mail context menu. Each use makes separate button instances that all resolve through
        /// RunFunction.
        /// </summary>
        private static readonly FunctionsHelper[] MailFunctions = { FunctionsHelper.ArchiveDirectlyOutlookMails, FunctionsHelper.SaveAsOutlookItemsInArchive };

        /// <summary>
        /// Every id here, as in the other lists, needs a CaptionKeys entry, or the dictionary
        /// indexer throws KeyNotFoundException while CreateControls builds the tab. ChangeSortOrder
        /// and ArchiveViewDelete are keys of Choices, so CreateTab makes them dynamic menus instead
        /// of buttons.
        /// </summary>
        private static readonly FunctionsHelper[] ArchiveFunctions =
        {
            FunctionsHelper.CheckOut, FunctionsHelper.EditDocument, FunctionsHelper.CheckIn, FunctionsHelper.CancelChangesOnCheckedOutDocumentFunction,
            FunctionsHelper.DocumentAccess, FunctionsHelper.SaveAs, FunctionsHelper.CreateFolder, FunctionsHelper.AddArchiveEntry,
            FunctionsHelper.CreateDocumentFromTemplateInArchive, FunctionsHelper.Indexing, FunctionsHelper.DocumentVersionManagement,
            FunctionsHelper.EditingLinks, FunctionsHelper.EditUserPermissions, FunctionsHelper.Goto,
            FunctionsHelper.Copy, FunctionsHelper.ToClipboard, FunctionsHelper.Delete, FunctionsHelper.UnDelete, FunctionsHelper.Print,
            FunctionsHelper.DocumentMail, FunctionsHelper.SendToSmtpAddress, FunctionsHelper.GenerateArchiveEntryTraceabilityCertificateReport,
            FunctionsHelper.ChangeSortOrder, FunctionsHelper.Refresh, FunctionsHelper.Undo, FunctionsHelper.Redo,
            FunctionsHelper.ArchiveViewAdd, FunctionsHelper.ArchiveViewManage, FunctionsHelper.ArchiveViewDelete,
            FunctionsHelper.ShowApplicationConfiguration, FunctionsHelper.ShowApplicationInfo
        };

        /// <summary>
        /// Three of these ids (DIRECTSEARCH_SEARCHPATH, SearchDialogRecentSearches,
        /// SEARCHFAVORITE_EXECUTE) become choice menus. The nine filter ids also listed in
        /// AddFilterFunctions are plain buttons whose click passes AddFilterViaWindow through
        /// ParameterOf.
        /// </summary>
        private static readonly FunctionsHelper[] SearchFunctions =
        {
            FunctionsHelper.SearchDialogIndexData, FunctionsHelper.DIRECTSEARCH_ADDFILTER_DATE, FunctionsHelper.DIRECTSEARCH_ADDFILTER_FILEDBY,
            FunctionsHelper.DIRECTSEARCH_ADDFILTER_FILINGDATE, FunctionsHelper.DIRECTSEARCH_ADDFILTER_MAILFROM, FunctionsHelper.DIRECTSEARCH_ADDFILTER_MAILTO,
            FunctionsHelper.DIRECTSEARCH_ADDFILTER_MASK, FunctionsHelper.DIRECTSEARCH_ADDFILTER_OBJECTTYPE, FunctionsHelper.DIRECTSEARCH_ADDFILTER_OWNER,
            FunctionsHelper.SearchDialogAddIndexField, FunctionsHelper.DIRECTSEARCH_SEARCHPATH,
            FunctionsHelper.DIRECTSEARCH_TOGGLE_OUTLOOK, FunctionsHelper.DIRECTSEARCH_CHANGE_OPTIONS, FunctionsHelper.SearchDialogRecentSearches,
            FunctionsHelper.AddSearchFavorite, FunctionsHelper.SEARCHFAVORITE_EXECUTE, FunctionsHelper.SEARCHFAVORITE_MANAGE, FunctionsHelper.DIRECTSEARCH_CLOSE
        };

        /// <summary>
        /// The functions that add a filter to the direct search: a ribbon click adds it through its window.
        /// </summary>
        private static readonly FunctionsHelper[] AddFilterFunctions =
        {
            FunctionsHelper.DIRECTSEARCH_ADDFILTER_DATE, FunctionsHelper.DIRECTSEARCH_ADDFILTER_FILEDBY, FunctionsHelper.DIRECTSEARCH_ADDFILTER_FILINGDATE,
            FunctionsHelper.DIRECTSEARCH_ADDFILTER_MAILFROM, FunctionsHelper.DIRECTSEARCH_ADDFILTER_MAILTO, FunctionsHelper.DIRECTSEARCH_ADDFILTER_MASK,
            FunctionsHelper.DIRECTSEARCH_ADDFILTER_OBJECTTYPE, FunctionsHelper.DIRECTSEARCH_ADDFILTER_OWNER, FunctionsHelper.SearchDialogAddIndexField
        };

        /// <summary>
        /// The functions that run with a choice: their ribbon entry is a menu of the choices (caption and parameter), read when it opens.
        /// </summary>
        private static readonly Dictionary<FunctionsHelper, Func<IFunctionExecutionDataProvider, IEnumerable<KeyValuePair<string, object>>>> Choices =
            new Dictionary<FunctionsHelper, Func<IFunctionExecutionDataProvider, IEnumerable<KeyValuePair<string, object>>>>
        {
            [FunctionsHelper.DIRECTSEARCH_SEARCHPATH] = dataProvider => Enum.GetValues(typeof(SearchScope)).Cast<object>()
                .Select(scope => new KeyValuePair<string, object>(EnumCaption(scope), scope)),
            [FunctionsHelper.SearchDialogRecentSearches] = dataProvider => (dataProvider?.SearchViewModel?.RecentSearches.ToList() ?? new List<RecentSearch>())
                .Select((recentSearch, index) => new KeyValuePair<string, object>(recentSearch.Title, index)),
            [FunctionsHelper.SEARCHFAVORITE_EXECUTE] = dataProvider => (dataProvider?.SearchViewModel?.SearchFavoriteManager?.SearchFavorites.ToList() ?? new List<SearchFavorite>())
                .Select((favorite, index) => new KeyValuePair<string, object>(favorite.Name, index)),
            [FunctionsHelper.ChangeSortOrder] = dataProvider => Enum.GetValues(typeof(ArchiveFolderSortOrder)).Cast<ArchiveFolderSortOrder>().Where(order => order != ArchiveFolderSortOrder.None)
                .Select(order => new KeyValuePair<string, object>(EnumCaption(order), new ArchiveFolderSortOrderRoutedEventArgs(order))),
            [FunctionsHelper.ArchiveViewDelete] = dataProvider => (dataProvider?.BusinessLayer?.OptionsServices?.OptionValue?.ArchiveViews?.ToList() ?? new List<ArchiveView>())
                .Select(view => new KeyValuePair<string, object>(view.Name, new ArchiveViewViewModel(view))),
        };

        /// <summary>
        /// Form field buttons, placed on an extra tab that CreateControls builds only when the host
        /// is Word.
        /// </summary>
        private static readonly FunctionsHelper[] FormFieldFunctions = { FunctionsHelper.ConnectSelectedWordFormWithIndexField, FunctionsHelper.ShowOfficeFormFieldOverview };

        /// <summary>
        /// Outlook only: its tab is registered on both the explorer and the mail read ribbons.
        /// </summary>
        private static readonly FunctionsHelper[] AttachmentFunctions = { FunctionsHelper.OpenAttachedObsalinLinkInArchive };

        /// <summary>
        /// The Messages key that names a function: its Office* key, else the function's own name.
        /// </summary>
        private static readonly Dictionary<FunctionsHelper, string> CaptionKeys = new Dictionary<FunctionsHelper, string>
        {
            [FunctionsHelper.ArchiveDirectlyOfficeDocument] = nameof(Messages.Archive),
            [FunctionsHelper.SaveOfficeDocumentInArchive] = nameof(Messages.OfficeCheckIn),
            [FunctionsHelper.SaveAsOfficeDocumentInArchive] = nameof(Messages.OfficeSaveAs),
            [FunctionsHelper.ArchiveDirectlyOutlookMails] = nameof(Messages.ArchiveMail),
            [FunctionsHelper.SaveAsOutlookItemsInArchive] = nameof(Messages.OfficeSaveAs),
            [FunctionsHelper.CheckOut] = nameof(Messages.OfficeCheckOutAndEdit),
            [FunctionsHelper.EditDocument] = nameof(Messages.OfficeEdit),
            [FunctionsHelper.CheckIn] = nameof(Messages.OfficeCheckIn),
            [FunctionsHelper.CancelChangesOnCheckedOutDocumentFunction] = nameof(Messages.CancelDocumentChanges),
            [FunctionsHelper.DocumentAccess] = nameof(Messages.OfficeOpenToView),
            [FunctionsHelper.SaveAs] = nameof(Messages.OfficeSaveAs),
            [FunctionsHelper.CreateFolder] = nameof(Messages.OfficeNewFolder),
            [FunctionsHelper.AddArchiveEntry] = nameof(Messages.OfficeAddFileOrDirectory),
            [FunctionsHelper.CreateDocumentFromTemplateInArchive] = nameof(Messages.OfficeDocumentFromTemplate),
            [FunctionsHelper.Indexing] = nameof(Messages.Keywording),
            [FunctionsHelper.DocumentVersionManagement] = nameof(Messages.OfficeDocumentVersions),
            [FunctionsHelper.EditingLinks] = nameof(Messages.OfficeLinking),
            [FunctionsHelper.EditUserPermissions] = nameof(Messages.OfficePermissions),
            [FunctionsHelper.Goto] = nameof(Messages.OfficeGoTo),
            [FunctionsHelper.Copy] = nameof(Messages.OfficeCopy),
            [FunctionsHelper.ToClipboard] = nameof(Messages.OfficePaste),
            [FunctionsHelper.Delete] = nameof(Messages.OfficeDelete),
            [FunctionsHelper.UnDelete] = nameof(Messages.OfficeRestore),
            [FunctionsHelper.Print] = nameof(Messages.PrintingDocument),
            [FunctionsHelper.DocumentMail] = nameof(Messages.SendDocPerMail),
            [FunctionsHelper.SendToSmtpAddress] = nameof(Messages.SendArchiveEntryLinkPerMail),
            [FunctionsHelper.GenerateArchiveEntryTraceabilityCertificateReport] = nameof(Messages.ReportForArchiveEntry),
            [FunctionsHelper.ChangeSortOrder] = nameof(Messages.ArchiveFolder_SortOrder),
            [FunctionsHelper.Refresh] = nameof(Messages.OfficeActualize),
            [FunctionsHelper.Undo] = nameof(Messages.Undo),
            [FunctionsHelper.Redo] = nameof(Messages.Redo),
            [FunctionsHelper.ArchiveViewAdd] = nameof(Messages.AddView),
            [FunctionsHelper.ArchiveViewManage] = nameof(Messages.ManageViews),
            [FunctionsHelper.ArchiveViewDelete] = nameof(Messages.DeleteArchiveView),
            [FunctionsHelper.ShowApplicationConfiguration] = nameof(Messages.OfficeConfiguration),
            [FunctionsHelper.ShowApplicationInfo] = nameof(Messages.OfficeInfo),
            [FunctionsHelper.SearchDialogIndexData] = nameof(Messages.SearchInIndexData),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_DATE] = nameof(Messages.ScreenTip_SearchFilter_Date),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_FILEDBY] = nameof(Messages.ScreenTip_SearchFilter_FiledBy),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_FILINGDATE] = nameof(Messages.ScreenTip_SearchFilter_FilingDate),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_MAILFROM] = nameof(Messages.ScreenTip_SearchFilter_MailFrom),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_MAILTO] = nameof(Messages.ScreenTip_SearchFilter_MailTo),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_MASK] = nameof(Messages.ScreenTip_SearchFilter_Mask),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_OBJECTTYPE] = nameof(Messages.ScreenTip_SearchFilter_ObjectType),
            [FunctionsHelper.DIRECTSEARCH_ADDFILTER_OWNER] = nameof(Messages.ScreenTip_SearchFilter_Owner),
            [FunctionsHelper.SearchDialogAddIndexField] = nameof(Messages.ScreenTip_SearchFilter_IndexField),
            [FunctionsHelper.DIRECTSEARCH_SEARCHPATH] = nameof(Messages.Functions_ChangeSearchScope),
            [FunctionsHelper.DIRECTSEARCH_TOGGLE_OUTLOOK] = nameof(Messages.SearchInOutlook),
            [FunctionsHelper.DIRECTSEARCH_CHANGE_OPTIONS] = nameof(Messages.OBSALINSearchOptions),
            [FunctionsHelper.SearchDialogRecentSearches] = nameof(Messages.Search_RecentSearches),
            [FunctionsHelper.AddSearchFavorite] = nameof(Messages.Search_AddSearchFavorite),
            [FunctionsHelper.SEARCHFAVORITE_EXECUTE] = nameof(Messages.Search_Favorites),
            [FunctionsHelper.SEARCHFAVORITE_MANAGE] = nameof(Messages.Search_ManageSearchFavorites),
            [FunctionsHelper.DIRECTSEARCH_CLOSE] = nameof(Messages.Search_CloseSearch),
            [FunctionsHelper.ConnectSelectedWordFormWithIndexField] = nameof(Messages.ConnectOfficeFormWithIndexField),
            [FunctionsHelper.ShowOfficeFormFieldOverview] = nameof(Messages.Office_FormFieldOverview_Title),
            [FunctionsHelper.OpenAttachedObsalinLinkInArchive] = nameof(Messages.OpenOBSALINLink),
        };

        /// <summary>
        /// The screen tips the Messages hold for a function.
        /// </summary>
        private static readonly Dictionary<FunctionsHelper, string> ScreenTipKeys = new Dictionary<FunctionsHelper, string>
        {
            [FunctionsHelper.SaveAsOfficeDocumentInArchive] = nameof(Messages.ToolTip_SaveAsInOBSALIN),
            [FunctionsHelper.EditingLinks] = nameof(Messages.ToolTip_Linking),
            [FunctionsHelper.SendToSmtpAddress] = nameof(Messages.ToolTip_SendAsLink),
            [FunctionsHelper.ConnectSelectedWordFormWithIndexField] = nameof(Messages.ToolTip_ConnectOfficeFormFieldWithIndexField),
            [FunctionsHelper.ShowOfficeFormFieldOverview] = nameof(Messages.ToolTip_ShowOfficeFormFieldOverview),
        };

        /// <summary>
        /// The 32 px images of StaticData (Icons/Icons32x32) named like a function.
        /// </summary>
        private static readonly Dictionary<FunctionsHelper, string> Images32 = new Dictionary<FunctionsHelper, string>
        {
            [FunctionsHelper.ArchiveDirectlyOfficeDocument] = "archive.ico",
            [FunctionsHelper.SaveOfficeDocumentInArchive] = "checkin.ico",
            [FunctionsHelper.SaveAsOfficeDocumentInArchive] = "cmd_saveAsInOBSALIN.ico",
            [FunctionsHelper.CheckIn] = "cmd_checkIn.ico",
            [FunctionsHelper.EditDocument] = "cmd_editDocument.ico",
            [FunctionsHelper.CancelChangesOnCheckedOutDocumentFunction] = "cmd_discardDocumentChanges.ico",
            [FunctionsHelper.DocumentAccess] = "cmd_openPreview.ico",
            [FunctionsHelper.Indexing] = "indexing.ico",
            [FunctionsHelper.Copy] = "cmd_copy.ico",
            [FunctionsHelper.Print] = "print_32.ico",
            [FunctionsHelper.ShowApplicationInfo] = "info_32.ico",
            [FunctionsHelper.ArchiveViewAdd] = "fctIconAddView.ico",
            [FunctionsHelper.ArchiveViewManage] = "fctIconManageViews.ico",
            [FunctionsHelper.SEARCHFAVORITE_EXECUTE] = "fctIconFavorite.ico",
            [FunctionsHelper.ExecuteBusinessSolutionAction] = "fctIconScriptButton.ico",
        };

        /// <summary>
        /// Null until SetImage32 first needs an image. From then on, since the field is static, the
        /// one ResourceManager is reused for every button of every instance.
        /// </summary>
        private static ResourceManager _staticDataResources;

        #endregion

        #region properties

        public string ApplicationName { get; set; }

        /// <summary>
        /// Must be set before CreateControls, because it decides the ribbon set and which tabs
        /// exist. Only the Outlook value counts as Outlook, while any value other than Excel, Word
        /// or PowerPoint gets the Outlook explorer ribbon.
        /// </summary>
        public OfficeApplicationType OfficeApplicationType { get; set; }

        public OfficeAddinMenuType OfficeAddinMenuType { get; set; }

        /// <summary>
        /// Read by CreateTab for tab and group captions only: Uppercase, Lower, or unchanged for
        /// any other value. Set it before CreateControls, since changing it later does not touch
        /// tabs already built.
        /// </summary>
        public TabLetterStyle TabLetterStyle { get; set; }

        public OutlookSolutionType OutlookSolutionType { get; set; }

        #endregion

        #region controls (read by the add-in modules)

        /// <summary>
        /// Filled by CreateControls. The fields for controls a host does not get stay null, for
        /// example wordDeveloperRibbonTab outside Word and every Outlook field outside Outlook.
        /// </summary>
        public ADXRibbonTab documentRibbonTab;
        public ADXRibbonTab archiveRibbonTab;
        public ADXRibbonTab searchRibbonTab;
        public ADXRibbonTab wordDeveloperRibbonTab;
        public ADXRibbonTab outlookInspectorMailReadRibbonTab;
        public ADXRibbonTab outlookAttachmentRibbonTab;
        /// <summary>
        /// The same menu object is stored in exactly one of these two fields, depending on whether
        /// the host is Outlook.
        /// </summary>
        public IADXRibbonComponent Office2016Menu;
        public IADXRibbonComponent Outlook2016Menu;
        public ADXRibbonContextMenu OutlookMailContextMenu;
        /// <summary>
        /// Created without any properties set and handed to the container only in Outlook.
        /// </summary>
        public ADXOLSolutionModule adxolSolutionModule;

        #endregion

        #region methods

        /// <summary>
        /// Creates the tabs, menus and buttons of the host in the module's container.
        /// </summary>
        public void CreateControls(IContainer container)
        {
            bool isOutlook = OfficeApplicationType == OfficeApplicationType.Outlook;
            // Example: Word gives msrWordDocument, so all tabs and the menu appear in document
            // windows; every value not matched here falls through to msrOutlookExplorer.
            ADXRibbons ribbons = OfficeApplicationType == OfficeApplicationType.OfficeExcel ? ADXRibbons.msrExcelWorkbook
                : OfficeApplicationType == OfficeApplicationType.Word ? ADXRibbons.msrWordDocument
                : OfficeApplicationType == OfficeApplicationType.OfficeTypePowerPoint ? ADXRibbons.msrPowerPointPresentation
                : ADXRibbons.msrOutlookExplorer;

            // Each CreateTab call applies TabLetterStyle to its caption, so the letter style must
            // already be set when these tabs are built.
            documentRibbonTab = CreateTab(container, Messages.OBSALINDocument, ribbons, isOutlook ? MailFunctions : DocumentFunctions);
            archiveRibbonTab = CreateTab(container, Messages.OBSALINArchive, ribbons, ArchiveFunctions);
            searchRibbonTab = CreateTab(container, Messages.OBSALINSearch, ribbons, SearchFunctions);

            // The menu shares the tabs' ribbon set but is not added to any tab here; it is handed
            // out through Office2016Menu or Outlook2016Menu.
            var menu = new ADXRibbonMenu(container) { Caption = Messages.OfficeOBSALIN, Ribbons = ribbons };
            // The explicit caption key replaces the CaptionKeys entry, so this button reads
            // OpenFromOBSALIN, while its image still comes from Images32 (cmd_openPreview.ico).
            menu.Controls.Add(CreateButton(container, FunctionsHelper.DocumentAccess, nameof(Messages.OpenFromOBSALIN)));
            // For Word, Excel and PowerPoint the caption key is the same one ScreenTipKeys holds
            // for SaveAsOfficeDocumentInArchive, so caption and screen tip show one text. The
            // Outlook id has no screen tip entry.
            menu.Controls.Add(CreateButton(container, isOutlook ? FunctionsHelper.SaveAsOutlookItemsInArchive : FunctionsHelper.SaveAsOfficeDocumentInArchive, nameof(Messages.ToolTip_SaveAsInOBSALIN)));

            if (OfficeApplicationType == OfficeApplicationType.Word)
            {
                // Built before the non-Outlook return below, on the same msrWordDocument ribbon as
                // the other tabs.
                wordDeveloperRibbonTab = CreateTab(container, Messages.OBSALIN, ribbons, FormFieldFunctions);
            }

            // Word, Excel and PowerPoint stop here, which leaves every Outlook field null.
            if (!isOutlook)
            {
                Office2016Menu = menu;
                return;
            }

            Outlook2016Menu = menu;
            // The mail functions again, now for the inspector that shows a received mail.
            outlookInspectorMailReadRibbonTab = CreateTab(container, Messages.OBSALIN, ADXRibbons.msrOutlookMailRead, MailFunctions);
            // The flags are combined, so this single tab appears in both the explorer and the mail
            // read inspector.
            outlookAttachmentRibbonTab = CreateTab(container, Messages.OBSALIN, ADXRibbons.msrOutlookExplorer | ADXRibbons.msrOutlookMailRead, AttachmentFunctions);
            // The context menu holds plain buttons with the default captions of CaptionKeys and is
            // registered only for the explorer ribbon set.
            OutlookMailContextMenu = new ADXRibbonContextMenu(container) { Caption = Messages.OBSALIN, Ribbons = ADXRibbons.msrOutlookExplorer };
            foreach (FunctionsHelper function in MailFunctions)
            {
                OutlookMailContextMenu.Controls.Add(CreateButton(container, function));
            }
            // Created with the parameterless constructor, so it is added to the container
            // explicitly, unlike the controls that take the container in their constructor.
            adxolSolutionModule = new ADXOLSolutionModule();
            container.Add(adxolSolutionModule);
        }

        /// <summary>
        /// A tab captioned in the letter style of the add-in, with one group of the same caption holding the buttons.
        /// </summary>
        private ADXRibbonTab CreateTab(IContainer container, string caption, ADXRibbons ribbons, FunctionsHelper[] functions)
        {
            // Example: with Uppercase a caption such as "Archive" becomes "ARCHIVE", using the
            // current culture. A null caption stays null through the ?. calls.
            caption = TabLetterStyle == TabLetterStyle.Uppercase ? caption?.ToUpper() : TabLetterStyle == TabLetterStyle.Lower ? caption?.ToLower() : caption;
            var tab = new ADXRibbonTab(container) { Caption = caption, Ribbons = ribbons };
            // The group repeats the tab caption, and each tab holds exactly one group.
            var group = new ADXRibbonGroup(container) { Caption = caption, Ribbons = ribbons };
            tab.Controls.Add(group);

            foreach (FunctionsHelper function in functions)
            {
                // Ids listed in Choices become dynamic menus and get no image. Every other id
                // becomes a button whose caption, screen tip and image are looked up by id.
                group.Controls.Add(Choices.ContainsKey(function) ? CreateChoicesMenu(container, function) : CreateButton(container, function));
            }

            return tab;
        }

        /// <summary>
        /// captionKey, when given, overrides CaptionKeys; without it, an id missing from
        /// CaptionKeys throws KeyNotFoundException. A key missing from the resources yields a null
        /// caption, since ResourceManager.GetString returns null then.
        /// </summary>
        private static ADXRibbonButton CreateButton(IContainer container, FunctionsHelper function, string captionKey = null)
        {
            string screenTipKey;
            var button = new ADXRibbonButton(container)
            {
                Tag = function,
                Caption = Messages.ResourceManager.GetString(captionKey ?? CaptionKeys[function], Messages.Culture),
                ScreenTip = ScreenTipKeys.TryGetValue(function, out screenTipKey) ? Messages.ResourceManager.GetString(screenTipKey, Messages.Culture) : null,
            };
            // Only ids listed in Images32 become large buttons; the rest keep the default size.
            SetImage32(button, function);
            // The handlers are static and read the id from Tag when they fire, so every button,
            // whatever list it came from, shares the same two handlers.
            button.Click += FunctionButton_Click;
            // The Enabled state is not stored: each time the host asks for it, the handler answers
            // with a fresh CanExecute run.
            button.PropertyChanging += FunctionButton_PropertyChanging;
            return button;
        }

        /// <summary>
        /// A menu of the function that holds one button per choice, filled anew from the active window when it opens.
        /// </summary>
        private static ADXRibbonMenu CreateChoicesMenu(IContainer container, FunctionsHelper function)
        {
            // Dynamic makes the host raise OnCreate to fill the menu, so its choices reflect the
            // active window each time it opens. The menu itself gets no Click handler.
            var menu = new ADXRibbonMenu(container) { Tag = function, Caption = Messages.ResourceManager.GetString(CaptionKeys[function], Messages.Culture), Dynamic = true };
            menu.OnCreate += ChoicesMenu_OnCreate;
            return menu;
        }

        private static void ChoicesMenu_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            var function = (FunctionsHelper)((ADXRibbonControl)sender).Tag;
            // Clearing first keeps buttons from an earlier opening from piling up with the new
            // ones.
            e.Clear();
            try
            {
                var presentationLayer = ObsalinClientForMicrosoftOfficePresentationLayer.Active;
                // Without a connected login the producer gets null. The list-based producers then
                // yield nothing through their ?. chains and empty lists, while the SearchScope and
                // sort order producers still list every value; those buttons show but stay
                // disabled because RunFunction returns false. ToList reads all choices before any
                // button is built.
                foreach (KeyValuePair<string, object> choice in Choices[function](presentationLayer?.LogInViewModel?.IsConnected == true ? presentationLayer.ArchivManagementViewModel : null).ToList())
                {
                    // Copied per choice so that each button's lambdas keep their own parameter,
                    // for example index 2 for the third recent search.
                    object parameter = choice.Value;
                    // Created without a container, and enabled by running CanExecute now with this
                    // choice's parameter rather than ParameterOf.
                    var button = new ADXRibbonButton { Tag = function, Caption = choice.Key, Enabled = RunFunction(function, parameter, false) };
                    // A click executes the function with the chosen value, such as a SearchScope
                    // value or an ArchiveFolderSortOrderRoutedEventArgs.
                    button.Click += (s, args) => RunFunction(function, parameter, true);
                    button.PropertyChanging += (s, args) =>
                    {
                        if (args.PropertyType == ADXRibbonControlPropertyType.Enabled)
                        {
                            args.Value = RunFunction(function, parameter, false);
                        }
                    };
                    e.AddControl(button);
                }
            }
            catch (Exception ex)
            {
                // Buttons added before the failure stay in the menu. The error is logged and not
                // rethrown, so the ribbon keeps working.
                typeof(ControlDefinitionAddInModule).LogError($"The choices of the function {function} could not be read.", ex);
            }
        }

        /// <summary>
        /// The text the Messages hold for an enum value (key: type name and value), else the value's name.
        /// </summary>
        private static string EnumCaption(object value)
        {
            // Key example: a SearchScope value named X looks up "SearchScope_X". When the
            // resources have no such text, GetString gives null and the name X is shown instead.
            return Messages.ResourceManager.GetString(value.GetType().Name + "_" + value, Messages.Culture) ?? value.ToString();
        }

        /// <summary>
        /// The parameter a click hands to the function: the adding type for the functions that add a filter, else none.
        /// </summary>
        private static object ParameterOf(FunctionsHelper function)
        {
            // Gives the boxed AddFilterViaWindow for the nine filter ids and null for every other
            // id; choice buttons pass their own value instead.
            return AddFilterFunctions.Contains(function) ? (object)DirectSearchFilterAddingType.AddFilterViaWindow : null;
        }

        /// <summary>
        /// Gives the button the 32 px image of the function, if StaticData holds one (read from its resources, without WPF).
        /// </summary>
        internal static void SetImage32(ADXRibbonButton button, FunctionsHelper function)
        {
            string imageName;
            if (!Images32.TryGetValue(function, out imageName))
            {
                return;
            }

            // The size is set before loading, so a button whose image fails to load is still
            // large, just without a glyph.
            button.Size = ADXRibbonXControlSize.Large;
            try
            {
                if (_staticDataResources == null)
                {
                    var assembly = typeof(Messages).Assembly;
                    // WPF compiles an assembly's resources into a set named after the assembly
                    // with the suffix .g, and this ResourceManager reads that set.
                    _staticDataResources = new ResourceManager(assembly.GetName().Name + ".g", assembly);
                }

                // Those resource keys are lower case, hence ToLowerInvariant: "print_32.ico" is
                // looked up as "icons/icons32x32/print_32.ico", and "cmd_saveAsInOBSALIN.ico" as
                // "icons/icons32x32/cmd_saveasinobsalin.ico". A missing entry gives a null stream
                // and no glyph.
                var stream = _staticDataResources.GetStream(("Icons/Icons32x32/" + imageName).ToLowerInvariant());
                button.Glyph = stream != null ? new Icon(stream).ToBitmap() : null;
            }
            catch (Exception ex)
            {
                // Logged at debug level only, so an image that cannot be read never keeps the
                // button from being created.
                typeof(ControlDefinitionAddInModule).LogDebug($"The image {imageName} could not be read.", ex);
            }
        }

        private static void FunctionButton_Click(object sender, EventArgs e)
        {
            var function = (FunctionsHelper)((ADXRibbonControl)sender).Tag;
            // Passes the same ParameterOf value as the Enabled check, so the click runs exactly
            // what CanExecute approved.
            RunFunction(function, ParameterOf(function), true);
        }

        private static void FunctionButton_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            // Only the Enabled property is answered; other properties keep the value the host
            // proposes.
            if (e.PropertyType == ADXRibbonControlPropertyType.Enabled)
            {
                var function = (FunctionsHelper)((ADXRibbonControl)sender).Tag;
                e.Value = RunFunction(function, ParameterOf(function), false);
            }
        }

        /// <summary>
        /// Asks (or runs, if it can run) the function of the id in the active window, with its data provider.
        /// Without a window or a login it does nothing and gives false.
        /// </summary>
        internal static bool RunFunction(FunctionsHelper function, object parameter, bool execute)
        {
            // Any exception from the lookup, CanExecute or Execute is logged and reported as
            // false. A failing function therefore shows as disabled instead of breaking the ribbon
            // callback.
            try
            {
                var presentationLayer = ObsalinClientForMicrosoftOfficePresentationLayer.Active;
                // The active presentation layer is read on every call; with no window in front it
                // is null and the result is false.
                return presentationLayer != null && RunFunction(presentationLayer, function, parameter, execute);
            }
            catch (Exception ex)
            {
                typeof(ControlDefinitionAddInModule).LogError($"The function {function} could not be run.", ex);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool RunFunction(ObsalinClientForMicrosoftOfficePresentationLayer presentationLayer, FunctionsHelper functionId, object parameter, bool execute)
        {
            // The order is: login check, then function lookup, then reset of the command state,
            // then CanExecute. Execute comes only after CanExecute passed.
            if (presentationLayer.LogInViewModel == null || !presentationLayer.LogInViewModel.IsConnected)
            {
                return false;
            }

            // The archive management view model serves as data provider. If it or its
            // FunctionsManager is null, or the id has no function, the result is false.
            IFunctionExecutionDataProvider dataProvider = presentationLayer.ArchivManagementViewModel;
            var function = dataProvider?.FunctionsManager?.GetFunction(functionId);
            if (function == null)
            {
                return false;
            }

            // as the function's command binding does, without a routed event of a WPF element behind it
            dataProvider.CommandExecutionSource = null;
            // The data provider belongs to the window and is reused, so values an earlier command
            // left in these three properties are cleared. The function then sees null wherever a
            // WPF call would supply routed event data.
            dataProvider.CommandExecutedRoutedEventArgs = null;
            dataProvider.CommandCanExecuteRoutedEventArgs = null;
            // One args object serves both the check and the run, so both see the same data
            // provider and parameter.
            var args = new FunctionExecutionEventArgs(dataProvider, parameter);
            if (!function.CanExecute(args))
            {
                return false;
            }

            // With execute false the call is only a query, as used for the Enabled state.
            if (execute)
            {
                function.Execute(args);
            }

            // True means the function could run and, when execute was true, has run.
            return true;
        }

        #endregion
    }
}
