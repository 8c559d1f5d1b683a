using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using MimeKit;
using MimeKit.Text;

namespace Obsalin.NETClient.Controls.Common.Mail
{
    /// <summary>
    /// Visitor that collects the bodies and attachments of a mime message (message.Accept(extractor)).
    /// The html body refers to the images of a multipart/related part by their content id (cid:); HtmlBody refers to copies of them
    /// saved in the temp path instead, so that it can be shown on its own. The copies are deleted on Dispose.
    /// </summary>
    public class MimeInfoExtractor : MimeVisitor, IDisposable
    {
        #region private fields

        private static readonly Regex _cidReference = new Regex("(src|background)\\s*=\\s*([\"'])cid:([^\"']+)\\2", RegexOptions.IgnoreCase);

        private readonly List<MultipartRelated> _relatedStack = new List<MultipartRelated>();
        private readonly List<MimeEntity> _attachments = new List<MimeEntity>();
        private readonly List<string> _savedFiles = new List<string>();
        private readonly string _tempPath;

        #endregion

        #region c'tors

        /// <param name="tempPath">directory in which the images referenced by the html body are saved</param>
        public MimeInfoExtractor(string tempPath)
        {
            _tempPath = tempPath ?? Path.GetTempPath();
        }

        #endregion

        #region public properties

        /// <summary>
        /// Attachments and inline parts of the message (everything that is no body text).
        /// </summary>
        public IList<MimeEntity> Attachments
        {
            get { return _attachments; }
        }

        /// <summary>
        /// The html body, its cid: references pointing at the saved image files; for a message without html the plain text as html.
        /// </summary>
        public string HtmlBody { get; private set; }

        /// <summary>
        /// The html body as the message holds it.
        /// </summary>
        public string OriginalHtmlBody { get; private set; }

        /// <summary>
        /// The plain text body.
        /// </summary>
        public string PlainBody { get; private set; }

        public bool IsDisposed { get; private set; }

        #endregion

        #region MimeVisitor

        protected override void VisitMultipartAlternative(MultipartAlternative alternative)
        {
            // the last alternative is the richest one; all are visited so that both the plain and the html text are found
            for (int i = alternative.Count - 1; i >= 0; i--)
            {
                alternative[i].Accept(this);
            }
        }

        protected override void VisitMultipartRelated(MultipartRelated related)
        {
            var root = related.Root;

            _relatedStack.Add(related);
            root?.Accept(this);
            _relatedStack.RemoveAt(_relatedStack.Count - 1);

            foreach (var part in related)
            {
                if (part != root)
                {
                    part.Accept(this);
                }
            }
        }

        protected override void VisitTextPart(TextPart entity)
        {
            if (entity.IsAttachment)
            {
                _attachments.Add(entity);
                return;
            }

            if (entity.IsHtml)
            {
                if (OriginalHtmlBody == null)
                {
                    OriginalHtmlBody = entity.Text;
                    HtmlBody = _cidReference.Replace(entity.Text, ReplaceCidReference);
                }
            }
            else if (PlainBody == null)
            {
                PlainBody = entity.Text;
                if (HtmlBody == null)
                {
                    HtmlBody = new TextToHtml().Convert(entity.Text);
                }
            }
            else
            {
                _attachments.Add(entity);
            }
        }

        protected override void VisitMessagePart(MessagePart entity)
        {
            _attachments.Add(entity);
        }

        protected override void VisitMimePart(MimePart entity)
        {
            _attachments.Add(entity);
        }

        protected override void VisitTnefPart(MimeKit.Tnef.TnefPart entity)
        {
            foreach (var attachment in entity.ExtractAttachments())
            {
                _attachments.Add(attachment);
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            foreach (var file in _savedFiles)
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            _savedFiles.Clear();
            IsDisposed = true;
        }

        #endregion

        #region private methods

        private string ReplaceCidReference(Match match)
        {
            var image = FindRelatedPart(match.Groups[3].Value) as MimePart;
            if (image?.Content == null)
            {
                return match.Value;
            }

            var fileName = image.FileName;
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                fileName = MimeTypes.TryGetExtension(image.ContentType.MimeType, out var extension) ? "image" + extension : "image";
            }

            Directory.CreateDirectory(_tempPath);
            var path = Path.Combine(_tempPath, Guid.NewGuid().ToString("N") + "_" + fileName);
            using (var stream = File.Create(path))
            {
                image.Content.DecodeTo(stream);
            }
            _savedFiles.Add(path);

            return match.Groups[1].Value + "=" + match.Groups[2].Value + new Uri(path).AbsoluteUri + match.Groups[2].Value;
        }

        private MimeEntity FindRelatedPart(string contentId)
        {
            for (int i = _relatedStack.Count - 1; i >= 0; i--)
            {
                var index = _relatedStack[i].IndexOf(new Uri("cid:" + contentId));
                if (index >= 0)
                {
                    return _relatedStack[i][index];
                }
            }
            return null;
        }

        #endregion
    }
}
