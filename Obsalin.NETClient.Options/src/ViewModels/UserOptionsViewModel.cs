using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Interfaces;

namespace Obsalin.NETClient.Options.ViewModels
{
    /// <summary>
    /// The options of one user, option group or of the global values: the pages of the options window
    /// with the view models of their options.
    /// </summary>
    public class UserOptionsViewModel : INotifyPropertyChanged, IDisposable
    {
        #region Constructors

        public UserOptionsViewModel(UserInfo user)
        {
            if (user == null) throw new ArgumentNullException(nameof(user));
            User = user;
            Pages = new ObservableCollection<OptionPage>();
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public UserInfo User { get; private set; }

        public ObservableCollection<OptionPage> Pages { get; private set; }

        public IEnumerable<IOptionViewModel> Options
        {
            get { return Pages.SelectMany(p => p.Options).Distinct(); }
        }

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Gets whether imported values were loaded that are not saved yet.
        /// </summary>
        public bool IsImported { get; private set; }

        public bool IsChanged
        {
            get { return IsImported || Options.Any(o => o.IsChanged); }
        }

        public bool IsDisposed { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the pages of the layout for the user and loads the values of their options.
        /// </summary>
        public void Load(IBusinessLayer businessLayer, IOptionLayout layout, IOptionViewModelFactory factory, IBasicOptionsValueProvider provider)
        {
            DisposeOptions();
            Pages.Clear();
            foreach (var page in layout.CreatePages(factory, User.id))
            {
                foreach (var option in page.Options.Where(o => o != null).ToList())
                {
                    try
                    {
                        option.Initialize(businessLayer, User.id);
                        option.LoadFrom(provider);
                    }
                    catch (Exception ex)
                    {
                        this.LogError($"Loading the option view model {option.GetType().Name} of user {User.id} failed.", ex);
                        page.Options.Remove(option);
                        option.Dispose();
                    }
                }
                while (page.Options.Remove(null)) { }
                Pages.Add(page);
            }
            IsLoaded = true;
            IsImported = false;
            OnPropertyChanged("Pages");
        }

        /// <summary>
        /// Loads the values again, e.g. those of an import (which are then kept as changes).
        /// </summary>
        public void LoadValues(IBasicOptionsValueProvider provider, bool isImport = false)
        {
            foreach (var option in Options)
            {
                try
                {
                    option.LoadFrom(provider);
                }
                catch (Exception ex)
                {
                    this.LogError($"Loading the value of option view model {option.GetType().Name} of user {User.id} failed.", ex);
                }
            }
            IsImported = isImport;
            OnPropertyChanged("IsChanged");
        }

        /// <summary>
        /// Saves the changed values (all values after an import).
        /// </summary>
        public void Save(IOptionsValueProvider provider, IOptionValuesDataBase dataBase)
        {
            foreach (var option in Options.Where(o => IsImported || o.IsChanged).ToList())
            {
                option.Save(provider);
            }
            dataBase.SaveOptionValuesOf(User.id);
            IsImported = false;
            OnPropertyChanged("IsChanged");
        }

        /// <summary>
        /// Deletes the values of the user, so that those of the higher levels apply.
        /// </summary>
        public void Delete(IOptionValuesDataBase dataBase)
        {
            foreach (var option in Options)
            {
                option.Delete(dataBase);
            }
            IsImported = false;
        }

        public void Dispose()
        {
            DisposeOptions();
            IsDisposed = true;
        }

        private void DisposeOptions()
        {
            foreach (var option in Options.ToList())
            {
                option.Dispose();
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
