namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
    /// <summary>
    /// <para>
    ///   The <see cref="P:Obsalin.NETClient.Common.IndexServerFW.Workflow" /> namespace provides classes with workflow function from
    ///   Archive Server.
    /// </para>
    /// <para>
    ///   If there are namespaces missing in this document you haven't purchased all modules which are required for this
    ///   documentation.
    /// </para>
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
