/*
 * Declares a recursive container whose controls list nested containers of the same interface and
 * their own providers, both as mutable List instances.
 */
using System.Collections.Generic;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    public interface IArchiveEntriesProviderContainerControl
    {
        List<IArchiveEntriesProviderContainerControl> ArchiveEntriesProviderContainer { get; }
        List<IArchiveEntriesProvider> ArchiveEntriesProvider { get; }

        /// <summary>
        /// Takes no arguments and returns void.
        /// </summary>
        void UpdateSelectedArchiveEntriesProviderAsSelected();
    }
}
