/*
 * Builds a tree of named path segments, each holding an IdPath, for WPF binding. Children are kept
 * in a private ObservableCollection and exposed only through the read-only SubParts wrapper. Add,
 * Remove and RemoveSubSections are therefore the only ways to change the children, and each keeps
 * the child's Parent in step: set to this node on Add, cleared on removal. Name, Path and Parent
 * raise PropertyChanged only when the value actually changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Windows;
using IndexServer = EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.Helpers.Archive
{
    public class ArchivePathPart : DependencyObject, INotifyPropertyChanged
    {
        private string _name;
        private IdPath _path;
        private ArchivePathPart _parent;
        private ObservableCollection<ArchivePathPart> _subPartsInternal;

        public ArchivePathPart()
        {
            _subPartsInternal = new ObservableCollection<ArchivePathPart>();
            // The wrapper forwards the internal collection's change notifications, so views bound
            // to SubParts follow Add and Remove.
            SubParts = new ReadOnlyObservableCollection<ArchivePathPart>(_subPartsInternal);
        }

        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged();
                }
            }
        }

        public IdPath Path
        {
            get => _path;
            set
            {
                // Uses IdPath value equality, so assigning a new path with the same ids raises no
                // notification.
                if (_path != value)
                {
                    _path = value;
                    OnPropertyChanged();
                }
            }
        }

        public ArchivePathPart Parent
        {
            get => _parent;
            private set
            {
                // Compared by reference. The setter is private, so only Add, Remove and
                // RemoveSubSections can change the parent.
                if (!ReferenceEquals(_parent, value))
                {
                    _parent = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        ///     Obtient les différentes sections de la collection;
        /// </summary>
        /// <value>Las différentes sections de la collection.</value>
        public ReadOnlyObservableCollection<ArchivePathPart> SubParts { get; private set; }

        public void Add(ArchivePathPart subPart)
        {
            if(subPart == null) throw new ArgumentNullException(nameof(subPart));

            // A child already in this list is ignored, so adding it twice neither duplicates it
            // nor raises a second change.
            if (!_subPartsInternal.Contains(subPart))
            {
                subPart.Parent?.Remove(subPart);
                _subPartsInternal.Add(subPart);
                subPart.Parent = this;
            }
        }

        public void Remove(ArchivePathPart subPart)
        {
            if (subPart == null) throw new ArgumentNullException(nameof(subPart));

            if (_subPartsInternal.Contains(subPart))
            {
                _subPartsInternal.Remove(subPart);
                subPart.Parent = null;
            }
        }

        public void RemoveSubSections()
        {
            // Parents are cleared before Clear, which raises a single Reset notification rather
            // than one removal per child.
            foreach (var section in _subPartsInternal)
                if (section != null)
                    section.Parent = null;

            _subPartsInternal.Clear();
        }

        /// <summary>
        ///     Appelé lorsque la valeur d'une propriété change.
        /// </summary>
        /// <param name="propertyName">Le nom de la propriété</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
