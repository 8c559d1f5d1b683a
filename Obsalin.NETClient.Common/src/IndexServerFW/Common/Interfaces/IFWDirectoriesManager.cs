/*
 * Gives the profile working, checkout and temp directory paths as read-only strings, and
 * Initialize takes the server session options.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Common.Interfaces;

public interface IFWDirectoriesManager
{
    string ProfileWorkingDirectory { get; }

    string CheckoutDir { get; }

    string TempDir { get; }

    void Initialize(IXProperties sessionOptions);
}
