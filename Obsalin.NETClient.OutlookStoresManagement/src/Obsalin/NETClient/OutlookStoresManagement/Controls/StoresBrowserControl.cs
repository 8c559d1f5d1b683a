/*
 * Shows a set of Store objects as a folder tree by exposing their root folders and copying the
 * tree view's selection into a dependency property. Assigning Stores rebuilds StoresRootFolders
 * and raises change notifications for both. When the template is applied, Initialize unhooks the
 * handler from any earlier tree view, finds the template's tree view, and hooks its
 * SelectedItemChanged so that each selection change updates SelectedMAPIFolder. Setup errors are
 * logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.OutlookStoresManagement.Controls
{
    /// <summary>
    /// The part is optional: if it is missing, the control still renders, but SelectedMAPIFolder is
    /// never updated.
    /// </summary>
    [TemplatePart(Name = "PART_StoreContentTreeView", Type = typeof(TreeView))]
    public class StoresBrowserControl : Control, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        
        /// <summary>
        /// WPF then looks up the default theme style keyed on this exact type instead of the base
        /// Control style.
        /// </summary>
        static StoresBrowserControl()
        {
            // Override the DefaultStyleKeyProperty
            DefaultStyleKeyProperty.OverrideMetadata(typeof(StoresBrowserControl),
                                                    new FrameworkPropertyMetadata(typeof(StoresBrowserControl)));
        }

        #region Public Properties

        /// <summary>
        /// The default is null, and the selection handler writes it through the private setter.
        /// </summary>
        public static readonly DependencyProperty SelectedMAPIFolderProperty =
                            DependencyProperty.Register("SelectedMAPIFolder"
                                                        , typeof(MAPIFolder)
                                                        , typeof(StoresBrowserControl)
                                                        , new FrameworkPropertyMetadata(null));

        private ObservableCollection<Store> _stores;
        public ObservableCollection<Store> Stores
        {
            get
            {
                return _stores;
            }
            set
            {
                // Because only reference equality is checked, assigning the same instance again
                // does nothing, and items added to the collection later never reach
                // StoresRootFolders.
                if (object.ReferenceEquals(_stores, value) == false)
                {
                    _stores = value;

                    // Null stores and stores without a root folder are skipped. Three stores, one
                    // with a null RootFolder, give two root folders, and a null Stores gives an
                    // empty list.
                    List<MAPIFolder> storesRootFolders = new List<MAPIFolder>();
                    if (_stores != null)
                    {
                        foreach (Store store in _stores)
                        {
                            if (store != null && store.RootFolder != null)
                            {
                                storesRootFolders.Add(store.RootFolder);
                            }
                        }
                    }
                    StoresRootFolders = new ReadOnlyCollection<MAPIFolder>(storesRootFolders);
                    OnPropertyChanged(nameof(Stores));
                    OnPropertyChanged(nameof(StoresRootFolders));
                }
            }
        }

        /// <summary>
        /// This stays null until Stores is first assigned a non-null collection, because assigning
        /// null over the initial null is ignored.
        /// </summary>
        public ReadOnlyCollection<MAPIFolder> StoresRootFolders { get; private set; }

        public MAPIFolder SelectedMAPIFolder
        {
            get
            {
                return (MAPIFolder)GetValue(SelectedMAPIFolderProperty);
            }
            private set
            {
                SetValue(SelectedMAPIFolderProperty, value);
            }
        }
        #endregion

        #region Public Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Initialize();
        }

        #endregion

        #region Protected Methods

        protected virtual void Initialize()
        {
            try
            {
                // At this point the field still holds the tree view from any previous template, so
                // unhooking it first stops that old tree view from driving the selection.
                RemoveEventHandlers();
                GetInnerElementReferences();
                SetEventHandlers();
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so template application goes on, and the field may
                // be left as it was when the failure happened.
                this.LogError("While initialization of outlook stores browser control an error has occured.", ex);
            }
        }

        protected virtual void GetInnerElementReferences()
        {
            if (this.Template != null)
            {
                // FindName gives null if the part is absent, and the as cast gives null if the
                // part is not a TreeView. Either way, hooking is skipped.
                storeContentTreeView = this.Template.FindName("PART_StoreContentTreeView", this) as TreeView;
            }
        }

        protected virtual void SetEventHandlers()
        {
            if (storeContentTreeView != null)
            {
                // Detach then attach to be sure it's attached only once
                storeContentTreeView.SelectedItemChanged -= StoreContentTreeView_SelectedItemChanged;
                storeContentTreeView.SelectedItemChanged += StoreContentTreeView_SelectedItemChanged;
            }
        }

        protected virtual void RemoveEventHandlers()
        {
            if (storeContentTreeView != null)
            {
                storeContentTreeView.SelectedItemChanged -= StoreContentTreeView_SelectedItemChanged;
            }
        }

        protected void StoreContentTreeView_SelectedItemChanged(object source, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView treeView = source as TreeView;
            if (treeView != null)
            {
                // If the selected item is not a MAPIFolder, or the selection is cleared, the
                // property becomes null.
                SelectedMAPIFolder = treeView.SelectedItem as MAPIFolder;
            }
        }

        /// <summary>
        /// When no name is passed, CallerMemberName supplies the calling member's name. The Stores
        /// setter passes both names explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Protected Members
        protected TreeView storeContentTreeView;
        #endregion
    }
}
