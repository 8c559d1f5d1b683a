/*
 * Empty internal class in the session namespace, with no members.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Session
{
    internal class NamespaceDoc
    {
    }
}
