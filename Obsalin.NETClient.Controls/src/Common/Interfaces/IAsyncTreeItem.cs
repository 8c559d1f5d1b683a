/*
 * Declares a tree item that loads its children asynchronously and reports through a flag whether
 * it should load them.
 */
using System.Threading;
using System.Threading.Tasks;
using Obsalin.NETClient.Common.Annotations;

namespace Obsalin.NETClient.Controls.Common.Interfaces
{
    public interface IAsyncTreeItem
    {
        bool ShouldLoadChildren { get; }

        /// <summary>
        /// Marked NotNull, so callers can await the result directly. The token defaults to
        /// CancellationToken.None, which is never cancelled.
        /// </summary>
        [NotNull]
        Task LoadChildrenAsync(CancellationToken token = default(CancellationToken));
    }
}
