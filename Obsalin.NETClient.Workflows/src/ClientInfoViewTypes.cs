namespace Obsalin.NETClient.Workflows
{
    /// <summary>
    /// ClientInfoViewType
    /// </summary>
    public enum ClientInfoViewType
    {
        /// <summary>
        /// The doc is a region.
        /// </summary>
        Region,

        /// <summary>
        /// The doc is a docView
        /// </summary>
        DocView,
    }

    /// <summary>
    /// ClientInfoViewShow
    /// </summary>
    public enum ClientInfoViewShow
    {
        /// <summary>
        /// Shows the document content.
        /// </summary>
        Content,
        /// <summary>
        /// Shows content and tasks.
        /// </summary>
        ContentFeed,
        /// <summary>
        /// Shows content and form.
        /// </summary>
        ContentForm,
        /// <summary>
        /// Shows content and form and tasks.
        /// </summary>
        ContentFormFeed,
        /// <summary>
        /// Shows the form.
        /// </summary>
        Form,
        /// <summary>
        /// Shows the form and tasks
        /// </summary>
        FormFeed,
    }
}
