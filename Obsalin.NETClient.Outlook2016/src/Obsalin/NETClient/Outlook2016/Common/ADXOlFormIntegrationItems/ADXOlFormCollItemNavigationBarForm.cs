/*
 * Builds the Add-in Express registration for the navigation bar form in Outlook's explorer. It is
 * limited to folders that show mail or post items, and a splitter is always shown. The constructor
 * applies every setting, and Item returns the item untyped alongside its Id.
 */
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.Outlook2016.PresentationLayer.Controls;
using Obsalin.NETClient.Common.Helpers;
using AddinExpress.OL;

namespace Obsalin.NETClient.Outlook2016.Common.ADXOlFormIntegrationItems
{
    public class ADXOlFormCollItemNavigationBarForm : IADXOlFormCollectionItem
    {
        /// <summary>
        /// Assigned only in the constructor, although it is not declared readonly.
        /// </summary>
        private ADXOlFormsCollectionItem formsItem;

        public ADXOlFormCollItemNavigationBarForm()
        {
            formsItem = new ADXOlFormsCollectionItem();
            formsItem.Cached = AddinExpress.OL.ADXOlCachingStrategy.OnlyHiddenForm;
            // The flags are combined with OR, so the form applies when the explorer shows either
            // mail items or post items.
            formsItem.ExplorerItemTypes = ADXOlExplorerItemTypes.olMailItem | ADXOlExplorerItemTypes.olPostItem;
            // A failed first assignment is retried once with the same layout, and a second failure
            // leaves the constructor.
            try
            {
                formsItem.ExplorerLayout = ADXOlExplorerLayout.xolMsgFolders;
            }
            catch
            {
                formsItem.ExplorerLayout = ADXOlExplorerLayout.xolMsgFolders;
            }
            formsItem.FormClassName = typeof(ADXOlFormNavigationBarForm).ToString();
            // Keeps the splitter between the form and the explorer view visible at all times.
            formsItem.Splitter = ADXOlSplitterBehavior.xolSplitterShowAlways;
            formsItem.UseOfficeThemeForBackground = true;
            formsItem.IsHiddenStateAllowed = false;
            formsItem.AlwaysShowHeader = false;
        }

        public ADXOlFormId Id => ADXOlFormId.NavigationBarForm;

        public object Item => formsItem;
    }
}
