/*
 * Declares a settings editor that is initialized with a business layer and an ISetting, exposes
 * its control typed only as object, and raises SettingChanged with plain EventArgs.
 */
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Settings;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Editors
{
    public interface IUISettingsEditor
    {
        event System.EventHandler SettingChanged;

        object Control { get; }
        ISetting Setting { get; }

        void Initialize(IBusinessLayer businessLayer, ISetting setting);
    }
}
