/*
 * Shows message boxes for IMessageService callers by forwarding each overload to the static
 * CustomMessageBoxWindow.Show, moving the owner window from the first argument to the last.
 */
using Obsalin.NETClient.Common.Controls.Windows;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using System.Windows;

namespace Obsalin.NETClient.Controls.Common.Services
{
    public class MessageService : IMessageService
    {
        #region Constructors

        public MessageService()
        {

        }

        #endregion

        #region IMessageService implementation

        /// <summary>
        /// The fullest overload: the checkbox appears only when isCheckboxVisible is true, and its
        /// state comes back through isCheckboxUnchecked; checkboxHeader and checkboxMessage stay
        /// null unless given.
        /// </summary>
        public bool? Show(Window owner, string title, string headerText, string message, MessageBoxImage msgBoxImg, MessageBoxButton msgBoxButton, bool isCheckboxVisible, out bool isCheckboxUnchecked, bool topMost = false, string checkboxHeader = null, string checkboxMessage = null)
        {
            return CustomMessageBoxWindow.Show(title, headerText, message, msgBoxImg, msgBoxButton, isCheckboxVisible, out isCheckboxUnchecked, topMost, checkboxHeader, checkboxMessage, owner);
        }

        public bool? Show(Window owner, string title, string headerText, string message, MessageBoxImage msgBoxImg, bool topMost = false)
        {
            return CustomMessageBoxWindow.Show(title, headerText, message, msgBoxImg, topMost, owner);
        }

        public bool? Show(Window owner, string title, string headerText, string message, MessageBoxImage msgBoxImg, MessageBoxButton msgButton, bool topMost = false)
        {
            return CustomMessageBoxWindow.Show(title, headerText, message, msgBoxImg, msgButton, topMost, owner);
        }

        /// <summary>
        /// The icon is fixed to Information, the buttons to OK and topMost to false, so caption,
        /// instruction and details map straight onto title, header text and message.
        /// </summary>
        public bool? Show(Window owner, string caption, string instruction, string details)
        {
            return CustomMessageBoxWindow.Show(caption, instruction, details, MessageBoxImage.Information, MessageBoxButton.OK, false, owner);
        }

        #endregion
    }
}
