namespace Obsalin.NETClient.Common.Native
{
    /// <summary>
    /// The MouseHookEventHandler deleagte
    /// </summary>
    public delegate void MouseHookEventHandler(object sender, MouseHookEventArgs e);
}
