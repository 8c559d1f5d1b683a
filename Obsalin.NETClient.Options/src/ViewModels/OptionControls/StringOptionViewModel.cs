/*
 * Specialises the generic option view model for string values, passing every constructor argument
 * through unchanged and adding no behaviour of its own. The default value is null unless one is
 * given.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Options.Common;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    public class StringOptionViewModel : GenericOptionViewModel<string>
    {
        #region ctor

        public StringOptionViewModel(ObsalinOptions optionIdentifier, string label, string defaultValue = null, DialogIconType messageIcon = DialogIconType.None, string message = null, string helpMessage = null) : base(optionIdentifier, label, defaultValue, messageIcon, message, helpMessage)
        {
        }
        #endregion
    }
}
