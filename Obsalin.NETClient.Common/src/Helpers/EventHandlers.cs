/*
 * Delegate signatures for login, link, language and task events; each takes the raising object as
 * source plus its own args type.
 */
using Obsalin.NETClient.Common.Helpers.EventArgs;

namespace Obsalin.NETClient.Common.Helpers
{
    public delegate void LogInEventHandler(object source, LogInEventArgs e);

    /// <summary>
    /// Wird vor allem in ObjectModel.ArchiveEntries genutzt
    /// </summary>
    /// <param name="e"></param>
    public delegate void ECDLinkEventHandler(object source, ECDLinkEventArgs e);

    public delegate void LanguageEventHandler(object source, LanguageEventArgs e);

    /// <summary>
    /// The two task delegates take routed-event args types, unlike the other three.
    /// </summary>
    public delegate void TaskEventHandler(object source, TaskRoutedEventArgs e);

    public delegate void ExecutionTaskManageerEventHandler(object source, ExecutionTaskManagerRoutedEventArgs e);
}
