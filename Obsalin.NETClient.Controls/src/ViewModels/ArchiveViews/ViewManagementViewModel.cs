/*
 * Edits a working list of archive views, copied from the ArchiveViews option in the constructor.
 * Create and rename ask for a name through ViewManagementWindow.AskForViewName and check it with
 * IsNameFree. Rename and delete act only on user-defined views. Nothing reaches the option until
 * SaveChanges replaces its list with the views held here. Unlike the tree view model, the
 * constructor does not check IsInitialized, and a missing option value leaves the list empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.Helpers.Archive;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Windows;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.ViewModels.ArchiveViews
{
    /// <summary>
    /// Edits the archive views of the user (option "ArchiveViews"): create, rename, delete; <see cref="SaveChanges"/> stores them.
    /// </summary>
    public class ViewManagementViewModel : INotifyPropertyChanged
    {
        private ArchiveViewViewModel _selectedView;

        public ViewManagementViewModel(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
            ArchiveViews = new ObservableCollection<ArchiveViewViewModel>();

            var views = businessLayer?.OptionsServices?.OptionValue?.ArchiveViews;
            if (views != null)
            {
                foreach (ArchiveView view in views)
                {
                    // Each view is rebuilt from its Name, RootSordId and IsUserDefined, so renames
                    // made here go to these new objects and not to the option's own views.
                    ArchiveViews.Add(new ArchiveViewViewModel(new ArchiveView(view.IsUserDefined) { Name = view.Name, RootSordId = view.RootSordId }));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IBusinessLayer BusinessLayer { get; private set; }

        public ObservableCollection<ArchiveViewViewModel> ArchiveViews { get; private set; }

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
        /// Lets the user name the new view; returns the view added to <see cref="ArchiveViews"/>, or null if canceled.
        /// </summary>
        public ArchiveView CreateArchiveViewDialog(ArchiveView newView)
        {
            // Passing null as the exception means the new name must differ from every existing
            // name. A null newView throws on newView.Name before the dialog opens.
            string name = ViewManagementWindow.AskForViewName(Messages.NewArchiveView, newView.Name, n => IsNameFree(n, null));
            if (name == null)
            {
                return null;
            }

            // The caller's object itself is named and wrapped, not copied, and then returned.
            newView.Name = name;
            var viewModel = new ArchiveViewViewModel(newView);
            ArchiveViews.Add(viewModel);
            SelectedView = viewModel;
            return newView;
        }

        /// <summary>
        /// Lets the user rename a user defined view.
        /// </summary>
        public void EditArchiveViewDialog(ArchiveViewViewModel view)
        {
            // Views that are not user-defined are skipped silently; no dialog opens.
            if (view == null || !view.IsUserDefined)
            {
                return;
            }

            // The edited view is excluded from the check, so with views "A" and "B", renaming "A"
            // to "A" passes and renaming it to "B" is refused.
            string name = ViewManagementWindow.AskForViewName(Messages.EditArchiveView, view.Name, n => IsNameFree(n, view));
            if (name != null)
            {
                view.Name = name;
            }
        }

        /// <summary>
        /// Removes a user defined view.
        /// </summary>
        public void DeleteArchiveView(ArchiveViewViewModel view)
        {
            if (view != null && view.IsUserDefined)
            {
                ArchiveViews.Remove(view);
                // The selection is cleared only when the removed view was the selected one.
                if (SelectedView == view)
                {
                    SelectedView = null;
                }
            }
        }

        /// <summary>
        /// Stores the views in the option "ArchiveViews".
        /// </summary>
        public void SaveChanges()
        {
            // Without an option value nothing is stored, and the edits remain only in this view
            // model.
            if (BusinessLayer?.OptionsServices?.OptionValue != null)
            {
                // A new list is built, so adding or removing entries here later does not change
                // the stored list; the ArchiveView objects themselves are shared with it.
                BusinessLayer.OptionsServices.OptionValue.ArchiveViews = new List<ArchiveView>(ArchiveViews.Select(v => v.View));
            }
        }

        private bool IsNameFree(string name, ArchiveViewViewModel except)
        {
            // The comparison is case-sensitive and untrimmed, so "Mail" and "mail" can coexist and
            // " A" differs from "A". Empty or whitespace-only names are refused.
            return !string.IsNullOrWhiteSpace(name) && !ArchiveViews.Any(v => v != except && string.Equals(v.Name, name));
        }
    }
}
