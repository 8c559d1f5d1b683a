/*
 * An archive document with its file versions. Version is the version a new file waits in (after
 * LocalFile was set) or else the server's work version. LocalFile is the local copy: the file set
 * by the caller, the one Download fetched into the temp folder, or else the checked-out file.
 * Checkout locks the document for the current user, fetches the work version into the checkout
 * folder and writes the side file beside it; CheckedoutFile finds that file again by the side
 * file's object id. Checkin stores the entry and the versions' data, sends a file set through
 * LocalFile as a new version, and releases the lock. Before Download fetches a file, the static
 * FileRequest event and the connection's DownloadingDocument event let handlers cancel it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Common.EventArgs;
using Obsalin.NETClient.Common.IndexServerFW.Utils;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWDocument : FWSord
    {
        public static event EventHandler<FWDocumentEventArgs> FileRequest;

        private Document _document;
        private FWDocVersion[] _versions;
        private FWDocVersion _newVersion;
        private string _localFile;

        public FWDocument(FWContentInterface ifc, Sord sord)
            : base(ifc, sord)
        {
        }

        #region Properties

        public virtual FWDocVersion[] Versions
        {
            get
            {
                if (_versions == null)
                {
                    if (_document == null && Id > 0)
                    {
                        _document = Conn.Ix.checkoutDoc(Id.ToString(CultureInfo.InvariantCulture), null, EditInfoC.mbSord, LockC.NO).document;
                    }
                    _versions = (_document?.docs ?? new DocVersion[0]).Select(v => ifc.ClassFactory.NewDocVersion(this, v)).ToArray();
                }
                return _versions;
            }
        }

        public virtual FWDocVersion Version =>
            _newVersion ?? Array.Find(Versions, v => v.WorkVersion) ?? Versions.FirstOrDefault();

        public bool HasFile => Array.Exists(Versions, v => !string.IsNullOrEmpty(v.Url));

        /// <summary>
        /// Setting a file makes it the file of a new version, stored by Checkin.
        /// </summary>
        public override string LocalFile
        {
            get { return _localFile ?? CheckedoutFile; }
            set
            {
                _localFile = value;
                _newVersion = string.IsNullOrEmpty(value) ? null
                    : ifc.ClassFactory.NewDocVersion(this, new DocVersion { ext = Path.GetExtension(value).TrimStart('.'), workVersion = true });
            }
        }

        /// <summary>
        /// The file in the checkout folder whose side file names this document, or null.
        /// </summary>
        public string CheckedoutFile
        {
            get
            {
                string checkoutDir = FWDirectoriesManager.Instance.CheckoutDir;
                if (Id <= 0 || string.IsNullOrEmpty(checkoutDir) || !Directory.Exists(checkoutDir))
                {
                    return null;
                }
                string objId = Id.ToString(CultureInfo.InvariantCulture);
                foreach (string sideFile in Directory.GetFiles(checkoutDir, "*" + Common.Constants.ES8_FILE_EXTENSION))
                {
                    string file = sideFile.Substring(0, sideFile.Length - Common.Constants.ES8_FILE_EXTENSION.Length);
                    try
                    {
                        if (new Es8File(sideFile).ObjId == objId && File.Exists(file))
                        {
                            return file;
                        }
                    }
                    catch (InvalidDataException)
                    {
                        // An unreadable side file belongs to no document.
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Where Download puts the file of the current version.
        /// </summary>
        public string DownloadFilePath => Version == null || Version.Id <= 0 ? null : MakeTempFilePath(Version);

        public string OriginalFileName
        {
            get
            {
                FWDocVersion version = Version;
                if (version == null)
                {
                    return null;
                }
                return string.IsNullOrEmpty(version.Core.ext) ? Name : Name + "." + version.Core.ext;
            }
        }

        #endregion

        #region Methods

        public virtual void Download()
        {
            string file = LocalFile;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                return;
            }
            FWDocVersion version = Version;
            if (version == null || string.IsNullOrEmpty(version.Url))
            {
                return;
            }

            FWDocumentEventArgs e = new FWDocumentEventArgs(this);
            FileRequest?.Invoke(this, e);
            Conn.Events.OnDownloadingDocument(e);
            if (e.CancelLoadingDocumentFile)
            {
                return;
            }

            file = MakeTempFilePath(version);
            Conn.Content.Download(version.Url, file);
            _localFile = file;
            _newVersion = null;
        }

        /// <summary>
        /// Locks the document and puts its file with the side file into the checkout folder, unless
        /// it is there already. A lock held by another user makes the result unsuccessful.
        /// </summary>
        public virtual Common.CheckoutResult Checkout()
        {
            Common.CheckoutResult result = new Common.CheckoutResult { FWDocument = this };
            try
            {
                string checkoutDir = FWDirectoriesManager.Instance.CheckoutDir;
                if (string.IsNullOrEmpty(checkoutDir))
                {
                    throw new InvalidOperationException("No checkout folder is set up.");
                }
                FWDocument locked = Conn.Content.LockDocument(Id);
                Load(locked.coreVal, locked._document);
                _localFile = null;
                _newVersion = null;

                if (CheckedoutFile == null)
                {
                    FWDocVersion version = Version;
                    if (version == null || string.IsNullOrEmpty(version.Url))
                    {
                        throw new InvalidOperationException($"The document {Name} has no file.");
                    }
                    Directory.CreateDirectory(checkoutDir);
                    string file = Path.Combine(checkoutDir, FileName(version, null));
                    for (int i = 2; File.Exists(file); i++)
                    {
                        file = Path.Combine(checkoutDir, FileName(version, " (" + i + ")"));
                    }
                    Conn.Content.Download(version.Url, file);
                    Conn.Content.DownloadManager.CreateEswFile(file, Id.ToString(CultureInfo.InvariantCulture), LockId.ToString(CultureInfo.InvariantCulture));
                }
                result.Success = true;
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// A new document gets its id from the server here.
        /// </summary>
        public override void Checkin()
        {
            List<DocVersion> docs = _versions == null ? new List<DocVersion>() : _versions.Select(v => v.Core).ToList();
            Document document = new Document { objId = Id > 0 ? Id.ToString(CultureInfo.InvariantCulture) : null, docs = docs.ToArray() };

            string file = _newVersion != null ? _localFile : null;
            if (file != null)
            {
                if (!File.Exists(file))
                {
                    throw new FileNotFoundException($"The file of the new version of {Name} does not exist.", file);
                }
                docs.Add(_newVersion.Core);
                document.docs = docs.ToArray();
                document = Conn.Ix.checkinDocBegin(document);
                foreach (DocVersion docVersion in document.docs)
                {
                    if (docVersion.id <= 0 && string.IsNullOrEmpty(docVersion.uploadResult))
                    {
                        docVersion.uploadResult = Conn.Content.Upload(docVersion.url, file);
                    }
                }
            }

            Document stored = Conn.Ix.checkinDocEnd(coreVal, SordC.mbAll, document, LockC.YES);
            if (coreVal.id <= 0)
            {
                coreVal.id = int.Parse(stored.objId, CultureInfo.InvariantCulture);
            }
            _newVersion = null;
            Refresh();
        }

        internal void SetDocument(Document document)
        {
            _document = document;
            _versions = null;
        }

        protected internal override void Load(Sord sord, Document document)
        {
            base.Load(sord, document);
            SetDocument(document);
        }

        /// <summary>
        /// A file in the temp folder named after the document, its id and the version's id.
        /// </summary>
        internal string MakeTempFilePath(FWDocVersion version)
        {
            string tempDir = FWDirectoriesManager.Instance.TempDir ?? Path.Combine(Path.GetTempPath(), "IndexServerFW");
            Directory.CreateDirectory(tempDir);
            return Path.Combine(tempDir, FileName(version, "_" + Id + "_" + version.Id));
        }

        private string FileName(FWDocVersion version, string suffix)
        {
            string name = string.IsNullOrEmpty(Name) ? Id.ToString(CultureInfo.InvariantCulture) : Name;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            string ext = version.Core.ext;
            return name + suffix + (string.IsNullOrEmpty(ext) ? string.Empty : "." + ext);
        }

        #endregion
    }
}
