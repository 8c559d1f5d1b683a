/*
 * Contract through which the client drives any Office host: it reports the host's kind, version
 * and name, and whether several documents show at once. It also builds the settings objects for
 * opening, saving and closing documents, opens archive documents from descriptors, and finds,
 * closes or replaces the content of open documents. Built-in host commands can be run by their id.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Helpers.Generic;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Common.Settings.OfficeDocument;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Document;

namespace Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application
{
    /// <summary>
    /// An Office host as the client sees it: its kind and version, and the documents it shows.
    /// </summary>
    public interface IMicrosoftOffice
    {
        OfficeApplication ApplicationType { get; }

        OfficeApplicationVersion Version { get; }

        string ApplicationName { get; }

        bool IsMultiDocumentViewOn { get; }

        IOfficeDocument GetActiveOfficeDocument();

        OfficeDocumentOpeningSettings GetDocumentOpeningSettings(bool openDocumentReadyOnly);

        OfficeDocumentSavingSettings GetDocumentSavingSettings(string filePath);

        /// <summary>
        /// Omitting the argument passes true for saveChanges.
        /// </summary>
        OfficeDocumentClosingSettings GetDocumentClosingSettings(bool saveChanges = true);

        FunctionResult<object, Exception> OpenDocument(DocumentDescriptor documentDescriptor);

        IOfficeDocument GetPreviewOfficeDocumentOf(FWDocument archiveDocument);

        IOfficeDocument GetCheckOutOfficeDocumentOf(FWDocument archiveDocument);

        void ExecuteMso(string idMso);

        /// <summary>
        /// The closing settings are of the type that GetDocumentClosingSettings returns, so callers
        /// can build them with that method first.
        /// </summary>
        void CloseDocument(IOfficeDocument documentToClose, OfficeDocumentClosingSettings closingSettings);

        bool IsAnyDocumentOpened();

        void ReplaceContentOfDocumentBy(IOfficeDocument documentToReplace, FWDocument documentWithReplacingContent);

        void Focus();
    }
}
