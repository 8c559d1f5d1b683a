/*
 * Tests two side files read from disk. EswFile reads OBJID and USER from its GENERAL section and
 * refuses a path without the .esw extension. Es8File reads OBJID and DOCID and can add an initial
 * hash that a new reader of the same file sees. Each test writes into its own temp directory,
 * which Dispose removes.
 */
using System;
using System.IO;
using Obsalin.NETClient.Common.IndexServerFW.Common;
using Obsalin.NETClient.Common.IndexServerFW.Utils;
using Xunit;

namespace Obsalin.Tests.Common
{
    public class SideFilesTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "obsalin-tests-" + Guid.NewGuid())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void EswFileReadsObjectAndUserIdAndRejectsOtherExtensions()
        {
            var path = Path.Combine(dir, "doc.esw");
            // Lines end in a bare \n here, while EswFileTests uses \r\n, so both endings are
            // covered.
            File.WriteAllText(path, "[GENERAL]\nOBJID=4711\nUSER=12\n");
            var esw = new EswFile(path);
            Assert.Equal(4711, esw.ObjectId);
            Assert.Equal(12, esw.UserId);

            var other = Path.Combine(dir, "doc.txt");
            File.WriteAllText(other, "[GENERAL]\nOBJID=1\n");
            // The same content under a .txt name throws InvalidOperationException, so the
            // extension is checked, not only the content.
            Assert.Throws<InvalidOperationException>(() => new EswFile(other));
        }

        [Fact]
        public void Es8FileInitialHashRoundTrip()
        {
            var path = Path.Combine(dir, "doc.docx.es8");
            File.WriteAllText(path, "OBJID=42\nDOCID=7\n");
            var es8 = new Es8File(path);
            Assert.Equal("42", es8.ObjId);
            Assert.Equal("7", es8.DocId);

            // AddInitialHash returns true and writes the hash into the file itself. A second
            // Es8File on the same path reads the hash, and OBJID is unchanged.
            Assert.True(es8.AddInitialHash("abc123"));
            var reread = new Es8File(path);
            Assert.Equal("abc123", reread.InitalHash);
            Assert.Equal("42", reread.ObjId);
        }

        [Fact]
        public void Es8FileKeepsTheLatestInitialHash()
        {
            var path = Path.Combine(dir, "doc.xlsx.es8");
            File.WriteAllText(path, "OBJID=42\nDOCID=7\n");
            var es8 = new Es8File(path);

            Assert.True(es8.AddInitialHash("abc123"));
            // After two calls, a new reader sees the later hash.
            Assert.True(es8.AddInitialHash("def456"));
            Assert.Equal("def456", new Es8File(path).InitalHash);
        }
    }
}
