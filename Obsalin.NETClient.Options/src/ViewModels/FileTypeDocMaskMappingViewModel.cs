/*
 * One editable row of the file type to document mask mappings. It either wraps a saved mapping
 * item or is the placeholder row, which has no item. FileType and DocMask are working copies: Save
 * builds a new normalized item, and its setter calls Reset, which copies the normalized values
 * back and ends editing. Reset alone discards the edits, and the indexer reports a missing file
 * type or mask to the view.
 */
using System.ComponentModel;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.ViewModels
{
    /// <summary>
    /// One row of the file type to document mask mappings: the mapping and its values while they are edited.
    /// A placeholder is the empty last row where a new mapping is entered.
    /// </summary>
    public class FileTypeDocMaskMappingViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// The committed mapping; null for the placeholder until Save is called.
        /// </summary>
        private FileDocMaskMappingItem _mappingItem;
        private string _fileType;
        private DocMask _docMask;
        private bool _isPlaceholder;
        private bool _isEditing;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the placeholder row.
        /// </summary>
        public FileTypeDocMaskMappingViewModel()
        {
            // The placeholder starts in edit mode with empty values; MappingItem is not set, so
            // Reset does not run.
            _isPlaceholder = true;
            _isEditing = true;
        }

        public FileTypeDocMaskMappingViewModel(FileDocMaskMappingItem mappingItem)
        {
            // Going through the property runs Reset, which copies the item's values and leaves
            // edit mode.
            MappingItem = mappingItem;
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public FileDocMaskMappingItem MappingItem
        {
            get { return _mappingItem; }
            set
            {
                // There is no equality check: every assignment raises the event and runs Reset,
                // which discards any pending edits.
                _mappingItem = value;
                OnPropertyChanged("MappingItem");
                Reset();
            }
        }

        public string FileType
        {
            get { return _fileType; }
            set
            {
                if (_fileType == value)
                {
                    return;
                }
                _fileType = value;
                OnPropertyChanged("FileType");
            }
        }

        public DocMask DocMask
        {
            get { return _docMask; }
            set
            {
                // The static Equals handles null on either side and otherwise uses DocMask's own
                // Equals.
                if (Equals(_docMask, value))
                {
                    return;
                }
                _docMask = value;
                OnPropertyChanged("DocMask");
            }
        }

        public bool IsPlaceholder
        {
            get { return _isPlaceholder; }
            set
            {
                if (_isPlaceholder == value)
                {
                    return;
                }
                _isPlaceholder = value;
                OnPropertyChanged("IsPlaceholder");
            }
        }

        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                if (_isEditing == value)
                {
                    return;
                }
                _isEditing = value;
                OnPropertyChanged("IsEditing");
            }
        }

        public string Error
        {
            // Reports the file type message before the mask message; null when both are valid.
            get { return this["FileType"] ?? this["DocMask"]; }
        }

        public string this[string columnName]
        {
            get
            {
                // Example: "." or null trims to empty and "..." to nothing, so each gives the
                // message, while "..pdf" passes. A lone space also fails because of
                // IsNullOrWhiteSpace.
                if (columnName == "FileType" && string.IsNullOrWhiteSpace((FileType ?? string.Empty).TrimStart('.')))
                {
                    return Messages.EnterFileType;
                }
                if (columnName == "DocMask" && DocMask == null)
                {
                    return Messages.EnterDocMask;
                }
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the edited values into the mapping (the file type in lower case, without leading dot).
        /// </summary>
        public void Save()
        {
            // Save does not validate. Example: ".PDF" becomes "pdf", and every leading dot is
            // removed; ToLower uses the current culture. " .pdf" stays " .pdf", because the space
            // blocks TrimStart.
            MappingItem = new FileDocMaskMappingItem((FileType ?? string.Empty).ToLower().TrimStart('.'), DocMask);
        }

        /// <summary>
        /// Gives up the edited values: those of the mapping apply again (none for the placeholder).
        /// </summary>
        public void Reset()
        {
            // For the placeholder both values become null and the row stays in edit mode.
            FileType = _mappingItem?.FileType;
            DocMask = _mappingItem?.DocMask;
            IsEditing = _mappingItem == null;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
