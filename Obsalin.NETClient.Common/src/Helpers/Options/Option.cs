/*
 * Represents one setting: fixed descriptive fields and a storage destination, plus a Value that
 * callers can change. The constructor assigns every field through its property setter. Each setter
 * compares the new value with the stored one and raises PropertyChanged only when it differs.
 * CreateItemFromTemplate builds an independent copy of any IOption. SyncRoot supplies a lock
 * object that is created lazily.
 */
using Obsalin.NETClient.Common.Interfaces.Options;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;

namespace Obsalin.NETClient.Common.Helpers.Options
{
    public class Option : DependencyObject, IOption, INotifyPropertyChanged

    {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Always false because the class takes no locks itself; callers needing exclusive access
        /// should lock on SyncRoot.
        /// </summary>
        public bool IsSynchronized => false;

        public object SyncRoot
        {
            get
            {
                if (this._syncRoot == null)
                {
                    // CompareExchange stores the new object only if the field is still null, so
                    // threads racing on first access all return the same instance; a losing
                    // thread's object is discarded.
                    Interlocked.CompareExchange(ref this._syncRoot, new object(), null);
                }
                return this._syncRoot;
            }
        }

        public string Name
        {
            get { return _name; }
            protected set
            {
                // String inequality compares text, so assigning an equal string raises no event.
                if (this._name != value)
                {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        public string Label
        {
            get { return _label; }
            protected set
            {
                if (this._label != value)
                {
                    this._label = value;
                    this.OnPropertyChanged("Label");
                }
            }
        }

        public string Title
        {
            get { return _title; }
            protected set
            {
                if (this._title != value)
                {
                    this._title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        public string Key
        {
            get { return _key; }
            protected set
            {
                if (this._key != value)
                {
                    this._key = value;
                    this.OnPropertyChanged("Key");
                }
            }
        }

        public string Value
        {
            get { return _value; }
            // Value is the only property with a public setter; the others change after
            // construction only through derived classes.
            set
            {
                // Setting Value from "10" to "10" is silent; "10" to "20" raises PropertyChanged
                // with "Value".
                if (this._value != value)
                {
                    this._value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }

        public string Description
        {
            get { return _description; }
            protected set
            {
                if (this._description != value)
                {
                    this._description = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }

        public ObsalinOptions OBSALINOption
        {
            get { return _obsalinOption; }
            protected set
            {
                if (this._obsalinOption != value)
                {
                    this._obsalinOption = value;
                    this.OnPropertyChanged("OBSALINOption");
                }
            }
        }

        public OptionValueStorageDestination StorageDestination
        {
            get { return _storageDestination; }
            protected set
            {
                if (this._storageDestination != value)
                {
                    this._storageDestination = value;
                    this.OnPropertyChanged("StorageDestination");
                }
            }
        }

        private string _key;
        private string _name;
        private string _value;
        private string _label;
        private string _title;
        private ObsalinOptions _obsalinOption;
        private string _description;
        private object _syncRoot;
        private OptionValueStorageDestination _storageDestination;

        /// <summary>
        /// Values are assigned through the setters, so OnPropertyChanged runs for each non-null
        /// value; a derived override therefore executes before the derived constructor's body.
        /// </summary>
        public Option(ObsalinOptions obsalinOption, string key, string title, string label, string name, string description, OptionValueStorageDestination storageDestination,string defaultValue)
        {
            OBSALINOption = obsalinOption;
            Title = title;
            Label = label;
            Name = name;
            Key = key;
            Description = description;
            StorageDestination = storageDestination;
            // A null default leaves Value null and raises nothing, since null equals the unset
            // field.
            Value = defaultValue;
        }

        /// <summary>
        /// The template's current Value, not an original default, becomes the copy's Value; the new
        /// instance starts with no PropertyChanged subscribers.
        /// </summary>
        public static Option CreateItemFromTemplate(IOption optionTemplate)
        {
            if (optionTemplate == null)
            {
                throw new ArgumentNullException("optionTemplate");
            }
            return new Option(optionTemplate.OBSALINOption,optionTemplate.Key, optionTemplate.Title,optionTemplate.Label,optionTemplate.Name,optionTemplate.Description,optionTemplate.StorageDestination, optionTemplate.Value);
        }

        /// <summary>
        /// Setters pass the property name explicitly; CallerMemberName fills it in only when a
        /// caller omits the argument. With no subscribers the method does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
