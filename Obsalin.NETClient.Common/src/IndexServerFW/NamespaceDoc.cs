namespace Obsalin.NETClient.Common.IndexServerFW
{
  /// <summary>
  /// <para>
  ///   The <see cref="P:Obsalin.NETClient.Common.IndexServerFW" /> namespace provides classes with Archive Server server functions.
  /// </para>
  /// <para>
  ///   If there are namespaces missing in this document you haven't purchased all modules which are required for this documentation.
  /// </para>
  /// </summary>
  internal class NamespaceDoc
  {
  }
}
