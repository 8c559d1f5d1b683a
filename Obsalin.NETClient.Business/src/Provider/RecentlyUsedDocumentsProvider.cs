/*
 * The documents last used, newest first and at most MaxNumberOfDocuments of them, each kept once.
 * Initialize loads the list from the user's option RecentlyUsedDocuments; each change saves it there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Business.Provider;
using Obsalin.NETClient.Common.Wrapper;

namespace Obsalin.NETClient.Business.Provider
{
    public class RecentlyUsedDocumentsProvider : IRecentlyUsedDocumentsProvider
    {
        /// <summary>
        /// Ordered newest first when documents are added with moveToTop; Trim cuts from the end.
        /// </summary>
        private readonly List<ArchiveDocument> _documents = new List<ArchiveDocument>();
        private int _maxNumberOfDocuments = 20;

        public IBusinessLayer BusinessLayer { get; private set; }
        public bool IsDisposed { get; private set; }

        public int MaxNumberOfDocuments
        {
            get => _maxNumberOfDocuments;
            set
            {
                // Negative values become 0; shrinking trims at once, e.g. 20 entries and a value
                // of 5 keep the first 5.
                _maxNumberOfDocuments = Math.Max(0, value);
                Trim();
                OnPropertyChanged(nameof(MaxNumberOfDocuments));
            }
        }

        public IReadOnlyList<ArchiveDocument> RecentlyUsedDocuments => _documents.AsReadOnly();

        public event PropertyChangedEventHandler PropertyChanged;

        public void Initialize(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
            _documents.Clear();
            // Requires a business layer with options; a null stored list counts as empty and a
            // longer one is trimmed to the capacity.
            _documents.AddRange(businessLayer.OptionsServices.OptionValue.RecentlyUsedDocuments ?? Enumerable.Empty<ArchiveDocument>());
            Trim();
            OnPropertyChanged(nameof(RecentlyUsedDocuments));
        }

        public void AddDocument(FWDocument document)
        {
            AddDocuments(new[] { document }, true);
        }

        public void AddDocuments(IEnumerable<FWDocument> newDocuments, bool moveToTop)
        {
            // Next top slot, so a batch keeps its input order: adding A then B puts A at 0 and B
            // at 1, ahead of older entries.
            int insertAt = 0;
            foreach (var document in newDocuments.Where(d => d != null))
            {
                // Matched by the document ID; entries without a Core never match.
                var existing = _documents.FirstOrDefault(d => d.Core != null && d.Core.Id == document.Id);
                if (existing != null)
                {
                    // An existing entry always gets the newer document object and access time,
                    // even when it is not moved.
                    existing.Core = document;
                    existing.LastAccessTime = DateTime.Now;
                    if (!moveToTop)
                    {
                        continue;
                    }
                    _documents.Remove(existing);
                    // Removing first shifts the later entries, then the entry goes to the batch's
                    // next top slot.
                    _documents.Insert(insertAt++, existing);
                }
                else
                {
                    var entry = new ArchiveDocument { Core = document, LastAccessTime = DateTime.Now };
                    if (moveToTop)
                    {
                        _documents.Insert(insertAt++, entry);
                    }
                    else
                    {
                        // Appended at the end, so with a full list Trim drops it again: 20 of 20
                        // entries plus one appended leaves the new one out.
                        _documents.Add(entry);
                    }
                }
            }
            Trim();
            // Saved only once Initialize has set the business layer; the option gets a new list of
            // the same entries.
            if (BusinessLayer != null)
            {
                BusinessLayer.OptionsServices.OptionValue.RecentlyUsedDocuments = _documents.ToList();
            }
            OnPropertyChanged(nameof(RecentlyUsedDocuments));
        }

        public void Refresh()
        {
            foreach (var document in _documents)
            {
                // Each entry is refreshed before a single change notification for the whole list.
                document.Refresh();
            }
            OnPropertyChanged(nameof(RecentlyUsedDocuments));
        }

        public void Dispose()
        {
            // Clears only the in-memory list; the saved option stays as it is.
            _documents.Clear();
            IsDisposed = true;
        }

        private void Trim()
        {
            if (_documents.Count > _maxNumberOfDocuments)
            {
                // Keeps the first entries up to the limit: 23 entries with a limit of 20 remove
                // the 3 at index 20 to 22.
                _documents.RemoveRange(_maxNumberOfDocuments, _documents.Count - _maxNumberOfDocuments);
            }
        }

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
