/*
 * Declares an empty class with no members in this namespace.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Utils
{
    class NamespaceDoc
    {
    }
}
