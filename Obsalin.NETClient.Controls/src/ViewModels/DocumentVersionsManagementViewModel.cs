using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Lists the versions of a document; the selected one can be opened for viewing and, unless read-only,
    /// made the work version or given another label and comment. <see cref="SaveChanges"/> stores the changes.
    /// </summary>
    public class DocumentVersionsManagementViewModel : INotifyPropertyChanged
    {
        private FWDocVersion _selectedVersion;

        public DocumentVersionsManagementViewModel()
        {
            Versions = new ObservableCollection<FWDocVersion>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FWDocument Document { get; private set; }

        public IBusinessLayer BusinessLayer { get; private set; }

        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Whether a change was made that <see cref="SaveChanges"/> stores.
        /// </summary>
        public bool IsModified { get; private set; }

        public ObservableCollection<FWDocVersion> Versions { get; private set; }

        public FWDocVersion SelectedVersion
        {
            get { return _selectedVersion; }
            set
            {
                if (_selectedVersion != value)
                {
                    _selectedVersion = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedVersion)));
                }
            }
        }

        public void Initialize(FWDocument document, IBusinessLayer businessLayer, bool isReadOnly)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            BusinessLayer = businessLayer;
            IsReadOnly = isReadOnly;
            IsModified = false;

            Versions.Clear();
            foreach (FWDocVersion version in document.Versions.Where(v => !v.Core.deleted).OrderByDescending(v => v.Id))
            {
                Versions.Add(version);
            }
            SelectedVersion = Versions.FirstOrDefault(v => v.WorkVersion) ?? Versions.FirstOrDefault();
        }

        /// <summary>
        /// Opens the file of the selected version read-only.
        /// </summary>
        public void OpenSelectedVersion()
        {
            string file = SelectedVersion != null ? SelectedVersion.PathToTemporaryDocumentVersionFile : null;
            if (!string.IsNullOrEmpty(file) && BusinessLayer != null && BusinessLayer.DocumentServices != null)
            {
                BusinessLayer.DocumentServices.OpenDocument(file, false);
            }
        }

        /// <summary>
        /// Makes the selected version the work version of the document.
        /// </summary>
        public void SetSelectedVersionAsWorkVersion()
        {
            if (IsReadOnly || SelectedVersion == null || SelectedVersion.WorkVersion)
            {
                return;
            }

            foreach (FWDocVersion version in Versions)
            {
                version.WorkVersion = version == SelectedVersion;
            }
            IsModified = true;
        }

        /// <summary>
        /// Changes label and comment of the selected version.
        /// </summary>
        public void ChangeSelectedVersion(string versionLabel, string comment)
        {
            if (IsReadOnly || SelectedVersion == null)
            {
                return;
            }

            SelectedVersion.Version = versionLabel;
            SelectedVersion.Comment = comment;
            IsModified = true;
        }

        /// <summary>
        /// Stores the changed versions with the document.
        /// </summary>
        public void SaveChanges()
        {
            if (!IsReadOnly && IsModified)
            {
                Document.Checkin();
                IsModified = false;
            }
        }
    }
}
