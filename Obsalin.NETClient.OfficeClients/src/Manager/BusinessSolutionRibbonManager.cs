/*
 * Keeps the action definitions of each profile in a dictionary keyed by profile name and turns
 * them into ribbon controls. The initial integration fills the dictionary from the profile
 * folders, and an update event replaces one profile's entry on the UI thread; both end in a full
 * rebuild. A rebuild disposes and clears the contents of every known tab, then recreates groups
 * and buttons from all definitions in position order, reusing the tab objects. Each button carries
 * its definition as Tag and routes both its click and its Enabled query to the same function.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using Obsalin.NETClient.BusinessSolutions;
using Obsalin.NETClient.BusinessSolutions.ActionDefinition;
using Obsalin.NETClient.BusinessSolutions.EventArgs;
using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.OfficeClients.Controls;
using FunctionsHelper = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.NETClient.OfficeClients.Manager
{
    /// <summary>
    /// Builds the ribbon tabs, groups and buttons of the business solutions from the action definitions of the profiles
    /// (their ribbon tab, button group and button, with positions and sizes), and builds them again when the definitions are updated.
    /// A click runs the function of <see cref="FunctionsHelper.ExecuteBusinessSolutionAction"/> with the button's <see cref="ActionDefinition"/>.
    /// </summary>
    public class BusinessSolutionRibbonManager
    {
        /// <summary>
        /// Taken from the add-in module; every tab, group and button created here is constructed
        /// with it.
        /// </summary>
        private readonly IContainer _container;
        /// <summary>
        /// Tabs persist across rebuilds: they are emptied and refilled but never removed from this
        /// list, so a tab whose definitions are gone stays here and is only hidden.
        /// </summary>
        private readonly List<ADXRibbonTab> _ribbonTabs = new List<ADXRibbonTab>();
        /// <summary>
        /// Keyed by profile name, so a later profile folder with the same name replaces the
        /// definitions of the earlier one.
        /// </summary>
        private readonly Dictionary<string, BusinessSolutionActionDefinitions> _definitionsByProfile = new Dictionary<string, BusinessSolutionActionDefinitions>();

        public BusinessSolutionRibbonManager(ADXAddinModule addinModule)
        {
            _container = addinModule.GetContainer();
        }

        /// <summary>
        /// The tabs of the business solutions (null until they are integrated).
        /// </summary>
        public IEnumerable<ADXRibbonTab> RibbonTabs { get; private set; }

        /// <summary>
        /// Reads the action definitions of every profile under the root directory and builds their tabs.
        /// </summary>
        public void IntegrateBusinessSolutionsInRibbon(string profilesRootDirectory)
        {
            foreach (string profileFolderPath in BusinessSolutionHelper.GetProfileFolderPaths(profilesRootDirectory))
            {
                // A profile whose definitions fail to load is logged and skipped, so the other
                // profiles and the build still go ahead.
                try
                {
                    var definitions = new BusinessSolutionActionDefinitions(profileFolderPath);
                    _definitionsByProfile[definitions.ProfileName] = definitions;
                }
                catch (Exception ex)
                {
                    this.LogError($"The action definitions of the profile {profileFolderPath} could not be read.", ex);
                }
            }

            // Runs even when no profile loaded; on a first call RibbonTabs then becomes an empty
            // list instead of staying null.
            BuildRibbonTabs();
        }

        /// <summary>
        /// Handler of <see cref="BusinessSolutions.Managers.BusinessSolutionActionDefinitionManager.ActionDefinitionsUpdated"/>
        /// (raised on the updating worker thread): on the UI thread, the profile's definitions are replaced by the updated ones and the tabs are built again.
        /// </summary>
        public void OnActionDefinitionsUpdated(object sender, ActionDefinitionsUpdatedEventArgs e)
        {
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
                // The old entry is removed before the updated one is stored, so when both carry
                // the same profile name the updated definitions remain. A null updated set simply
                // drops the profile.
                if (e.OldDefinitions != null)
                {
                    _definitionsByProfile.Remove(e.OldDefinitions.ProfileName);
                }

                if (e.UpdatedDefinitions != null)
                {
                    _definitionsByProfile[e.UpdatedDefinitions.ProfileName] = e.UpdatedDefinitions;
                }

                BuildRibbonTabs();
            });
        }

        private void BuildRibbonTabs()
        {
            foreach (ADXRibbonTab tab in _ribbonTabs)
            {
                // Concat lists each group's children before the groups themselves, so buttons are
                // disposed before the groups holding them.
                foreach (ADXRibbonControl control in tab.Controls.SelectMany(g => g.Controls).Concat(tab.Controls))
                {
                    control.Dispose();
                }
                tab.Controls.Clear();
            }

            // Definitions lacking a tab, group or button description are left off the ribbon, and
            // a profile whose ActionDefinitions is null adds nothing. The sort sets the creation
            // order: by tab, then group, then button position, so buttons at positions 2 and 1 in
            // one group are added 1, then 2.
            var definitions = _definitionsByProfile.Values
                .SelectMany(d => d.ActionDefinitions ?? new List<ActionDefinition>())
                .Where(d => d.Ribbon?.RibbonTab != null && d.Ribbon.ButtonGroup != null && d.Ribbon.Button != null)
                .OrderBy(d => d.Ribbon.RibbonTab.Position).ThenBy(d => d.Ribbon.ButtonGroup.Position).ThenBy(d => d.Ribbon.Button.Position);

            foreach (ActionDefinition definition in definitions)
            {
                ActionDefinitionRibbonDescription ribbon = definition.Ribbon;
                // Tabs are matched by Id equal to the tab name, so definitions from different
                // profiles naming the same tab share it.
                ADXRibbonTab tab = _ribbonTabs.FirstOrDefault(t => t.Id == ribbon.RibbonTab.Name);
                if (tab == null)
                {
                    // A new tab is appended, and on later builds it keeps that place in the list
                    // whatever its position value becomes.
                    tab = new ADXRibbonTab(_container) { Id = ribbon.RibbonTab.Name };
                    _ribbonTabs.Add(tab);
                }
                // Set again for every definition, so the last definition sorted into a tab decides
                // its caption. A null text falls back to the name.
                tab.Caption = ribbon.RibbonTab.Text ?? ribbon.RibbonTab.Name;

                // Groups are matched only within this tab, and their caption is set only when they
                // are created, so the text of the first definition sorted into a group wins.
                var group = tab.Controls.OfType<ADXRibbonGroup>().FirstOrDefault(g => g.Id == ribbon.ButtonGroup.Name);
                if (group == null)
                {
                    group = new ADXRibbonGroup(_container) { Id = ribbon.ButtonGroup.Name, Caption = ribbon.ButtonGroup.Text ?? ribbon.ButtonGroup.Name };
                    tab.Controls.Add(group);
                }

                group.Controls.Add(CreateButton(definition));
            }

            foreach (ADXRibbonTab tab in _ribbonTabs)
            {
                // A tab left without groups, for example after its profile was dropped, is hidden
                // rather than deleted.
                tab.Visible = tab.Controls.Count > 0;
            }

            // Exposes the list itself, so holders of this property see the changes made by later
            // rebuilds.
            RibbonTabs = _ribbonTabs;
        }

        private ADXRibbonButton CreateButton(ActionDefinition definition)
        {
            ActionDefinitionRibbonButton ribbonButton = definition.Ribbon.Button;
            var button = new ADXRibbonButton(_container)
            {
                Tag = definition,
                Caption = ribbonButton.Text ?? ribbonButton.Name,
                ScreenTip = ribbonButton.TooltipText,
            };

            if (ribbonButton.Glyph != null)
            {
                try
                {
                    // Glyph bytes that cannot be decoded are logged at debug level, and the button
                    // then gets no image, because the default image is set only when no bytes are
                    // given.
                    button.Glyph = Image.FromStream(new MemoryStream(ribbonButton.Glyph));
                }
                catch (Exception ex)
                {
                    this.LogDebug($"The image of the button {ribbonButton.Name} could not be read.", ex);
                }
            }
            else
            {
                ControlDefinitionAddInModule.SetImage32(button, FunctionsHelper.ExecuteBusinessSolutionAction);
            }

            // Only Small maps to the regular size; every other display size gives a large button.
            button.Size = ribbonButton.DisplaySize == BusinessSolutionButtonSizeMode.Small ? ADXRibbonXControlSize.Regular : ADXRibbonXControlSize.Large;
            // A click passes true; the Enabled query below passes false with the same definition.
            button.Click += (sender, e) => ControlDefinitionAddInModule.RunFunction(FunctionsHelper.ExecuteBusinessSolutionAction, definition, true);
            button.PropertyChanging += (sender, e) =>
            {
                // Whenever the ribbon reads Enabled, the function's answer for this definition
                // replaces the value; other properties pass through unchanged.
                if (e.PropertyType == ADXRibbonControlPropertyType.Enabled)
                {
                    e.Value = ControlDefinitionAddInModule.RunFunction(FunctionsHelper.ExecuteBusinessSolutionAction, definition, false);
                }
            };
            return button;
        }
    }
}
