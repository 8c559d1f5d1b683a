using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Interfaces;
using OptionConstants = Obsalin.NETClient.Common.Helpers.Constants.Constants;

namespace Obsalin.NETClient.Options.ViewModels
{
    /// <summary>
    /// Base of the view models of the options. A derived view model reads its option(s) in
    /// <see cref="LoadValueCore"/>, writes them in <see cref="SaveValueCore"/>, deletes them (so that the value
    /// of the higher level applies) in <see cref="DeleteValueCore"/> and tells in <see cref="SearchTextCore"/>
    /// whether its option matches a search text. It calls <see cref="NotifyValueChanged"/> when the user changes a value.
    /// </summary>
    public abstract class OptionViewModel : IOptionViewModel
    {
        #region Fields

        private string _groupTitle;
        private bool _isChanged;
        private string _optionSourceText;
        private bool _isDeletable;
        private bool? _isUserAGroup;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler ValueChanged;

        #endregion

        #region Properties

        public IBusinessLayer BusinessLayer { get; private set; }

        public int UserId { get; private set; }

        public bool IsInitialized { get; private set; }

        public bool IsDisposed { get; private set; }

        public string GroupTitle
        {
            get { return _groupTitle; }
            protected set
            {
                if (_groupTitle != value)
                {
                    _groupTitle = value;
                    OnPropertyChanged("GroupTitle");
                }
            }
        }

        public bool IsChanged
        {
            get { return _isChanged; }
            private set
            {
                if (_isChanged != value)
                {
                    _isChanged = value;
                    OnPropertyChanged("IsChanged");
                }
            }
        }

        public string OptionSourceText
        {
            get { return _optionSourceText; }
            private set
            {
                if (_optionSourceText != value)
                {
                    _optionSourceText = value;
                    OnPropertyChanged("OptionSourceText");
                }
            }
        }

        public bool IsDeletable
        {
            get { return _isDeletable; }
            private set
            {
                if (_isDeletable != value)
                {
                    _isDeletable = value;
                    OnPropertyChanged("IsDeletable");
                }
            }
        }

        /// <summary>
        /// Gets whether the option can only be edited by the logged in user for himself.
        /// </summary>
        public virtual bool OnlyEditableForCurrentUser
        {
            get { return false; }
        }

        #endregion

        #region Methods

        #region Public

        public void Initialize(IBusinessLayer businessLayer, int userId)
        {
            if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));

            BusinessLayer = businessLayer;
            UserId = userId;
            _isUserAGroup = null;
            InitializeCore();
            IsInitialized = true;
        }

        /// <summary>
        /// Loads the value(s) of the option for <see cref="UserId"/>.
        /// </summary>
        public virtual void LoadFrom(IBasicOptionsValueProvider provider)
        {
            if (provider == null) throw new ArgumentNullException(nameof(provider));

            SetSourceInfo(LoadValueCore(provider, UserId));
            IsChanged = false;
        }

        public void Save(IOptionsValueProvider provider)
        {
            if (provider == null) throw new ArgumentNullException(nameof(provider));

            SaveValueCore(provider);
            IsChanged = false;
        }

        public void Delete(IOptionValuesDataBase dataBase)
        {
            if (dataBase == null) throw new ArgumentNullException(nameof(dataBase));

            DeleteValueCore(dataBase);
            IsChanged = false;
        }

        /// <summary>
        /// Tells whether the option matches the text; every option matches an empty text.
        /// </summary>
        public bool SearchText(IOptionsMetaDataBase dataBase, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return true;
            try
            {
                return SearchTextCore(dataBase, text.Trim());
            }
            catch (Exception ex)
            {
                this.LogError($"Searching the text {text} in option view model {GetType().Name} failed.", ex);
                return false;
            }
        }

        /// <summary>
        /// Gets whether the options are edited for a group (an option group or the global values) rather than a user.
        /// </summary>
        public bool IsUserAGroup()
        {
            if (_isUserAGroup == null)
            {
                if (UserId == OptionConstants.USER_ID_GLOBAL_OPTION_VALUES)
                {
                    _isUserAGroup = true;
                }
                else
                {
                    var user = BusinessLayer?.DataBase?.IXConnection?.Ix.checkoutUsers(new[] { UserId.ToString() }, null, LockC.NO).FirstOrDefault();
                    _isUserAGroup = user != null && user.IsGroup();
                }
            }
            return _isUserAGroup.Value;
        }

        public abstract IEnumerable<OptionValuePair> GetCurrentValues();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected

        protected abstract void InitializeCore();

        protected abstract ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId);

        protected abstract void SaveValueCore(IOptionsValueProvider provider);

        protected abstract void DeleteValueCore(IOptionValuesDataBase dataBase);

        protected abstract bool SearchTextCore(IOptionsMetaDataBase dataBase, string text);

        /// <summary>
        /// Keeps where a loaded value comes from, for the option source shown beside the option.
        /// </summary>
        protected void SetSourceInfo(ExtendedOptionValue value)
        {
            OptionSourceText = value?.SourceTableName;
            IsDeletable = value != null && value.SourceUserOptGroupId == UserId;
        }

        /// <summary>
        /// Called by the derived view models when the user has changed a value.
        /// </summary>
        protected void NotifyValueChanged()
        {
            IsChanged = true;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void Dispose(bool isDisposing)
        {
            IsDisposed = true;
        }

        #endregion

        #endregion
    }
}
