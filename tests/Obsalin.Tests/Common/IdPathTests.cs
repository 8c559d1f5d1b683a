/*
 * Tests IdPath, an ordered list of object ids. ToString prints the ids separated by ¶ with a
 * leading ¶, and the "h" format prints them separated by slashes in hexadecimal. Parse skips empty
 * segments and rejects non-numeric ones with FormatException, while TryParse returns false for the
 * same input.
 */
using System;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Helpers.Archive;
using Xunit;

namespace Obsalin.Tests.Common
{
    public class IdPathTests
    {
        [Fact]
        public void FormatsAndParsesBackToTheSameIds()
        {
            var path = new IdPath(1, 5, 26);
            Assert.Equal("¶1¶5¶26", path.ToString());
            // 26 is 1a in hexadecimal.
            Assert.Equal("/1/5/1a", path.ToString("h", null));
            // The doubled separator and the missing leading ¶ still parse to the same three ids.
            Assert.Equal(path, IdPath.Parse("1¶¶5¶26"));
            Assert.Throws<FormatException>(() => IdPath.Parse("1¶x"));
            Assert.False(IdPath.TryParse("1¶x", out _));
        }

        [Fact]
        public void AppendsRelativePathsAndArcPathsButNotAbsolutePaths()
        {
            var arcPath = new ArcPath { path = new[] { new IdName { id = 7 }, new IdName { id = 8 } } };
            Assert.Equal(new IdPath(1, 5, 7, 8), new IdPath(1, 5).Append(new IdPath(7, 8)));
            Assert.Equal(new IdPath(1, 7, 8), new IdPath(1).Append(arcPath));
            Assert.Equal(new IdPath(7, 8), IdPath.FromArcPath(arcPath));
            // A path that starts at id 1 cannot be appended and throws ArgumentException, while
            // relative paths and ArcPath ids are added at the end.
            Assert.Throws<ArgumentException>(() => new IdPath(1, 5).Append(new IdPath(1, 7)));
        }

        [Fact]
        public void SubpathAndIndexOf()
        {
            // Because 5 appears twice, IndexOf returns its first position, 1. Subpath(1, 2) takes
            // two ids from position 1, and Subpath(4) starts past the last index, 3.
            var path = new IdPath(1, 5, 5, 12);
            Assert.Equal(new IdPath(5, 5), path.Subpath(1, 2));
            Assert.Equal(1, path.IndexOf(5));
            Assert.Equal(-1, path.IndexOf(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => path.Subpath(4));
            Assert.True(IdPath.Empty.IsEmpty);
        }
    }
}
