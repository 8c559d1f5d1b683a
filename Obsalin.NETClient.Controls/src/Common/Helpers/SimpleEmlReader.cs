/*
 * Parses an e-mail with MimeKit, exposes its bodies, attachments and embedded messages, builds
 * quoted reply bodies, and saves parts to disk. Each constructor loads the whole message at once.
 * The body and attachment properties all read from a MimeInfoExtractor that is created on first
 * access, walks the message once and is cached until Dispose. Attachment views are filtered by the
 * static IsFullAttachment and IsInlineAttachment rules. Saved files are named by the
 * GetFileNameFrom helpers, cleaned by GetValidFilename and made unique by GetValidPath, with
 * extensions from a MIME table built on first use and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Obsalin.NETClient.Common.Utils;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.Controls.Common.Mail;
using MimeKit;

namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// Ueberarbeitung von SimpleMailReader.
    /// - Umstellung des Parsers auf die Open-Source Mime-Kit Library
    /// - Dispose-Methode
    /// </summary>
    public class SimpleEmlReader : IDisposable
    {
        /// <summary>
        /// Set by every constructor and never reassigned. The Message property hides it after
        /// Dispose, but methods that read the field directly still see it.
        /// </summary>
        [NotNull]
        private readonly MimeMessage _message;

        /// <summary>
        /// Directory handed to the MimeInfoExtractor when it is created.
        /// </summary>
        private readonly string _tempPath;

        /// <summary>
        /// Shared by all instances; InitMimeTypes fills it on the first read of MimeTypeToExt, and
        /// later reads return the same dictionary.
        /// </summary>
        private static Dictionary<string, string> _mimeTypeToExt;

        /// <summary>
        /// Set by Dispose(bool); the data properties check it through IsDisposed and return null
        /// once it is set.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Created on the first read of InfoExtractor. A reader used only to format addresses
        /// therefore never walks the message tree. It is disposed together with the reader if it
        /// was created.
        /// </summary>
        private MimeInfoExtractor _infoExtractor;

        /// <summary>
        ///     Opens an eml file.
        /// </summary>
        /// <param name="source">eml content as string</param>
        public SimpleEmlReader(string source)
            : this(new MemoryStream(Encoding.UTF8.GetBytes(source)))
        {
        }

        /// <summary>
        ///     Opens an eml-mail message from a Stream
        /// </summary>
        /// <param name="stream">eml content as byte array inside the stream.</param>
        public SimpleEmlReader([NotNull] Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>
        /// Loads the whole message from the stream's current position. The stream is not stored, so
        /// it stays owned by the caller. The string constructor arrives here with a MemoryStream
        /// over the text's UTF-8 bytes.
        /// </summary>
        public SimpleEmlReader([NotNull] Stream stream, string tempPath)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // A null tempPath falls back to the system temp folder given by Path.GetTempPath.
            _tempPath = tempPath ?? Path.GetTempPath();
            _message = MimeMessage.Load(stream);
        }

        /// <summary>
        /// Same as the stream overload, except that MimeMessage.Load opens and reads the file named
        /// by path itself.
        /// </summary>
        public SimpleEmlReader(string path, string tempPath)
        {
            _tempPath = tempPath ?? Path.GetTempPath();
            _message = MimeMessage.Load(path);
        }

        #region Interface: IDisposable

        /// <summary>
        ///     Disposes internal variables and temporary storage.
        ///     Settings are passed to backing stores to persist data!
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) only acts while IsDisposed is false, so calling Dispose a second time
            // does nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties

        [NotNull]
        public IEnumerable<MessagePart> AttachedMessages
        {
            // MimeKit represents embedded message parts as MessagePart, so this picks them out of
            // the same extractor list that the other attachment views use.
            get { return IsDisposed ? null : Attachments.OfType<MessagePart>(); }
        }

        [NotNull]
        public IList<MimeEntity> Attachments
        {
            // The first read triggers the extractor's walk over the message. Every attachment view
            // below filters this one list.
            get { return IsDisposed ? null : InfoExtractor.Attachments; }
        }

        [NotNull]
        public IEnumerable<MimePart> FullAttachments
        {
            // OfType keeps only MimePart entries, so MessagePart entries never appear here; they
            // are reached through AttachedMessages instead.
            get { return IsDisposed ? null : Attachments.OfType<MimePart>().Where(IsFullAttachment); }
        }

        public string HtmlText
        {
            get { return IsDisposed ? null : InfoExtractor.HtmlBody; }
        }

        [NotNull]
        public IEnumerable<MimePart> InlineAttachments
        {
            // A part can be in both this view and FullAttachments. For example, an image with a
            // Content-Id and no Content-Disposition passes both filters.
            get { return IsDisposed ? null : Attachments.OfType<MimePart>().Where(IsInlineAttachment); }
        }

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        public MimeMessage Message
        {
            get { return IsDisposed ? null : _message; }
        }

        public string OriginalHtmlBody
        {
            get { return IsDisposed ? null : InfoExtractor.OriginalHtmlBody; }
        }

        public string PlainText
        {
            get { return IsDisposed ? null : InfoExtractor.PlainBody; }
        }

        [NotNull]
        private MimeInfoExtractor InfoExtractor
        {
            get
            {
                if (IsDisposed)
                {
                    return null;
                }
                if (_infoExtractor == null)
                {
                    _infoExtractor = new MimeInfoExtractor(_tempPath);
                    // Accept runs the extractor as a MimeKit visitor over the message tree. The
                    // bodies and the attachment list are read from it afterwards, so the message
                    // is walked at most once per reader.
                    _message.Accept(_infoExtractor);
                }
                return _infoExtractor;
            }
        }

        private static Dictionary<string, string> MimeTypeToExt
        {
            get
            {
                if (_mimeTypeToExt == null)
                {
                    InitMimeTypes();
                }
                return _mimeTypeToExt;
            }
        }

        #endregion

        #region static

        /// <summary>
        /// Picks a name in this order: the Subject plus .eml, then the Content-Description header
        /// plus .eml, then the fallback. Example: subject "Re: Offer" gives "Re_ Offer.eml" where
        /// ':' is an invalid file name character, as on Windows.
        /// </summary>
        public static string GetFileNameFromAttachedMessage(MessagePart message, string fallbackFilename)
        {
            string filename = null;
            if (!string.IsNullOrEmpty(message.Message.Subject))
            {
                filename = message.Message.Subject + ".eml";
            }
            if (string.IsNullOrEmpty(filename) && message.Headers.Contains("content-description"))
            {
                filename = message.Headers["content-description"] + ".eml";
            }
            // The fallback is used as given, with no .eml appended, so callers pass one that
            // already ends in .eml, as SaveAttachmentsTo does. A null fallback becomes an empty
            // string.
            if (string.IsNullOrEmpty(filename))
            {
                filename = fallbackFilename;
            }

            return GetValidFilename(filename ?? "");
        }

        /// <summary>
        /// A FileName found by MimeKit is kept as it is, and no extension is added to it. Only a
        /// missing name is replaced, by Content-Description or else the fallback, and then given an
        /// extension from the MIME type. Example: no name, description "Invoice" and type
        /// application/pdf give "Invoice.pdf".
        /// </summary>
        public static string GetFileNameFromAttachment(MimePart attachment, string fallbackFilename)
        {
            var filename = attachment.FileName;
            if (string.IsNullOrEmpty(filename))
            {
                if (attachment.Headers.Contains("content-description"))
                {
                    filename = attachment.Headers["content-description"];
                }
                if (string.IsNullOrEmpty(filename))
                {
                    filename = fallbackFilename;
                }

                // The extension is appended only when a name was found and a Content-Type header
                // exists. An unmapped type such as image/png appends nothing and leaves the bare
                // fallback.
                if (!string.IsNullOrEmpty(filename) && attachment.Headers.Contains("content-type"))
                {
                    filename += GetExtensionFromMimetype(attachment.ContentType);
                }
            }
            // If there is no name, no description and a null fallback, filename is null here, and
            // GetValidFilename throws ArgumentNullException.
            return GetValidFilename(filename);
        }

        /// <summary>
        ///     Checks if the passed part is real binary content, that should be
        ///     shown to user.
        /// </summary>
        /// <param name="part">Part that should be checked.</param>
        /// <returns>True when content should be shown to user, false otherwise.</returns>
        public static bool IsFullAttachment(MimeEntity part)
        {
            if (part == null)
            {
                return false;
            }
            // 'Real' attachments are simply real attachment -> always show
            if (part.IsAttachment)
            {
                return true;
            }
            // If there is no disposition, it might also be a real attachment,
            // but we got to filter multipart-constainer stuff and html and text content here to 
            // ensure that added text contents are not displayed twice!
            if (part.ContentDisposition == null && !(part is TextPart))
            {
                // Example: an image part with no Content-Disposition is listed. A text/plain part
                // without one is not, because it is taken to be body text.
                return true;
            }
            // Reached for parts whose disposition is anything other than attachment, and for
            // TextPart parts that have no disposition.
            return false;
        }

        /// <summary>
        ///     Checks if the passed part is a part that is intended as inline
        ///     part with a hyperlink from the html content OR a part, that should
        ///     never be shown to the user, because it can be contained as referenced
        ///     by within the html content of this message.
        ///     Note: even for text/html content do we return true, because it is also
        ///     possible for emails to use e.g. text/html attachments as inline and not only
        ///     images.
        /// </summary>
        /// <param name="part">Part that should be checked.</param>
        /// <returns>True when part should NOT be also shown as attachment, false otherwise</returns>
        public static bool IsInlineAttachment(MimePart part)
        {
            if (part == null)
            {
                return false;
            }
            // For explicit inline dispostion
            if (part.ContentDisposition != null &&
                string.Equals(part.ContentDisposition.Disposition.Trim(), "inline",
                    StringComparison.OrdinalIgnoreCase))
            {
                // The disposition value is trimmed and compared ignoring case, so " INLINE " also
                // matches.
                return true;
            }
            // Same as above -> Possible with multipart-relative container 
            if (!string.IsNullOrEmpty(part.ContentId))
            {
                // A Content-Id alone is enough, even when the disposition says attachment.
                return true;
            }

            return false;
        }

        private static string GetExtensionFromMimetype(ContentType contentType)
        {
            // A null contentType gives an empty string through the null-conditional. Lookups
            // ignore case, so "IMAGE/GIF" gives ".gif". Unknown types give an empty string, so
            // callers can append the result without checking.
            string mimetype = contentType?.MimeType;
            if (mimetype == null)
            {
                return "";
            }
            string extension;
            if (MimeTypeToExt.TryGetValue(mimetype, out extension))
            {
                return "." + extension;
            }
            return "";
        }

        /// <summary>
        /// Unlike GetExtensionFromMimetype, this returns the extension without a leading dot. A
        /// null mediaType makes Dictionary.TryGetValue throw.
        /// </summary>
        public static bool TryGetExtensionFromMediaType(string mediaType, out string extension)
        {
            return MimeTypeToExt.TryGetValue(mediaType, out extension);
        }

        //  Replaces bad filename characters and drops quotes and null characters.
        public static string GetValidFilename([NotNull] string filename)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }
            // Two special characters are dropped rather than replaced: double quotes and NUL are
            // removed before the invalid-character test.
            char[] invalids = Path.GetInvalidFileNameChars();
            char[] newArray = filename.ToCharArray();
            int readIndex = 0;
            int writeIndex = 0;
            for (; readIndex < newArray.Length; ++readIndex)
            {
                // The array is compacted in place. writeIndex never passes readIndex, so every
                // write lands on a character that has already been read. Example: a"b:c becomes
                // ab_c where ':' is invalid.
                if (newArray[readIndex] != '"' && newArray[readIndex] != 0)
                {
                    if (Array.IndexOf<char>(invalids, newArray[readIndex]) >= 0)
                    {
                        newArray[writeIndex++] = '_';
                    }
                    else
                    {
                        newArray[writeIndex++] = newArray[readIndex];
                    }
                }
            }
            // Input that is empty, or made only of dropped characters, returns an empty string.
            return new string(newArray, 0, writeIndex);
        }

        /// <summary>
        /// Throws DirectoryNotFoundException for a missing directory. Otherwise it tries name,
        /// name_1, name_2 and so on until no file exists there. Example: if report.pdf and
        /// report_1.pdf exist, the result is report_2.pdf. Only the path is returned; the caller
        /// creates the file.
        /// </summary>
        private static string GetValidPath(string path, string filename)
        {
            string result;
            string filenameWithoutExtension = Path.GetFileNameWithoutExtension(filename);
            // Path.GetExtension keeps the dot and returns an empty string when there is none, so a
            // file called notes becomes notes_1.
            string extension = Path.GetExtension(filename);
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException($"Directory [{path}] not found!");
            }
            result = Path.Combine(path, filename);
            int suffixCounter = 0;
            while (File.Exists(result))
            {
                ++suffixCounter;
                result = Path.Combine(path, filenameWithoutExtension + "_" + suffixCounter + extension);
            }
            return result;
        }

        private static void InitMimeTypes()
        {
            if (_mimeTypeToExt == null)
            {
                // Keys compare ignoring case, so the casing of the header does not matter. Add
                // throws on a repeated key, so each MIME type may appear only once, although
                // several types may share an extension, as the two cdf entries do.
                _mimeTypeToExt = new Dictionary<string, string>(128, StringComparer.OrdinalIgnoreCase);
                _mimeTypeToExt.Add("application/envoy", "evy");
                _mimeTypeToExt.Add("application/fractals", "fif");
                _mimeTypeToExt.Add("application/futuresplash", "spl");
                _mimeTypeToExt.Add("application/hta", "hta");
                _mimeTypeToExt.Add("application/internet-property-stream", "acx");
                _mimeTypeToExt.Add("application/mac-binhex40", "hqx");
                _mimeTypeToExt.Add("application/msword", "doc");
                // Unnamed generic binary parts therefore get .bin appended to their fallback name.
                _mimeTypeToExt.Add("application/octet-stream", "bin");
                _mimeTypeToExt.Add("application/oda", "oda");
                _mimeTypeToExt.Add("application/olescript", "axs");
                _mimeTypeToExt.Add("application/pdf", "pdf");
                _mimeTypeToExt.Add("application/pics-rules", "prf");
                _mimeTypeToExt.Add("application/pkcs10", "p10");
                _mimeTypeToExt.Add("application/pkix-crl", "crl");
                _mimeTypeToExt.Add("application/postscript", "ps");
                _mimeTypeToExt.Add("application/rtf", "rtf");
                _mimeTypeToExt.Add("application/set-payment-initiation", "setpay");
                _mimeTypeToExt.Add("application/set-registration-initiation", "setreg");
                _mimeTypeToExt.Add("application/vnd.ms-excel", "xls");
                _mimeTypeToExt.Add("application/vnd.ms-outlook", "msg");
                _mimeTypeToExt.Add("application/vnd.ms-pkicertstore", "sst");
                _mimeTypeToExt.Add("application/vnd.ms-pkiseccat", "cat");
                _mimeTypeToExt.Add("application/vnd.ms-pkistl", "stl");
                _mimeTypeToExt.Add("application/vnd.ms-powerpoint", "pps");
                _mimeTypeToExt.Add("application/vnd.ms-project", "mpp");
                _mimeTypeToExt.Add("application/vnd.ms-works", "wps");
                _mimeTypeToExt.Add("application/winhlp", "hlp");
                _mimeTypeToExt.Add("application/x-bcpio", "bcpio");
                _mimeTypeToExt.Add("application/x-cdf", "cdf");
                _mimeTypeToExt.Add("application/x-compress", "z");
                _mimeTypeToExt.Add("application/x-compressed", "tgz");
                _mimeTypeToExt.Add("application/x-cpio", "cpio");
                _mimeTypeToExt.Add("application/x-csh", "csh");
                _mimeTypeToExt.Add("application/x-director", "dir");
                _mimeTypeToExt.Add("application/x-dvi", "dvi");
                _mimeTypeToExt.Add("application/x-gtar", "gtar");
                _mimeTypeToExt.Add("application/x-gzip", "gz");
                _mimeTypeToExt.Add("application/x-hdf", "hdf");
                _mimeTypeToExt.Add("application/x-internet-signup", "isp");
                _mimeTypeToExt.Add("application/x-iphone", "iii");
                _mimeTypeToExt.Add("application/x-javascript", "js");
                _mimeTypeToExt.Add("application/x-latex", "latex");
                _mimeTypeToExt.Add("application/x-msaccess", "mdb");
                _mimeTypeToExt.Add("application/x-mscardfile", "crd");
                _mimeTypeToExt.Add("application/x-msclip", "clp");
                _mimeTypeToExt.Add("application/x-msdownload", "dll");
                _mimeTypeToExt.Add("application/x-msmediaview", "mvb");
                _mimeTypeToExt.Add("application/x-msmetafile", "wmf");
                _mimeTypeToExt.Add("application/x-msmoney", "mny");
                _mimeTypeToExt.Add("application/x-mspublisher", "pub");
                _mimeTypeToExt.Add("application/x-msschedule", "scd");
                _mimeTypeToExt.Add("application/x-msterminal", "trm");
                _mimeTypeToExt.Add("application/x-mswrite", "wri");
                _mimeTypeToExt.Add("application/x-netcdf", "cdf");
                _mimeTypeToExt.Add("application/x-perfmon", "pmw");
                _mimeTypeToExt.Add("application/x-pkcs12", "p12");
                _mimeTypeToExt.Add("application/x-pkcs7-certificates", "p7b");
                _mimeTypeToExt.Add("application/x-pkcs7-mime", "p7m");
                _mimeTypeToExt.Add("application/x-pkcs7-signature", "p7s");
                _mimeTypeToExt.Add("application/x-sh", "sh");
                _mimeTypeToExt.Add("application/x-shar", "shar");
                _mimeTypeToExt.Add("application/x-shockwave-flash", "swf");
                _mimeTypeToExt.Add("application/x-stuffit", "sit");
                _mimeTypeToExt.Add("application/x-sv4cpio", "sv4cpio");
                _mimeTypeToExt.Add("application/x-sv4crc", "sv4crc");
                _mimeTypeToExt.Add("application/x-tar", "tar");
                _mimeTypeToExt.Add("application/x-tcl", "tcl");
                _mimeTypeToExt.Add("application/x-tex", "tex");
                _mimeTypeToExt.Add("application/x-texinfo", "texinfo");
                _mimeTypeToExt.Add("application/x-troff", "roff");
                _mimeTypeToExt.Add("application/x-troff-man", "man");
                _mimeTypeToExt.Add("application/x-troff-me", "me");
                _mimeTypeToExt.Add("application/x-troff-ms", "ms");
                _mimeTypeToExt.Add("application/x-ustar", "ustar");
                _mimeTypeToExt.Add("application/x-wais-source", "src");
                _mimeTypeToExt.Add("application/x-x509-ca-cert", "crt");
                _mimeTypeToExt.Add("application/ynd.ms-pkipko", "pko");
                _mimeTypeToExt.Add("application/zip", "zip");
                _mimeTypeToExt.Add("audio/basic", "au");
                _mimeTypeToExt.Add("audio/mid", "mid");
                _mimeTypeToExt.Add("audio/mpeg", "mp3");
                _mimeTypeToExt.Add("audio/x-aiff", "aif");
                _mimeTypeToExt.Add("audio/x-mpegurl", "m3u");
                _mimeTypeToExt.Add("audio/x-pn-realaudio", "ra");
                _mimeTypeToExt.Add("audio/x-wav", "wav");
                _mimeTypeToExt.Add("image/bmp", "bmp");
                _mimeTypeToExt.Add("image/cis-cod", "cod");
                _mimeTypeToExt.Add("image/gif", "gif");
                _mimeTypeToExt.Add("image/ief", "ief");
                _mimeTypeToExt.Add("image/jpeg", "jpeg");
                _mimeTypeToExt.Add("image/pipeg", "jfif");
                _mimeTypeToExt.Add("image/svg+xml", "svg");
                _mimeTypeToExt.Add("image/tiff", "tif");
                _mimeTypeToExt.Add("image/x-cmu-raster", "ras");
                _mimeTypeToExt.Add("image/x-cmx", "cmx");
                _mimeTypeToExt.Add("image/x-icon", "ico");
                _mimeTypeToExt.Add("image/x-portable-anymap", "pnm");
                _mimeTypeToExt.Add("image/x-portable-bitmap", "pbm");
                _mimeTypeToExt.Add("image/x-portable-graymap", "pgm");
                _mimeTypeToExt.Add("image/x-portable-pixmap", "ppm");
                _mimeTypeToExt.Add("image/x-rgb", "rgb");
                _mimeTypeToExt.Add("image/x-xbitmap", "xbm");
                _mimeTypeToExt.Add("image/x-xpixmap", "xpm");
                _mimeTypeToExt.Add("image/x-xwindowdump", "xwd");
                // Embedded messages reach SaveAttachmentsTo as MessagePart and take their .eml
                // name from GetFileNameFromAttachedMessage, so this entry only affects MimePart
                // parts of this type.
                _mimeTypeToExt.Add("message/rfc822", "mht");
                _mimeTypeToExt.Add("text/css", "css");
                _mimeTypeToExt.Add("text/h323", "323");
                _mimeTypeToExt.Add("text/html", "html");
                _mimeTypeToExt.Add("text/iuls", "uls");
                _mimeTypeToExt.Add("text/plain", "txt");
                _mimeTypeToExt.Add("text/richtext", "rtx");
                _mimeTypeToExt.Add("text/scriptlet", "sct");
                _mimeTypeToExt.Add("text/tab-separated-values", "tsv");
                _mimeTypeToExt.Add("text/webviewhtml", "htt");
                _mimeTypeToExt.Add("text/x-component", "htc");
                _mimeTypeToExt.Add("text/x-setext", "etx");
                _mimeTypeToExt.Add("text/x-vcard", "vcf");
                _mimeTypeToExt.Add("video/mpeg", "mpeg");
                _mimeTypeToExt.Add("video/quicktime", "mov");
                _mimeTypeToExt.Add("video/x-la-asf", "lsf");
                _mimeTypeToExt.Add("video/x-ms-asf", "asf");
                _mimeTypeToExt.Add("video/x-msvideo", "avi");
                _mimeTypeToExt.Add("video/x-sgi-movie", "movie");
                _mimeTypeToExt.Add("x-world/x-vrml", "vrml");
            }
        }

        #endregion

        #region  instance methods

        public string FormatHtmlReplyBody(string textFrom = "From", string textDate = "Date",
            string textTo = "To",
            string textCc = "CC", string textSubject = "Subject")
        {
            // A message without an HTML body gives an empty string instead of reaching the null
            // check in the overload.
            if (HtmlText == null)
            {
                return "";
            }
            return FormatHtmlReplyBody(HtmlText, textFrom, textDate, textTo, textCc, textSubject);
        }

        /// <summary>
        ///     Formats a html mail text with additional header lines.
        ///     The header lines can be translated by providing the 
        ///     localized texts.
        /// </summary>
        /// <param name="originalText">Text inside body of mail</param>
        /// <param name="textFrom">Translated text for 'from'.</param>
        /// <param name="textDate">Translated text for 'date'.</param>
        /// <param name="textTo">Translated text for 'to'</param>
        /// <param name="textCc">Translated text for 'cc'</param>
        /// <param name="textSubject">Translated text for 'subject'</param>
        /// <returns>Returns the html-formatted 'body' of the eMail</returns>
        public string FormatHtmlReplyBody([NotNull] string originalText, string textFrom = "From",
            string textDate = "Date", string textTo = "To",
            string textCc = "CC", string textSubject = "Subject")
        {
            if (originalText == null)
            {
                throw new ArgumentNullException("originalText");
            }
            // The capacity is only a starting size; the builder grows as the header block is
            // added.
            var sb = new StringBuilder(originalText.Length + 80);
            // Find begin of body or html tag, so that
            // we can insert the header information after this point.
            int bodyStartTagBeginIndex = originalText.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
            if (bodyStartTagBeginIndex < 0)
            {
                bodyStartTagBeginIndex = originalText.IndexOf("<html", StringComparison.OrdinalIgnoreCase);
            }
            // The header block goes right after the '>' that closes the body tag, or the html tag
            // if there is no body tag. Example: in <html><body class=x>Hi</body></html>, "<body"
            // is found at 6 and its '>' at 19, so 20 characters are copied, then the header block,
            // then Hi</body></html>.
            if (bodyStartTagBeginIndex >= 0)
            {
                bodyStartTagBeginIndex = originalText.IndexOf(">", bodyStartTagBeginIndex);
            }
            else
            {
                bodyStartTagBeginIndex = -1;
            }
            // With no tag, or no '>' after it, the index is -1. Zero characters are copied first,
            // so the header block comes before the whole text.
            sb.Append(originalText, 0, bodyStartTagBeginIndex + 1);
            sb.Append(
                "<div style='border:none;border-top:solid #E1E1E1 1.0pt;padding:3.0pt 0cm 0cm 0cm'><font face=\"Tahoma\" size=\"2\">");

            if (_message.From.Count > 0)
            {
                // Addresses go through FormatInetAddressListHtml, which HTML-encodes them. The
                // subject further down is encoded too.
                sb.AppendFormat("<b> {0}</b>:&nbsp;{1}<br/>", textFrom, FormatInetAddressListHtml(_message.From));
            }
            // The date line is left out when Date equals the default DateTimeOffset.
            if (_message.Date != default(DateTimeOffset))
            {
                // The date is converted to local time and written with the culture's full date and
                // time pattern F.
                sb.AppendFormat("<b> {0}</b>:&nbsp;{1:F}<br/>", textDate, Message.Date.LocalDateTime);
            }
            if (_message.To.Count > 0)
            {
                sb.AppendFormat("<b> {0}</b>:&nbsp;{1}<br/>", textTo, FormatInetAddressListHtml(_message.To));
            }
            if (_message.Cc.Count > 0)
            {
                sb.AppendFormat("<b> {0}</b>:&nbsp;{1}<br/>", textCc, FormatInetAddressListHtml(_message.Cc));
            }
            if (!string.IsNullOrEmpty(_message.Subject))
            {
                sb.AppendFormat("<b> {0}</b>:&nbsp;{1}<br/>", textSubject,
                    System.Net.WebUtility.HtmlEncode(Message.Subject));
            }
            // Insert or original html-body and remaining data
            sb.Append(originalText, bodyStartTagBeginIndex + 1,
                originalText.Length - bodyStartTagBeginIndex - 1);
            return sb.ToString();
        }

        /// <summary>
        ///     Erzeugt einen Textrepresentation einer Mail Liste.
        ///     Die Elemente werden jeweils mit einem Semikolon getrennt und
        ///     enthalten wenn vorhanden auch die Anzeige-Namen der Email-Adressen.
        /// </summary>
        /// <param name="list">Mime Address-Liste</param>
        /// <param name="startIndex">Begin mit diesem Index</param>
        /// <param name="count">Maximale Anzahl an Entries welche betrachtet werden.</param>
        /// <param name="excludeAddresses">Liste von Email Adressen die nicht mit aufgenommen werden sollen.</param>
        /// <returns>Text für die übergebene Adresslist</returns>
        public string FormatInetAddressList([NotNull] InternetAddressList list, int startIndex, int count,
            ICollection<string> excludeAddresses = null)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // startIndex may equal list.Count, which gives an empty string. count is not
            // range-checked; endIndex is clamped to the list length instead.
            if (startIndex < 0 || startIndex > list.Count)
            {
                throw new ArgumentOutOfRangeException("startIndex",
                    string.Format("startIndex must be between 0 and {0}, but is {1}", list.Count, startIndex));
            }
            var sb = new StringBuilder();
            // Example: with 5 entries, startIndex 3 and count 10, endIndex is 5, so entries 3 and
            // 4 are listed. A negative count makes endIndex smaller than startIndex, so nothing is
            // listed.
            int endIndex = Math.Min(list.Count, startIndex + count);
            // first turns true once an entry has been written. "; " is therefore only written
            // between entries, even when excluded entries were skipped before them.
            bool first = false;
            for (int i = startIndex; i < endIndex; i++)
            {
                if (excludeAddresses != null)
                {
                    // Only MailboxAddress entries are compared, using their bare address, so group
                    // addresses are never excluded. The collection's own Contains decides whether
                    // case matters.
                    var ma = list[i] as MailboxAddress;
                    if (ma != null && excludeAddresses.Contains(ma.Address))
                    {
                        continue;
                    }
                }
                if (first)
                {
                    sb.Append("; ");
                }
                sb.Append(list[i]);
                first = true;
            }

            return sb.ToString();
        }

        /// <summary>
        ///     Erzeugt einen Textrepresentation einer Mail Liste.
        ///     Die Elemente werden jeweils mit einem Semikolon getrennt und
        ///     enthalten wenn vorhanden auch die Anzeige-Namen der Email-Adressen.
        /// </summary>
        /// <param name="list">Mime Address-Liste</param>
        /// <param name="excludeAddresses">Liste von Email Adressen die nicht mit aufgenommen werden sollen.</param>
        /// <returns>Text für die übergebene Adresslist</returns>
        public string FormatInetAddressList(MailAddressList list, ICollection<string> excludeAddresses = null)
        {
            // Passes -1 as count, and the MailAddressList overload below turns that into the full
            // list length.
            return FormatInetAddressList(list, 0, -1, excludeAddresses);
        }

        /// <summary>
        ///     Erzeugt einen Textrepresentation einer Mail Liste.
        ///     Die Elemente werden jeweils mit einem Semikolon getrennt und
        ///     enthalten wenn vorhanden auch die Anzeige-Namen der Email-Adressen.
        /// </summary>
        /// <param name="list">Auswahl der Adressen</param>
        /// <param name="startIndex">Begin mit diesem Index</param>
        /// <param name="count">Maximale Anzahl an Entries welche betrachtet werden.</param>
        /// <param name="excludeAddresses">Liste von Email Adressen die nicht mit aufgenommen werden sollen.</param>
        /// <returns>Text für die übergebene Adresslist</returns>
        public string FormatInetAddressList(MailAddressList list, int startIndex, int count,
            ICollection<string> excludeAddresses = null)
        {
            InternetAddressList addressList;
            switch (list)
            {
                case MailAddressList.From:
                {
                    addressList = _message.From;
                    break;
                }
                case MailAddressList.To:
                {
                    addressList = _message.To;
                    break;
                }
                case MailAddressList.Cc:
                {
                    addressList = _message.Cc;
                    break;
                }
                case MailAddressList.Bcc:
                {
                    addressList = _message.Bcc;
                    break;
                }
                default:
                    // Any value other than the four handled members throws.
                    throw new ArgumentOutOfRangeException("list", list, null);
            }
            if (addressList == null)
            {
                return "";
            }
            // -1 means all entries. Other negative counts are passed on unchanged and produce an
            // empty string.
            if (count == -1)
            {
                count = addressList.Count;
            }
            return FormatInetAddressList(addressList, startIndex, count, excludeAddresses);
        }

        /// <summary>
        ///     Formatiert eine Liste von PEC-Addressen als Html.
        ///     Für MailBoxAddressen wird ein Hyperlink erstellt, für Group-Addressen nur der anzuzeigende
        ///     Text (Name).
        /// </summary>
        /// <param name="list">Zu formatierende Liste von Addressen.</param>
        /// <returns>Formatierter Text als Html.</returns>
        public string FormatInetAddressListHtml(InternetAddressList list)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                InternetAddress address = list[i];
                var mailbox = address as MailboxAddress;
                // Mailboxes become mailto links showing the display name, or the address when the
                // name is null. Other entries, such as groups, show only their encoded name.
                if (mailbox != null)
                {
                    sb.AppendFormat("<a href=\"mailto:{0}\">{1}</a>",
                        System.Net.WebUtility.HtmlEncode(mailbox.Address),
                        System.Net.WebUtility.HtmlEncode(mailbox.Name ?? mailbox.Address));
                }
                else if (address != null)
                {
                    sb.Append(System.Net.WebUtility.HtmlEncode(address.Name));
                }
                // Entries are separated by ';' with no space. The separator is written even after
                // a null entry, so there is always one separator fewer than there are entries.
                if (i < list.Count - 1)
                {
                    sb.Append(';');
                }
            }
            return sb.ToString();
        }

        public string FormatTextReplyBody(string textFrom = "From", string textDate = "Date", string textTo = "To",
            string textCc = "CC", string textSubject = "Subject")
        {
            // The text comes from the extractor's plain body. It is placed after a separator made
            // of a blank line and 50 dashes, followed by the header lines.
            string originalText = PlainText;
            var sb = new StringBuilder(originalText.Length + 50);

            sb.AppendLine().Append('-', 50).AppendLine();
            if (_message.From.Count > 0)
            {
                // Address lists print through InternetAddressList.ToString, so names and addresses
                // appear as MimeKit formats them.
                string line = string.Format("{0}: {1}", textFrom, _message.From);
                sb.AppendLine(line);
            }
            if (_message.Date != default(DateTimeOffset))
            {
                // Unlike the HTML variant, the date keeps the message's own offset instead of
                // being converted to local time.
                string line = string.Format("{0}: {1:F}", textDate, _message.Date);
                sb.AppendLine(line);
            }
            if (_message.To.Count > 0)
            {
                string line = string.Format("{0}: {1}", textTo, _message.To);
                sb.AppendLine(line);
            }
            if (_message.Cc.Count > 0)
            {
                string line = string.Format("{0}: {1}", textCc, _message.Cc);
                sb.AppendLine(line);
            }
            if (!string.IsNullOrEmpty(_message.Subject))
            {
                string line = string.Format("{0}: {1}", textSubject, _message.Subject);
                sb.AppendLine(line);
            }
            // A blank line separates the header lines from the quoted text.
            sb.AppendLine();
            sb.Append(originalText);

            return sb.ToString();
        }

        //	Saves attachments to the given path.
        public IList<string> SaveAttachmentsTo(string path)
        {
            var resultList = new List<string>();
            // Regular parts are saved first. GetValidPath gives each one a unique path and throws
            // if the directory does not exist. DecodeTo removes the transfer encoding before the
            // bytes are written.
            foreach (MimePart attachment in FullAttachments)
            {
                // "noFilenameFound" is only the fallback, and GetFileNameFromAttachment may still
                // append an extension to it from the part's MIME type.
                var filename = GetValidPath(path, GetFileNameFromAttachment(attachment, "noFilenameFound"));
                // filename is passed by ref, so the list records whatever name the call leaves in
                // it.
                using (FileStream fileStream = FileUtils.CreateFileAuto(ref filename))
                {
                    attachment.Content.DecodeTo(fileStream);
                    resultList.Add(filename);
                }
            }
            foreach (MessagePart attachment in AttachedMessages)
            {
                if (attachment == null)
                {
                    continue;
                }
                string filename = GetValidPath(path, GetFileNameFromAttachedMessage(attachment, "noFilenameFound.eml"));
                using (FileStream fileStream = FileUtils.CreateFileAuto(ref filename))
                {
                    // Embedded messages are written whole in MIME form with WriteTo, not decoded.
                    attachment.Message.WriteTo(fileStream);
                    resultList.Add(filename);
                }
            }
            // Paths come back in save order: regular parts first, then embedded messages.
            return resultList;
        }

        /// <summary>
        ///     Speichert den HtmlBody in der angegebenen Datei.
        /// </summary>
        public void SaveStrippedMessageTo(string path)
        {
            string htmlBody = InfoExtractor.HtmlBody;
            // File.Create replaces any existing file. StreamWriter writes UTF-8, and WriteLine
            // adds a trailing line break.
            using (FileStream writeStream = File.Create(path))
            using (var writer = new StreamWriter(writeStream))
            {
                writer.WriteLine(htmlBody);
            }
        }

        private void CheckStatus()
        {
            if (_message == null)
            {
                throw new InvalidOperationException("you need to open the email first!");
            }
        }

        private void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // The extractor is disposed only if it was ever created, and the flag stops a
                // second disposal.
                _infoExtractor?.Dispose();
                _disposed = true;
            }
        }

        private void VerifyNotDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(string.Format("An object of type {0} was used but is already disposed.",
                    GetType()));
            }
        }

        #endregion
    }
}
