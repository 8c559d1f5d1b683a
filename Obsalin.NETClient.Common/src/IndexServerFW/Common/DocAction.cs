/*
 * Separates editing only the index data from editing the document itself, with Unknown for
 * neither.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Common;

public enum DocAction
{
    EditOnlyIndexData = 0,
    EditDocument = 1,
    Unknown = 2
}
