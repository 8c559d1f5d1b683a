/*
 * Holds one page of the options window as a bindable object: a title, an icon, a description and a
 * collection of option view models. Each property raises PropertyChanged when it is replaced with
 * a different value. The constructors chain, so every one of them starts with an empty Options
 * collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Obsalin.NETClient.Options.Interfaces;

namespace Obsalin.NETClient.Options.Common
{
    /// <summary>
    /// A page of the options window: a title, an icon, a description and the view models of its options.
    /// </summary>
    public class OptionPage : INotifyPropertyChanged
    {
        #region Private Attributes

        private string _title;
        private ImageSource _icon;
        private string _description;
        private ObservableCollection<IOptionViewModel> _options;

        #endregion

        #region Constructors

        public OptionPage()
        {
            // Starting with an empty collection lets callers add view models right after
            // construction without a null check.
            _options = new ObservableCollection<IOptionViewModel>();
        }

        public OptionPage(string title) : this()
        {
            _title = title;
        }

        public OptionPage(string title, ImageSource icon, string description) : this(title)
        {
            _icon = icon;
            _description = description;
        }

        /// <summary>
        /// Loads the icon from the URI as a BitmapImage, while a null URI leaves the page without
        /// an icon instead of passing null to the BitmapImage constructor.
        /// </summary>
        public OptionPage(string title, Uri iconUri, string description)
            : this(title, iconUri == null ? null : new BitmapImage(iconUri), description)
        {
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        public string Title
        {
            get { return _title; }
            set
            {
                // An equal value returns early, so bindings are not notified for assignments that
                // change nothing; strings compare by content.
                if (_title == value)
                {
                    return;
                }
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public ImageSource Icon
        {
            get { return _icon; }
            set
            {
                if (Equals(_icon, value))
                {
                    return;
                }
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value)
                {
                    return;
                }
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Replacing the collection raises "Options", whereas adding or removing items inside it is
        /// announced by the ObservableCollection itself, not by this page.
        /// </summary>
        public ObservableCollection<IOptionViewModel> Options
        {
            get { return _options; }
            set
            {
                if (Equals(_options, value))
                {
                    return;
                }
                _options = value;
                OnPropertyChanged("Options");
            }
        }

        #endregion

        #region Protected Methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
