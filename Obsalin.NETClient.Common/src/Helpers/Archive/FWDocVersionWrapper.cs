/*
 * Wraps an FWDocVersion so WPF can bind to its work-version flag and its deleted flag as
 * dependency properties. The constructor reads both flags from the wrapped object. After that,
 * each change to IsWorkVersion or Deleted is written back by the static change callbacks, and
 * Refresh pushes both current values again on demand. DocVersion itself is a plain field that
 * raises PropertyChanged when a different object is assigned.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Obsalin.NETClient.Common.IndexServerFW.Content;

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    public class FWDocVersionWrapper : DependencyObject, INotifyPropertyChanged
    {
        public static readonly DependencyProperty IsWorkVersionProperty;
        public static readonly DependencyProperty DeletedProperty;



        private FWDocVersion _wrappedDocVersion;

        static FWDocVersionWrapper()
        {
            // Both properties default to false. WPF calls a change callback only when the
            // effective value actually changes.
            IsWorkVersionProperty = DependencyProperty.Register(nameof(IsWorkVersion), typeof(bool), typeof(FWDocVersionWrapper),
                new FrameworkPropertyMetadata(false, IsWorkVersionPropertyValue_Changed));

            DeletedProperty = DependencyProperty.Register(nameof(Deleted), typeof(bool), typeof(FWDocVersionWrapper),
                new FrameworkPropertyMetadata(false, DeletedPropertyValue_Changed));
        }

        public FWDocVersionWrapper(FWDocVersion docVersion)
        {
            if (docVersion == null)
                throw new ArgumentNullException(nameof(docVersion));

            DocVersion = docVersion;
            // These sets go through the callbacks, which write the same values back into
            // docVersion; a flag that is already false matches the default, so no callback runs
            // for it.
            IsWorkVersion = docVersion.WorkVersion;
            Deleted = docVersion.Core.deleted;
        }

        public bool IsWorkVersion
        {
            get => (bool)GetValue(IsWorkVersionProperty);
            set => SetValue(IsWorkVersionProperty, value);
        }

        public FWDocVersion DocVersion
        {
            get => _wrappedDocVersion;
            set
            {
                // Assigning another version does not reread IsWorkVersion or Deleted. A later
                // change to either property, or a call to Refresh, writes the wrapper's current
                // values into the new object.
                if (!ReferenceEquals(_wrappedDocVersion, value))
                {
                    _wrappedDocVersion = value;
                    OnPropertyChanged(nameof(DocVersion));
                }
            }
        }

        public bool Deleted
        {
            get => (bool)GetValue(DeletedProperty);
            set => SetValue(DeletedProperty, value);
        }

        public void Refresh()
        {
            // Does nothing while DocVersion or its Core is null, the same guards the change
            // callbacks use.
            if (DocVersion != null && DocVersion.Core != null)
            {
                DocVersion.WorkVersion = IsWorkVersion;
                DocVersion.Core.deleted = Deleted;
            }
        }

        #region INotifyPropertyChanged Members

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property Handler

        protected static void IsWorkVersionPropertyValue_Changed(DependencyObject dpObject,
            DependencyPropertyChangedEventArgs e)
        {
            if (dpObject is FWDocVersionWrapper obj && obj.DocVersion != null)
            {
                obj.DocVersion.WorkVersion = obj.IsWorkVersion;
            }
        }

        protected static void DeletedPropertyValue_Changed(DependencyObject dpObject, DependencyPropertyChangedEventArgs e)
        {
            if (dpObject is FWDocVersionWrapper obj && obj.DocVersion != null && obj.DocVersion.Core != null)
            {
                obj.DocVersion.Core.deleted = obj.Deleted;
            }
        }

        #endregion
    }
}
