namespace Obsalin.NETClient.Controls {
    /// <summary>
    /// Specifies a collection of <see cref="ImageContainer"/>.
    /// </summary>
    public class ImageCollection : System.Collections.ObjectModel.ObservableCollection<Common.Helpers.ImageContainer> {
    }
}
