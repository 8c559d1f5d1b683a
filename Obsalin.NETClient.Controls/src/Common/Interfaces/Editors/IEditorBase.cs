/*
 * Declares one event that passes WPF KeyEventArgs to subscribers.
 */
using System.Windows.Input;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Editors
{
    public interface IEditorBase
    {
        event System.EventHandler<KeyEventArgs> EditorKeyPressed;
    }
}
