namespace Obsalin.NETClient.Common.Controls.MetaData
{
    /// <summary>
    /// Default meta data of a control.
    /// </summary>
    public class ControlMetaData
    {
    }
}
