/*
 * Specializes the generic option viewmodel for bool values; every constructor only forwards to the
 * base, filling unset arguments with false, DialogIconType.None and null texts.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
    /// <summary>
    /// A generic bool option
    /// </summary>
    public class BoolOptionViewModel : GenericOptionViewModel<bool>
    {
        /// <summary>
        /// Takes only identifier and label; a call with exactly these two arguments binds here
        /// rather than to the all-optional overload, because C# prefers a candidate that needs no
        /// default values.
        /// </summary>
        public BoolOptionViewModel(ObsalinOptions optionIdentifier, string label) : base(optionIdentifier, label, false, DialogIconType.None, null, null)
        {
        }
        public BoolOptionViewModel(ObsalinOptions optionIdentifier, string label, bool defaultValue, string helpMessage = null) : base(optionIdentifier, label, defaultValue, DialogIconType.None, null, helpMessage)
        {
        }
        /// <summary>
        /// Shows a message with an icon while the default value stays false.
        /// </summary>
        public BoolOptionViewModel(ObsalinOptions optionIdentifier, string label, DialogIconType messageIcon, string message, string helpMessage = null) : base(optionIdentifier, label, false, messageIcon, message, helpMessage)
        {
        }
        /// <summary>
        /// Sets default value and message but never a help message.
        /// </summary>
        public BoolOptionViewModel(ObsalinOptions optionIdentifier, string label, bool defaultValue, DialogIconType messageIcon, string message) : base(optionIdentifier, label, defaultValue, messageIcon, message, null)
        {
        }
        public BoolOptionViewModel(ObsalinOptions optionIdentifier, string label, bool defaultValue = false, DialogIconType messageIcon = DialogIconType.None, string message = null, string helpMessage = null)
            : base(optionIdentifier, label, defaultValue, messageIcon, message, helpMessage)
        {
        }
    }
}
