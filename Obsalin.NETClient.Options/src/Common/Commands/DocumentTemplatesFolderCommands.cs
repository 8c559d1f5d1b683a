using System.Windows.Input;

namespace Obsalin.NETClient.Options.Common.Commands
{
    /// <summary>
    /// Commands of the option of the archive folder holding the document templates.
    /// </summary>
    public static class DocumentTemplatesFolderCommands
    {
        public static readonly RoutedUICommand ChooseFolder = new RoutedUICommand("Choose folder", "ChooseFolder", typeof(DocumentTemplatesFolderCommands));
    }
}
