/*
 * Builds the Add-in Express registration that hosts the main content form inside Outlook's
 * explorer. The form is tied to the add-in's folder in the default store. All settings are applied
 * once in the constructor, and the configured item is then handed out untyped through Item
 * together with its Id.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.Outlook2016.Common.Wrapper;
using Obsalin.NETClient.Outlook2016.PresentationLayer.Controls;
using AddinExpress.OL;

namespace Obsalin.NETClient.Outlook2016.Common.ADXOlFormIntegrationItems
{
    public class ADXOlFormCollItemMainContentForm : IADXOlFormCollectionItem
    {
        /// <summary>
        /// Configured only in the constructor; callers receive it as an object through Item.
        /// </summary>
        private readonly ADXOlFormsCollectionItem _formsItem;

        public ADXOlFormCollItemMainContentForm()
        {
            _formsItem = new ADXOlFormsCollectionItem
            {
                Cached = ADXOlCachingStrategy.OnlyHiddenForm
            };

            // If the first assignment throws, the same layout is assigned again, and a second
            // exception leaves the constructor.
            try
            {
                _formsItem.ExplorerLayout = ADXOlExplorerLayout.xolFolderList;
            }
            catch
            {
                _formsItem.ExplorerLayout = ADXOlExplorerLayout.xolFolderList;
            }

            // ToString on a Type yields the namespace-qualified name, which is the form class name
            // this item is given.
            _formsItem.FormClassName = typeof(ADXOlFormMainContentForm).ToString();
            _formsItem.IsHiddenStateAllowed = false;
            _formsItem.UseOfficeThemeForBackground = true;
            _formsItem.AlwaysShowHeader = false;

            // The path is the store display name, a backslash, then the add-in folder name; for
            // store S and folder F this gives S\F.
            _formsItem.FolderName = OutlookApplicationWrapper.Instance.GetOutlookDefaultStoreDisplayName() + "\\" + Constants.OBSALIN_OUTLOOK_FOLDER_NAME;
        }

        public ADXOlFormId Id => ADXOlFormId.MainContentForm;

        public object Item => _formsItem;
    }
}
