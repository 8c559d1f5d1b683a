/*
 * Kinds of stored document content: versions, attachments, signatures and previews.
 */
namespace Obsalin.NETClient.Common.IndexServerFW.Content;

public enum FWDocVersionType
{
    TYPE_VERSION = 0,
    TYPE_ATTACHMENT = 1,
    TYPE_SIGNATURE = 2,
    TYPE_PREVIEW = 3
}
