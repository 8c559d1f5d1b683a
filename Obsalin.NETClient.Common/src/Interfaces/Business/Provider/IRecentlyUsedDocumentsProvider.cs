/*
 * Takes FWDocument objects in but hands out ArchiveDocument wrappers through a read-only list, and
 * Initialize takes the business layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Wrapper;

namespace Obsalin.NETClient.Common.Interfaces.Business.Provider;

public interface IRecentlyUsedDocumentsProvider : INotifyPropertyChanged, IDisposable
{
    void AddDocument(FWDocument document);
    /// <summary>
    /// moveToTop decides whether the added documents go to the top of the list; AddDocument has no
    /// such flag.
    /// </summary>
    void AddDocuments(IEnumerable<FWDocument> documents, bool moveToTop);

    void Initialize(IBusinessLayer businessLayer);

    void Refresh();

    //Check whether this instance is disposed or not
    bool IsDisposed { get; }

    //Specifies the maximum number of documents that the provider will contain
    int MaxNumberOfDocuments { get; set; }

    //Returns the list of recently used documents
    IReadOnlyList<ArchiveDocument> RecentlyUsedDocuments { get; }
}
