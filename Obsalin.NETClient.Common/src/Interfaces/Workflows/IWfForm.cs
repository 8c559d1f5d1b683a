using System;

namespace Obsalin.NETClient.Common.Interfaces.Workflows
{
    /// <summary>
    /// Interface IWfForm
    /// </summary>
    public interface IWfForm
    {
        /// <summary>
        /// Occurs when IsDirty changed.
        /// </summary>
        event EventHandler IsDirtyChanged;
        /// <summary>
        /// Occurs when something changed in the Presenter.
        /// </summary>
        event EventHandler Changed;
        /// <summary>
        /// Gets the name of the viewer.
        /// </summary>
        string BrowserComponentName { get; }
        /// <summary>
        /// Gets the name of the localized viewer.
        /// </summary>
        string LocalizedComponentName { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Resets the is dirty value.
        /// </summary>
        void ResetIsDirty();

    }
}
