using System.Windows;

namespace Obsalin.NETClient.Common.Interfaces.Common.Services
{
   public interface IMessageService
   {
      /// <summary>
      /// Shows the specified dialog window with an optional checkbox and a dynamic image.
      /// </summary>
      /// <param name="owner">The owner which should be used to determine the starup location. Can be null if the owner should be unset</param>
      /// <param name="title">The title to show in a window header</param>
      /// <param name="headerText">The header text to show in the window header</param>
      /// <param name="message">The message to show in the window body.</param>
      /// <param name="msgBoxImg">The MSG box IMG.</param>
      /// <param name="msgBoxButton">The MSG box button.</param>
      /// <param name="isCheckboxVisible">if set to <c>true</c> [is checkbox visible].</param>
      /// <param name="isCheckboxUnchecked">Out: if the checkbox is unchecked by the user, returns true, otherwise false.</param>
      /// <param name="topMost">Sets the window to topmost.</param>
      /// <param name="checkboxHeader">The header above the checkbox.</param>
      /// <param name="checkboxMessage">The message to show next to the checkbox.</param>
      /// <returns></returns>
      bool? Show(Window owner, string title, string headerText, string message,
         MessageBoxImage msgBoxImg, MessageBoxButton msgBoxButton, bool isCheckboxVisible, out bool isCheckboxUnchecked, bool topMost = false, string checkboxHeader = null, string checkboxMessage = null);


      /// <summary>
      /// Shows the specified dialog window with an OK button and an optional  dynamic image.
      /// </summary>
      /// <param name="owner">The owner which should be used to determine the startup location. Can be null if the owner should be unset.</param>
      /// <param name="title">The title to show in a window header.</param>
      /// <param name="headerText">The header text to show in the window header.</param>
      /// <param name="message">The message to show in the window body.</param>
      /// <param name="msgBoxImg">The MSG box img.</param>
      /// <param name="topMost">Sets the window to topmost.</param>
      /// <returns></returns>
      bool? Show(Window owner, string title, string headerText, string message, MessageBoxImage msgBoxImg,  bool topMost = false);


      /// <summary>
      /// Shows an information with an OK button.
      /// </summary>
      /// <param name="owner">The owner which should be used to determine the startup location. Can be null if the owner should be unset.</param>
      /// <param name="caption">The title to show in a window header.</param>
      /// <param name="instruction">The header text to show in the window header.</param>
      /// <param name="details">The message to show in the window body.</param>
      bool? Show(Window owner, string caption, string instruction, string details);


      /// <summary>
      /// Shows the specified dialog window with an OK button and an optional  dynamic image.
      /// </summary>
      /// <param name="owner">The owner which should be used to determine the startup location. Can be null if the owner should be unset.</param>
      /// <param name="title">The title to show in a window header.</param>
      /// <param name="headerText">The header text to show in the window header.</param>
      /// <param name="message">The message to show in the window body.</param>
      /// <param name="msgBoxImg">The MSG box img.</param>
      /// <param name="topMost">Sets the window to topmost.</param>
      /// <param name="msgButton">Sets the buttons to display</param>
      /// <returns></returns>
      bool? Show(Window owner, string title, string headerText, string message, MessageBoxImage msgBoxImg, MessageBoxButton msgButton, bool topMost= false);
   }
}
