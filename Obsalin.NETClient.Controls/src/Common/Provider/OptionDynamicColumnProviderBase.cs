/*
 * Keeps a list view's dynamic columns in step with an integer option read from the business
 * layer's options service. Initialize binds the provider to one list view, subscribes along the
 * chain of list view, business layer and options service, and watches the list view's business
 * layer property. Whenever the business layer, its options service or the watched option changes,
 * the count is read again and MakeDynamicColumns grows or trims the collection. Subclasses supply
 * each new column through MakeColumn. Loaded and Unloaded add and remove the business layer and
 * service subscriptions, and ColumnsChanged tells listeners that the collection changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using Obsalin.NETClient.Common.Controls;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Controls.CustomListView;
using Obsalin.NETClient.Controls.CustomListView.Interfaces;
using Obsalin.NETClient.Controls.CustomListView.View;

namespace Obsalin.NETClient.Controls.Common.Provider
{
    public abstract class OptionDynamicColumnProviderBase : IDynamicColumnProvider
    {
        /// <summary>
        /// The collection is cleared when the business layer changes; otherwise it is only grown or
        /// trimmed at the end, so existing columns keep their position and identity when the count
        /// changes.
        /// </summary>
        private readonly ObservableCollection<SfgColumn> _columns = new ObservableCollection<SfgColumn>();
        private readonly ObsalinOptions _optionKey;


        protected OptionDynamicColumnProviderBase(ObsalinOptions optionKey)
        {
            _optionKey = optionKey;
        }


        public event EventHandler<System.EventArgs> ColumnsChanged;

        public ICollection<SfgColumn> Columns
        {
            get { return _columns; }
        }

        public bool IsInitialized { get; private set; }
        private PropertyWatcher _businessLayerWatcher;

        /// <summary>
        /// May be called once per provider. If no business layer is set yet, columns are built
        /// later, when the watcher reports one.
        /// </summary>
        public void Initialize([NotNull] SfgListView listView)
        {
            if (IsInitialized)
            {
                throw new InvalidOperationException("This provider has already been initialized");
            }

            if (listView == null) throw new ArgumentNullException("listView");

            ListView = listView;

            IsInitialized = true;
            AddEventHandlers(listView);

            _businessLayerWatcher=new PropertyWatcher(listView,SfgListView.BusinessLayerProperty);
            _businessLayerWatcher.ValueChanged+=ListView_BusinessLayerChanged;

            if (BusinessLayer == null)
            {
                return;
            }

            MakeDynamicColumns(DynamicColumnCount);
        }

        public IBusinessLayer BusinessLayer
        {
            get
            {
                if (ListView == null)
                {
                    return null;
                }

                return ListView.BusinessLayer;
            }
        }

        public BindingBase ForegroundBinding { get; set; }

        public SfgListView ListView { get; private set; }

        protected virtual int DynamicColumnCount
        {
            get
            {
                // Returns -1 while the options service isn't initialized, which MakeDynamicColumns
                // treats as leaving the columns unchanged.
                if (BusinessLayer.OptionsServices.IsInitialized)
                    return (int)BusinessLayer.OptionsServices.OptionValue.GetValue(_optionKey);
                return -1;
            }
        }


        protected virtual void AddEventHandlers(SfgListView listView)
        {
            if (listView != null)
            {
                // Removing each handler before adding it keeps exactly one subscription when this
                // runs again, as it does on every Loaded event.
                listView.Loaded -= ListView_Loaded;
                listView.Loaded += ListView_Loaded;
                listView.Unloaded -= ListView_Unloaded;
                listView.Unloaded += ListView_Unloaded;
                AddEventHandlers(listView.BusinessLayer);
            }
        }

        protected virtual void AddEventHandlers(IBusinessLayer businessLayer)
        {
            if (businessLayer != null)
            {
                businessLayer.ServiceChanged -= BusinessLayer_ServiceChanged;
                businessLayer.ServiceChanged += BusinessLayer_ServiceChanged;
                AddEventHandlers(businessLayer.OptionsServices);
            }
        }

        protected virtual void AddEventHandlers(IOptionsManagementService optionService)
        {
            if (optionService != null)
            {
                optionService.OptionValueChanged -= OptionServices_OptionValueChanged;
                optionService.OptionValueChanged += OptionServices_OptionValueChanged;
                // Remembers the last subscribed service through a weak reference. A later business
                // layer change can then unsubscribe it even if the old layer now exposes another
                // service, and the provider does not keep the service alive.
                _weakRefOptionService = new WeakReference<IOptionsManagementService>(optionService);
            }
        }

        protected void BusinessLayer_ServiceChanged(object sender, ServiceChangedEventArgs e)
        {
            // Only a swap of the options service matters here. The option handler moves from the
            // old service to the new one, and the count is then read from the new service.
            if (e.ServiceName == "OptionsServices")
            {
                var oldOptionService = e.OldService as IOptionsManagementService;
                if (oldOptionService != null)
                {
                    RemoveEventHandlers(oldOptionService);
                }
                var newOptionService = e.NewService as IOptionsManagementService;
                if (newOptionService != null)
                {
                    AddEventHandlers(newOptionService);
                    MakeDynamicColumns(DynamicColumnCount);
                }
            }
        }

        protected virtual void ListView_BusinessLayerChanged(object sender,
            RoutedPropertyChangedEventArgs<Object> e)
        {
            IBusinessLayer oldBusinessLayer = e?.OldValue as IBusinessLayer;
            IBusinessLayer newBusinessLayer = e?.NewValue as IBusinessLayer;
            if (oldBusinessLayer != null)
            {
                RemoveEventHandlers(oldBusinessLayer);
                IOptionsManagementService optionService;
                // Also unsubscribes the last service this provider subscribed to, when the old
                // layer now exposes a different one.
                if (_weakRefOptionService!=null && _weakRefOptionService.TryGetTarget(out optionService) && optionService!=oldBusinessLayer.OptionsServices)
                {
                    RemoveEventHandlers(optionService);
                }
            }
            // Columns are rebuilt from scratch for the new layer. MakeDynamicColumns raises
            // ColumnsChanged only when it adds or removes columns, so if the old columns were
            // cleared and the new count is 0 or -1, the event is raised here instead; with 3 old
            // columns and a new count of -1, nothing is rebuilt and this method raises one event.
            bool hadColumns = Columns.Count > 0;
            Columns?.Clear();
            if (newBusinessLayer != null)
            {
                AddEventHandlers(newBusinessLayer);
                MakeDynamicColumns(DynamicColumnCount);
            }
            if (hadColumns && Columns.Count == 0)
            {
                OnColumnsChanged();
            }
        }

        protected void MakeDynamicColumns(int count)
        {
            // A negative count means the option can't be read yet, so the current columns are
            // kept.
            if (count < 0)
            {
                return;
            }
            bool raiseChanged = false; ;
            // Growing asks MakeColumn for each missing index in order; with 2 columns and a count
            // of 5, MakeColumn(2), (3) and (4) are appended. Trimming removes columns from the
            // end. Each call raises at most one ColumnsChanged, and none if the count already
            // matches.
            if (count > Columns.Count)
            {
                for (int i = Columns.Count; i < count; i++)
                {
                    var col = MakeColumn(i);
                    Columns.Add(col);
                }
                raiseChanged = true;
            }
            else if (count < Columns.Count)
            {
                while (_columns.Count > count)
                {
                    _columns.RemoveAt(_columns.Count - 1);
                }
                raiseChanged = true;
            }
            if (raiseChanged)
            {
                OnColumnsChanged();
            }
        }

        /// <summary>
        /// Builds the column for zero-based position i; it is called only for positions at or
        /// beyond the current count.
        /// </summary>
        protected abstract SfgColumn MakeColumn(int i);


        protected virtual void OnColumnsChanged()
        {
            ColumnsChanged?.Invoke(this, System.EventArgs.Empty);
        }

        protected void OptionServices_OptionValueChanged(object sender, OptionEventArgs e)
        {
            // Other options are ignored; only the option key given to the constructor triggers a
            // rebuild.
            if (e.Option.OBSALINOption == _optionKey)
            {
                MakeDynamicColumns(DynamicColumnCount);
            }
        }

        protected virtual void RemoveEventHandlers(SfgListView listView)
        {
            if (listView != null)
            {
                listView.Loaded -= ListView_Loaded;
                listView.Unloaded -= ListView_Unloaded;
                RemoveEventHandlers(listView.BusinessLayer);
            }
        }

        protected virtual void RemoveEventHandlers(IBusinessLayer businessLayer)
        {
            if (businessLayer != null)
            {
                businessLayer.ServiceChanged -= BusinessLayer_ServiceChanged;
                RemoveEventHandlers(businessLayer.OptionsServices);
            }
        }

        protected virtual void RemoveEventHandlers(IOptionsManagementService optionService)
        {
            if (optionService != null)
            {
                optionService.OptionValueChanged -= OptionServices_OptionValueChanged;
            }
        }
        private WeakReference<IOptionsManagementService> _weakRefOptionService = null;
        private void ListView_Loaded(object sender, RoutedEventArgs routedEventArgs)
        {
            AddEventHandlers(ListView?.BusinessLayer);
        }

        /// <summary>
        /// Unloaded drops the business layer and service subscriptions, and Loaded adds them again;
        /// the business layer watcher stays attached throughout.
        /// </summary>
        private void ListView_Unloaded(object sender, RoutedEventArgs e)
        {
            RemoveEventHandlers(ListView?.BusinessLayer);
        }
    }
}
