namespace Obsalin.NETClient.Common.Interfaces.Controls
{
   /// <summary>
   /// Interface ICustomIDWindow
   /// </summary>
   public interface ICustomIdWindow
   {
      /// <summary>
      /// Gets the window id.
      /// </summary>
      /// <value>The window id.</value>
      string WindowId { get; }

   }
}
