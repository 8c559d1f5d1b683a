/*
 * Keeps the list of sections enabled only while the data base has an index server connection, and
 * keeps the list's selection and the data base's selected section the same in both directions.
 * Setting PresentationLayerControlUnit registers the control with the new store and takes the
 * log-in view model and the business layer from that store's presentation layer. Setting
 * BusinessLayer moves the data base subscription to the new data base. A user's choice is written
 * to the data base and raises both section events, while a data base change is posted to the
 * dispatcher and sets the list only when it differs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using Obsalin.NETClient.Controls.Common.Interfaces.View;
using Obsalin.NETClient.Controls.Interfaces;
using Obsalin.NETClient.OfficeClients.PresentationLayer;

namespace Obsalin.NETClient.OfficeClients.UserControls.OBSALINClientForMicrosoftOutlook.ContainerUserControls
{
    /// <summary>
    /// Outlook's navigation section of the client: the log-in, and the sections (archive, edited documents, search)
    /// that the OBSALIN folder's view shows; the section chosen is the data base's selected navigation bar section.
    /// </summary>
    public partial class NavigationBarContainerUserControl : IPresentationLayerControl, IOutlookNavigationBar
    {
        /// <summary>
        /// Kept so that Register can unregister the control from this store when a new one is
        /// handed over.
        /// </summary>
        private IPresentationLayerControlUnit _presentationLayerControlUnit;
        private ObsalinClientForMicrosoftOfficePresentationLayer _presentationLayer;
        private IBusinessLayer _businessLayer;

        public NavigationBarContainerUserControl()
        {
            InitializeComponent();
            PART_LogIn_Control.LoggedIn += LogInControl_LoggedIn;
            // No business layer is set yet, so this disables the sections list until a connected
            // one comes.
            UpdateConnectionState();
        }

        public event RoutedEventHandler SelectedSectionChanged;

        public event RoutedEventHandler SectionSelected;

        public IPresentationLayerControlUnit PresentationLayerControlUnit
        {
            set
            {
                // Register runs before the field is overwritten because it needs the old unit. A
                // null value unregisters the control and gives a null presentation layer, which
                // clears the log-in view model and the business layer below.
                _presentationLayer = PresentationLayerControls.Register(this, _presentationLayerControlUnit, value);
                _presentationLayerControlUnit = value;
                PART_LogIn_Control.LogInViewModel = _presentationLayer?.LogInViewModel;
                BusinessLayer = _presentationLayer?.BusinessLayer;
            }
        }

        public IBusinessLayer BusinessLayer
        {
            set
            {
                // The handler comes off the previous data base first, so replacing the business
                // layer leaves no handler behind, and setting the same one twice does not double
                // it.
                if (_businessLayer?.DataBase != null)
                {
                    _businessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
                }

                _businessLayer = value;
                if (_businessLayer?.DataBase != null)
                {
                    _businessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;
                }

                PART_LogIn_Control.BusinessLayer = value;
                UpdateConnectionState();
            }
        }

        public OBSALINOutlookBarSections SelectedSection
        {
            // No selection, or an item without a section tag, reads as None.
            get { return (PART_Sections_ListBox.SelectedItem as ListBoxItem)?.Tag as OBSALINOutlookBarSections? ?? OBSALINOutlookBarSections.None; }
            // Each item's Tag must be an OBSALINOutlookBarSections, since the unboxing cast throws
            // otherwise. A value that matches no item sets the selection to null, which reads back
            // as None.
            set { PART_Sections_ListBox.SelectedItem = PART_Sections_ListBox.Items.Cast<ListBoxItem>().FirstOrDefault(i => (OBSALINOutlookBarSections)i.Tag == value); }
        }

        void IPresentationLayerControl.Focus()
        {
            PART_Sections_ListBox.Focus();
        }

        private void UpdateConnectionState()
        {
            PART_Sections_ListBox.IsEnabled = _businessLayer?.DataBase?.IXConnection != null;
        }

        private void Sections_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataBase = _businessLayer?.DataBase;
            // None, as when the selection is cleared, is not written, so the data base keeps its
            // last section.
            if (dataBase != null && SelectedSection != OBSALINOutlookBarSections.None)
            {
                dataBase.SelectedNavigationBarSection = SelectedSection;
            }

            // Both events are raised on every selection change, including a cleared selection and
            // a change that came from the data base.
            SelectedSectionChanged?.Invoke(this, new RoutedEventArgs());
            SectionSelected?.Invoke(this, new RoutedEventArgs());
        }

        private void DataBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var dataBase = sender as IDataBase;
            if (e.PropertyName == nameof(dataBase.IXConnection))
            {
                // Posted to the control's dispatcher, so the update runs on the control's thread
                // whatever thread raised the event.
                Dispatcher.BeginInvoke(new Action(UpdateConnectionState));
            }
            else if (e.PropertyName == nameof(dataBase.SelectedNavigationBarSection))
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Setting the selection runs Sections_SelectionChanged, which writes the same
                    // section back to the data base. If that raises a new notification, this check
                    // finds them equal and the round trip stops.
                    if (SelectedSection != dataBase.SelectedNavigationBarSection)
                    {
                        SelectedSection = dataBase.SelectedNavigationBarSection;
                    }
                }));
            }
        }

        private void LogInControl_LoggedIn(object sender, EventArgs e)
        {
            // A failing log-in step is logged by PresentationLayerControls and is not thrown into
            // the log-in control.
            PresentationLayerControls.OnLoggedIn(_presentationLayer, this);
        }
    }
}
