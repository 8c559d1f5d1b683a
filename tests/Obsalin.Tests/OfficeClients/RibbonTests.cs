/*
 * Builds ribbons the way the add-in modules do, by passing a control definition module for one
 * Office application type to IntegrateComponents. It checks each tab's caption in its letter style
 * and the function ids that buttons carry in their Tag. Other tests check that buttons and choice
 * menus stay disabled or empty without a logged-in window. The last test checks that the
 * business-solution ribbon manager builds a tab from an ActionDefinitions.json file in a profile
 * folder, and rebuilds its button in the same tab when an update event brings new definitions.
 */
using System;
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.BusinessSolutions.EventArgs;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Controls;
using Obsalin.NETClient.OfficeClients.Manager;
using Obsalin.NETClient.StaticData;
using Xunit;
using Functions = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.Tests.OfficeClients
{
    // The ribbon of the add-ins: tabs and buttons from an add-in's control definition, buttons that run their function
    // in the active window, and the tabs of the business solutions from their action definitions.
    public class RibbonTests
    {
        /// <summary>
        /// Lists a tab's button ids in order by flattening its groups and casting each control's
        /// Tag to Functions, so every control in every group must carry one.
        /// </summary>
        static Functions[] Ids(ADXRibbonControl control) => control.Controls.SelectMany(g => g.Controls).Select(b => (Functions)b.Tag).ToArray();

        [Fact]
        public void AnAddInsDefinitionYieldsItsTabsInItsLetterStyleWithButtonsCarryingFunctionIds()
        {
            // With Uppercase style, the document tab's caption is the message text upper-cased.
            var excel = new ControlDefinitionAddInModule { OfficeApplicationType = OfficeApplicationType.OfficeExcel, TabLetterStyle = TabLetterStyle.Uppercase };
            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(new ADXAddinModule(), excel);

            Assert.Equal(Messages.OBSALINDocument.ToUpper(), excel.documentRibbonTab.Caption);
            Assert.Equal(new[] { Functions.ArchiveDirectlyOfficeDocument, Functions.SaveOfficeDocumentInArchive, Functions.SaveAsOfficeDocumentInArchive }, Ids(excel.documentRibbonTab));
            Assert.Contains(Functions.CheckIn, Ids(excel.archiveRibbonTab));
            Assert.Equal(Messages.OfficeCheckIn, excel.archiveRibbonTab.Controls[0].Controls.Single(b => (Functions)b.Tag == Functions.CheckIn).Caption);
            Assert.Contains(Functions.SEARCHFAVORITE_EXECUTE, Ids(excel.searchRibbonTab));
            // The Office2016Menu holds exactly the open and save-as entries, in that order.
            Assert.Equal(new[] { Messages.OpenFromOBSALIN, Messages.ToolTip_SaveAsInOBSALIN }, ((ADXRibbonMenu)excel.Office2016Menu).Controls.Select(b => b.Caption));
            // Controls that belong to other applications stay null: Excel gets neither the Word
            // developer tab nor the Outlook mail context menu.
            Assert.Null(excel.wordDeveloperRibbonTab);
            Assert.Null(excel.OutlookMailContextMenu);

            // With Lower style, captions are lower-cased. Outlook gets the mail read tab, the
            // attachment tab, the mail context menu, the 2016 menu and the solution module.
            var outlook = new ControlDefinitionAddInModule { OfficeApplicationType = OfficeApplicationType.Outlook, TabLetterStyle = TabLetterStyle.Lower };
            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(new ADXAddinModule(), outlook);

            Assert.Equal(Messages.OBSALINArchive.ToLower(), outlook.archiveRibbonTab.Caption);
            Assert.Equal(new[] { Functions.ArchiveDirectlyOutlookMails, Functions.SaveAsOutlookItemsInArchive }, Ids(outlook.outlookInspectorMailReadRibbonTab));
            Assert.Equal(new[] { Functions.OpenAttachedObsalinLinkInArchive }, Ids(outlook.outlookAttachmentRibbonTab));
            Assert.Equal(new[] { Functions.ArchiveDirectlyOutlookMails, Functions.SaveAsOutlookItemsInArchive }, outlook.OutlookMailContextMenu.Controls.Select(b => (Functions)b.Tag).ToArray());
            Assert.NotNull(outlook.Outlook2016Menu);
            Assert.NotNull(outlook.adxolSolutionModule);
        }

        [Fact]
        public void AButtonWithoutALoggedInWindowDoesNothing()
        {
            var word = new ControlDefinitionAddInModule { OfficeApplicationType = OfficeApplicationType.Word, TabLetterStyle = TabLetterStyle.None };
            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(new ADXAddinModule(), word);
            // The first button in the first group of the Word developer tab.
            var button = (ADXRibbonButton)word.wordDeveloperRibbonTab.Controls[0].Controls[0];

            Assert.Equal(Functions.ConnectSelectedWordFormWithIndexField, button.Tag);
            // Without a logged-in window, RefreshEnabled reports false and PerformClick must
            // return without throwing.
            Assert.False(button.RefreshEnabled());
            button.PerformClick();
        }

        [Fact]
        public void AnEntryOfAFunctionThatRunsWithAChoiceIsAMenuFilledWithTheChoicesWhenItOpens()
        {
            var excel = new ControlDefinitionAddInModule { OfficeApplicationType = OfficeApplicationType.OfficeExcel, TabLetterStyle = TabLetterStyle.None };
            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(new ADXAddinModule(), excel);
            var entries = excel.searchRibbonTab.Controls[0].Controls;
            // Functions that run with a choice are built as ADXRibbonMenu, and the menu is filled
            // with the choices when it is created.
            var searchPath = Assert.IsType<ADXRibbonMenu>(entries.Single(c => (Functions)c.Tag == Functions.DIRECTSEARCH_SEARCHPATH));
            var recentSearches = Assert.IsType<ADXRibbonMenu>(entries.Single(c => (Functions)c.Tag == Functions.SearchDialogRecentSearches));

            // The search path menu is created twice; the exactly three entries checked below show
            // that the second create doesn't add the choices again.
            searchPath.PerformCreate();
            searchPath.PerformCreate();
            recentSearches.PerformCreate();

            // the scopes of a search, which need no window to be listed; without a logged-in window none can run
            Assert.Equal(new[] { "Archive", Messages.SearchScope_CurrentFolder, "Subfolders" }, searchPath.Controls.Select(b => b.Caption));
            Assert.All(searchPath.Controls.Cast<ADXRibbonButton>(), b => Assert.False(b.Enabled || b.RefreshEnabled()));
            // Without a session there are no recent searches, so that menu stays empty.
            Assert.Empty(recentSearches.Controls);
            Assert.DoesNotContain(Functions.RemoveFilterSymbol, Ids(excel.searchRibbonTab));
            Assert.DoesNotContain(Functions.GoToArchiveEntryReference, Ids(excel.archiveRibbonTab));
        }

        [Fact]
        public void BusinessSolutionTabsAreBuiltFromTheActionDefinitionsAndRebuiltOnUpdate()
        {
            const string Definition = @"{""definitions"":[{""type"":""SIMPLE_ACTION"",
                ""ribbon"":{""ribbonTab"":{""name"":""Invoices"",""text"":""Invoices""},""buttongroup"":{""name"":""Create"",""mode"":""small""},
                            ""button"":{""name"":""CreateInvoice"",""text"":""Create invoice"",""tooltipText"":""New invoice""}},
                ""action"":{""fct"":""RF_invoice_Create"",""solution"":""invoice"",""type"":""IX""}}]}";
            // Profile folders are Windows paths: the profile's name follows the last backslash.
            string dir = Path.Combine(Path.GetTempPath(), "obsalin-ribbon-" + Guid.NewGuid());
            string root = Path.Combine(dir, "x\\Archives");
            // The profile folder holds BusinessSolutionData\ActionDefinitions.json, which the
            // manager reads below the root passed to it.
            string profile = Path.Combine(root, "Main");
            Directory.CreateDirectory(Path.Combine(profile, "BusinessSolutionData"));
            File.WriteAllText(Path.Combine(profile, "BusinessSolutionData", "ActionDefinitions.json"), Definition);
            try
            {
                var manager = new BusinessSolutionRibbonManager(new ADXAddinModule());
                manager.IntegrateBusinessSolutionsInRibbon(root);

                var tab = Assert.Single(manager.RibbonTabs);
                Assert.Equal("Invoices", tab.Caption);
                var group = Assert.Single(tab.Controls);
                Assert.Equal("Create", group.Caption);
                var button = (ADXRibbonButton)Assert.Single(group.Controls);
                // Mode "small" gives Regular size, and tooltipText becomes the ScreenTip.
                Assert.Equal(("Create invoice", "New invoice", ADXRibbonXControlSize.Regular), (button.Caption, button.ScreenTip, button.Size));
                // The button's Tag holds the whole ActionDefinition, whose action names the server
                // function.
                Assert.Equal("RF_invoice_Create", ((ActionDefinition)button.Tag).Action.FunctionName);
                Assert.False(button.RefreshEnabled());

                // The old definitions are read from the profile file; the new ones are the same
                // JSON with another caption and mode "big".
                var old = new BusinessSolutionActionDefinitions(profile);
                var updated = new BusinessSolutionActionDefinitions(profile, Definition.Replace("Create invoice", "Book invoice").Replace(@"""small""", @"""big"""));
                manager.OnActionDefinitionsUpdated(this, new ActionDefinitionsUpdatedEventArgs(old, updated));

                // The update keeps the same tab object, and its single button now shows the new
                // caption and the Large size that "big" gives.
                Assert.Same(tab, Assert.Single(manager.RibbonTabs));
                button = (ADXRibbonButton)Assert.Single(Assert.Single(tab.Controls).Controls);
                Assert.Equal(("Book invoice", ADXRibbonXControlSize.Large), (button.Caption, button.Size));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
