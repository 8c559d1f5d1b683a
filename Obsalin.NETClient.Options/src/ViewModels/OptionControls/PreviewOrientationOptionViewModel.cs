using System.Linq;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Controls.Common.Interfaces.Editors;
using Obsalin.NETClient.Controls.Settings.Editors;
using Obsalin.NETClient.Controls.Settings.Observer;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// The option viewmodel for preview orientation settings.
    /// </summary>
    public class PreviewOrientationOptionViewModel : UISettingsManagementOptionViewModel
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="PreviewOrientationOptionViewModel"/> class.
        /// </summary>
        public PreviewOrientationOptionViewModel()
        {
            AllowedVisibleSettingIDs = new[] { ObserverIDsCommonBase.MainContentContainerUserControlObserverId };
        }

        /// <summary>
        /// Initializes the current viewmodel.
        /// </summary>
        protected override void InitializeCore()
        {
            base.InitializeCore();
            RemoveEventHandlers();
            AddEventHandlers();

            GroupTitle = Messages.PreviewArea;
        }

        /// <summary>
        /// Checks if the specified text is contained in the option properties of the option.
        /// </summary>
        /// <param name="dataBase">The <see cref="T:Obsalin.NETClient.Common.Interfaces.Options.IOptionsMetaDataBase" /> containing the <see cref="T:Obsalin.NETClient.Common.Interfaces.Options.IOptionsMetaDataBase" />.</param>
        /// <param name="text">The search text.</param>
        /// <returns></returns>
        protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
        {
            if (GroupTitle.Contains(text, System.StringComparison.InvariantCultureIgnoreCase))
                return true;

            if (Messages.Options_ConfigurePreviewOrientation.Contains(text, System.StringComparison.InvariantCultureIgnoreCase))
                return true;

            return false;
        }

        /// <summary>
        /// Does the actual deletion of the current instance of <see cref="T:Obsalin.NETClient.Options.Common.OptionViewModel" /> from the <see cref="T:Obsalin.NETClient.Common.Interfaces.Options.IOptionValuesDataBase" />.
        /// </summary>
        /// <param name="dataBase">The option values.</param>
        protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
        {
            var ctrs = SettingControls;
            foreach (var uiCtr in ctrs)
            {
                if (uiCtr is OrientationChangeableControlSettingEditorUControl editor)
                    editor.Orientation = System.Windows.Controls.Orientation.Horizontal;//reset to default
            }
        }
    }
}
