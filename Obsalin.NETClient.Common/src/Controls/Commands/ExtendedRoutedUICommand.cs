using System;
using System.Windows.Input;

namespace Obsalin.NETClient.Common.Controls.Commands
{
    /// <summary>
    /// A routed UI command whose text, name, owner and input gestures are given by the command sets (e.g. ArchiveManagementCommands).
    /// </summary>
    public class ExtendedRoutedUICommand : RoutedUICommand
    {
        public ExtendedRoutedUICommand(string text, string name, Type ownerType)
            : base(text, name, ownerType)
        {
        }

        public ExtendedRoutedUICommand(string text, string name, Type ownerType, InputGestureCollection inputGestures)
            : base(text, name, ownerType, inputGestures)
        {
        }
    }
}
