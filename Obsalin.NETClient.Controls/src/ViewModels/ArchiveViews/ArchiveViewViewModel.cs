/*
 * Wraps one ArchiveView for binding. Name writes through to it and raises PropertyChanged; the
 * other members only read from it.
 */
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers.Archive;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveViews
{
    /// <summary>
    /// An archive view (a named root folder of the archive tree) as shown in the view management.
    /// </summary>
    public class ArchiveViewViewModel : INotifyPropertyChanged
    {
        public ArchiveViewViewModel(ArchiveView view)
        {
            View = view;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ArchiveView View { get; private set; }

        public string Name
        {
            get { return View.Name; }
            set
            {
                // Notifies only on a real change, so setting the same name raises no event.
                if (View.Name != value)
                {
                    View.Name = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
                }
            }
        }

        public int RootSordId
        {
            get { return View.RootSordId; }
        }

        public bool IsUserDefined
        {
            get { return View.IsUserDefined; }
        }

        /// <summary>
        /// Delegates to ArchiveView.Matches; the tree view model uses it to find a previous
        /// selection among newly built instances.
        /// </summary>
        public bool Matches(ArchiveView view)
        {
            return View.Matches(view);
        }
    }
}
