/*
 * One version of a document file. Url is where the server delivers the file; the temporary file is
 * fetched into the temp folder on first request. The version text, comment, milestone and work
 * version flags are stored by the document's Checkin.
 */
using System.IO;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWDocVersion
    {
        protected FWDocument document;
        protected DocVersion coreVal;
        private string _temporaryFile;

        public FWDocVersion(FWDocument document, DocVersion docVersion)
        {
            this.document = document;
            this.coreVal = docVersion;
        }

        public DocVersion Core => coreVal;

        public int Id => coreVal.id;

        public string Url => coreVal.url;

        public long Size => coreVal.size;

        public string Version
        {
            get { return coreVal.version; }
            set { coreVal.version = value; }
        }

        public string Comment
        {
            get { return coreVal.comment; }
            set { coreVal.comment = value; }
        }

        public bool Milestone
        {
            get { return coreVal.milestone; }
            set { coreVal.milestone = value; }
        }

        public bool WorkVersion
        {
            get { return coreVal.workVersion; }
            set { coreVal.workVersion = value; }
        }

        /// <summary>
        /// Null while the version has no file on the server.
        /// </summary>
        public string PathToTemporaryDocumentVersionFile
        {
            get
            {
                if (string.IsNullOrEmpty(Url))
                {
                    return null;
                }
                if (_temporaryFile == null || !File.Exists(_temporaryFile))
                {
                    string file = document.MakeTempFilePath(this);
                    document.Conn.Content.Download(Url, file);
                    _temporaryFile = file;
                }
                return _temporaryFile;
            }
        }
    }
}
