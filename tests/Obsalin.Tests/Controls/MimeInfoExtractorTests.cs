/*
 * Builds small mails with MimeKit, writes each to an in-memory stream and reads it back through
 * SimpleEmlReader, which gets a fresh folder for the files it extracts. The tests check the plain
 * and HTML bodies, how inline images referenced by cid are rewritten to file URIs, how attachments
 * are split into full and inline ones, and that the extracted files are gone once the reader is
 * disposed.
 */
using System;
using System.IO;
using System.Linq;
using MimeKit;
using Obsalin.NETClient.Controls.Common.Helpers;
using Xunit;

namespace Obsalin.Tests.Controls
{
    // Reading .eml mails: bodies and attachments as MimeInfoExtractor collects them for SimpleEmlReader.
    public class MimeInfoExtractorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder; the GUID
        /// keeps parallel runs from sharing one.
        /// </summary>
        readonly string tempDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-eml-" + Guid.NewGuid())).FullName;

        public void Dispose()
        {
            // The delete is recursive, so it also removes anything the reader left behind in the
            // folder.
            Directory.Delete(tempDir, true);
        }

        static Stream Eml(MimeEntity body)
        {
            var message = new MimeMessage();
            message.From.Add(new MailboxAddress("Alice", "alice@example.com"));
            message.To.Add(new MailboxAddress("Bob", "bob@example.com"));
            message.Subject = "Offer";
            message.Body = body;
            var stream = new MemoryStream();
            message.WriteTo(stream);
            // The stream is rewound after writing; otherwise the reader would start at the end and
            // find no message.
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void ReadsBodiesAndAttachmentsAndShowsRelatedImagesFromFiles()
        {
            var builder = new BodyBuilder { TextBody = "See the offer.", HtmlBody = "<p>See <img src=\"cid:logo@offer\"></p>" };
            // The image's content id equals the cid in the HTML body, and its disposition is
            // inline, so the reader treats it as a related image rather than a full attachment.
            var image = builder.LinkedResources.Add("logo.png", new byte[] { 1, 2, 3 }, new ContentType("image", "png"));
            image.ContentId = "logo@offer";
            image.ContentDisposition = new ContentDisposition(ContentDisposition.Inline);
            builder.Attachments.Add("offer.pdf", new byte[] { 4, 5 }, new ContentType("application", "pdf"));

            using (var reader = new SimpleEmlReader(Eml(builder.ToMessageBody()), tempDir))
            {
                Assert.Equal("See the offer.", reader.PlainText.Trim());
                Assert.Contains("cid:logo@offer", reader.OriginalHtmlBody);
                Assert.DoesNotContain("cid:", reader.HtmlText);

                // Single() also proves that only the image was written to the folder and the PDF
                // attachment was not.
                var savedImage = Directory.GetFiles(tempDir).Single();
                Assert.Contains(new Uri(savedImage).AbsoluteUri, reader.HtmlText);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(savedImage));

                Assert.Equal(new[] { "offer.pdf" }, reader.FullAttachments.Select(a => a.FileName));
                Assert.Equal(new[] { "logo.png" }, reader.InlineAttachments.Select(a => a.FileName));
            }
            // Disposing the reader has removed the image file it saved.
            Assert.Empty(Directory.GetFiles(tempDir));
        }

        [Fact]
        public void PlainMailGetsItsTextAsHtml()
        {
            // The angle brackets and ampersand in the plain text show whether the HTML made from
            // it is escaped.
            using (var reader = new SimpleEmlReader(Eml(new TextPart("plain") { Text = "Dear Bob,\n<price> & terms" }), tempDir))
            {
                Assert.Null(reader.OriginalHtmlBody);
                Assert.Contains("&lt;price&gt; &amp; terms", reader.HtmlText);
                Assert.Empty(reader.Attachments);
            }
        }
    }
}
