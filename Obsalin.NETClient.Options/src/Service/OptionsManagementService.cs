/*
 * Builds and owns the option metadata database, the option values database and the value provider
 * for the current business layer. All three are rebuilt whenever the business layer or its index
 * server connection changes. Until a build succeeds, and after disposal, the public accessors
 * return null. Value change events of the values database are forwarded as OptionValueChanged,
 * with the service as sender.
 */
using System;
using Obsalin.NETClient.Common.Helpers.EventArgs;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Services;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Provider;

namespace Obsalin.NETClient.Options.Service
{
    /// <summary>
    /// Gives the options of the application: their descriptors, their values per level and typed access to them.
    /// It initializes itself once the business layer it is given holds an index server connection,
    /// and again when that connection changes (another login).
    /// </summary>
    public class OptionsManagementService : IOptionsManagementService, IDisposable
    {
        #region Fields

        private IBusinessLayer _businessLayer;
        private FWConnection _connection;
        private OptionsMetaDataBase _optionsMetaDataBase;
        private OptionsValuesDataBase _optionValuesDataBase;
        private OptionsValueProvider _optionsValueProvider;

        #endregion

        #region Events

        public event EventHandler<OptionEventArgs> OptionValueChanged;

        #endregion

        #region Properties

        public bool IsDisposed { get; private set; }

        public bool IsInitialized { get; private set; }

        public IBusinessLayer BusinessLayer
        {
            get { return _businessLayer; }
            set
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(nameof(OptionsManagementService));
                }
                // After a new login, the same business layer holds a new connection, so the early
                // return is skipped and everything is rebuilt; setting the same layer and
                // connection again does nothing.
                var connection = value?.DataBase?.IXConnection;
                if (_businessLayer == value && _connection == connection && IsInitialized)
                {
                    return;
                }
                _businessLayer = value;
                Initialize(connection);
            }
        }

        public IOptionsValueProvider OptionValue => IsInitialized ? _optionsValueProvider : null;

        public IOptionValuesDataBase OptionValuesDataBase => IsInitialized ? _optionValuesDataBase : null;

        public IOptionsMetaDataBase OptionsMetaDataBase => IsInitialized ? _optionsMetaDataBase : null;

        #endregion

        #region Methods

        private void Initialize(FWConnection connection)
        {
            // IsInitialized is cleared first so the accessors return null while rebuilding or when
            // there is no connection.
            IsInitialized = false;
            _connection = connection;
            if (_optionValuesDataBase != null)
            {
                // The old values database is unhooked so its changes are no longer forwarded after
                // a rebuild or a null business layer.
                _optionValuesDataBase.OptionValueChanged -= OptionValuesDataBase_OptionValueChanged;
            }
            if (_businessLayer == null || connection == null)
            {
                return;
            }

            // The order matters because the values database is initialized with the metadata
            // database, and the provider with the values database.
            _optionsMetaDataBase = new OptionsMetaDataBase();
            _optionsMetaDataBase.Initialize(_businessLayer);
            _optionValuesDataBase = new OptionsValuesDataBase();
            _optionValuesDataBase.Initialize(_businessLayer, _optionsMetaDataBase);
            _optionValuesDataBase.OptionValueChanged += OptionValuesDataBase_OptionValueChanged;
            _optionsValueProvider = new OptionsValueProvider();
            _optionsValueProvider.Initialize(_optionValuesDataBase);
            IsInitialized = true;
        }

        private void OptionValuesDataBase_OptionValueChanged(object sender, OptionEventArgs e)
        {
            // The event is re-raised with this service as sender, so listeners need not know the
            // values database.
            OptionValueChanged?.Invoke(this, e);
        }

        public void Dispose()
        {
            // A second Dispose returns at once, and after disposal, setting BusinessLayer throws
            // ObjectDisposedException.
            if (IsDisposed)
            {
                return;
            }
            if (_optionValuesDataBase != null)
            {
                _optionValuesDataBase.OptionValueChanged -= OptionValuesDataBase_OptionValueChanged;
                _optionValuesDataBase.Dispose();
            }
            _optionsMetaDataBase?.Dispose();
            IsInitialized = false;
            IsDisposed = true;
        }

        #endregion
    }
}
