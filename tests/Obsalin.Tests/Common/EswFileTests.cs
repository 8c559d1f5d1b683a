/*
 * Checks that EswFile skips the text before the first section header and any blank lines with CRLF
 * endings. OBJID is still read from GENERAL and USER from ROUTE. The temp file is deleted even
 * when an assertion fails.
 */
using System;
using System.IO;
using Obsalin.NETClient.Common.IndexServerFW.Common;
using Xunit;

namespace Obsalin.Tests.Common
{
    public class EswFileTests
    {
        [Fact]
        public void BlankLinesAndLinesBeforeTheFirstSectionAreSkipped()
        {
            var file = Path.Combine(Path.GetTempPath(), "obsalin-" + Guid.NewGuid() + ".esw");
            File.WriteAllText(file, "COMMENT\r\n[GENERAL]\r\n\r\nOBJID=4711\r\n\r\n[ROUTE]\r\nUSER=12\r\n");
            try
            {
                var esw = new EswFile(file);

                Assert.Equal(4711, esw.ObjectId);
                Assert.Equal(12, esw.UserId);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
