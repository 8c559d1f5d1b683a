/*
 * Keeps one view model for each archive view in the ArchiveViews option, plus the one selected for
 * the tree. Views are rebuilt from the option at construction, on ChangeView, and whenever the
 * OptionValueChanged event reports that option. Each rebuild creates new view model instances. The
 * selection is carried over by matching the old selection's ArchiveView against the new ones with
 * Matches. With a null business layer, null options services, or uninitialized options, Views
 * stays empty and SelectedView stays null.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveViews
{
    /// <summary>
    /// Holds the archive views of the user (option "ArchiveViews") and the one the archive tree shows.
    /// </summary>
    public class ArchiveTreeMultiViewModel : INotifyPropertyChanged
    {
        private ArchiveViewViewModel _selectedView;

        public ArchiveTreeMultiViewModel(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
            Views = new ObservableCollection<ArchiveViewViewModel>();
            // Loads before subscribing, so a change event can only reload a collection that
            // already exists.
            LoadViews();

            if (businessLayer != null && businessLayer.OptionsServices != null)
            {
                businessLayer.OptionsServices.OptionValueChanged += OptionsServices_OptionValueChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IBusinessLayer BusinessLayer { get; private set; }

        public ObservableCollection<ArchiveViewViewModel> Views { get; private set; }

        /// <summary>
        /// The view shown in the archive tree.
        /// </summary>
        public ArchiveViewViewModel SelectedView
        {
            get { return _selectedView; }
            set
            {
                if (_selectedView != value)
                {
                    _selectedView = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedView)));
                }
            }
        }

        /// <summary>
        /// Reloads the views from the option and shows the given one.
        /// </summary>
        public void ChangeView(ArchiveView view)
        {
            LoadViews();
            // LoadViews has already set a selection; the ?? keeps that one when no reloaded view
            // matches the requested view.
            SelectedView = Views.FirstOrDefault(v => v.Matches(view)) ?? SelectedView;
        }

        private void OptionsServices_OptionValueChanged(object sender, OptionEventArgs e)
        {
            // Changes to any other option are ignored, so Views is rebuilt only when the
            // ArchiveViews list itself changes.
            if (e != null && e.Option != null && e.Option.OBSALINOption == ObsalinOptions.ArchiveViews)
            {
                DispatcherHelper.CheckInvokeOnUI(LoadViews);
            }
        }

        private void LoadViews()
        {
            // Taken before Clear because the old instance is not in the rebuilt collection; only
            // its View can be matched against the new ones.
            ArchiveViewViewModel previous = SelectedView;
            Views.Clear();

            // The option value is read only once the options services report IsInitialized; before
            // that the list is treated as empty.
            var views = BusinessLayer?.OptionsServices?.IsInitialized == true ? BusinessLayer.OptionsServices.OptionValue?.ArchiveViews : null;
            if (views != null)
            {
                foreach (ArchiveView view in views)
                {
                    Views.Add(new ArchiveViewViewModel(view));
                }
            }

            // If the previous view matches the third reloaded view, that new instance is selected;
            // with no previous view or no match, the first view is selected; with no views, null
            // is selected.
            SelectedView = previous == null ? Views.FirstOrDefault() : Views.FirstOrDefault(v => v.Matches(previous.View)) ?? Views.FirstOrDefault();
        }
    }
}
