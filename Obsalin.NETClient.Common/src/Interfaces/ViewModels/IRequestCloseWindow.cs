using System;

namespace Obsalin.NETClient.Common.Interfaces.ViewModels
{
    /// <summary>
    /// Interface IRequestCloseWindow
    /// </summary>
    public interface IRequestCloseWindow
    {
        /// <summary>
        ///     Is fired if window should be colse
        /// </summary>
        event EventHandler RequestClose;
    }
}
