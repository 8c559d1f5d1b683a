using System;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Services.HelpServices.VisualElementsContextHelpProvider
{
  /// <summary>
  /// Base of the providers that register visual elements of one UI framework for context sensitive help.
  /// </summary>
  public abstract class VisualElementContextHelpProvider : IDisposable
  {
    public bool IsDisposed { get; protected set; }

    /// <summary>
    /// Tells whether the provider can register elements of the given type for context help.
    /// </summary>
    public abstract bool CanShowContextHelpFor(Type typeOfVisual);

    public abstract void RegisterContextHelpFor(object visual, string topicId = null, ShowContextHelpOnAction showContextHelpOnActions = ShowContextHelpOnAction.ShowContextHelpCommandExecution | ShowContextHelpOnAction.F1);

    public abstract void UnregisterContextHelpFor(object visual);

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected abstract void Dispose(bool isDisposing);
  }
}
