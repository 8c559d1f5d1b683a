/*
 * Tests CheckOutDocumentsSourcesRegistry, which holds custom check-out directories and looks them
 * up by id, by path and by name. Path and name lookups ignore case. A source that clashes with a
 * stored one on any of the three is rejected with an ArgumentException whose message names the
 * clash. Removal goes by id alone, and a disposed registry throws ObjectDisposedException on Add.
 */
using System;
using Obsalin.NETClient.Common.CheckOut.DocumentSources;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.StaticData;
using Xunit;

namespace Obsalin.Tests.Common
{
    public class CheckOutDocumentsSourcesRegistryTests
    {
        /// <summary>
        /// xUnit creates a fresh instance for every test, so each test starts with an empty
        /// registry and a source with a new id.
        /// </summary>
        readonly CheckOutDocumentsSourcesRegistry registry = new CheckOutDocumentsSourcesRegistry();
        readonly CustomCheckedOutDocumentsSourceDescriptor source = new CustomCheckedOutDocumentsSourceDescriptor(Guid.NewGuid(), "Work", @"C:\Work");

        /// <summary>
        /// Builds another source with a fresh id unless one is given, so a test can make it clash
        /// on exactly one field.
        /// </summary>
        static CustomCheckedOutDocumentsSourceDescriptor Other(string name, string path, Guid? id = null) =>
            new CustomCheckedOutDocumentsSourceDescriptor(id ?? Guid.NewGuid(), name, path);

        [Fact]
        public void AddedSourceIsFoundByIdPathAndNameIgnoringCase()
        {
            registry.Add(source);

            Assert.Same(source, registry.GetSource(source.SourceId));
            // Both the drive letter and the folder name differ in case from the stored path and
            // still match.
            Assert.True(registry.ExistsSourcePath(@"c:\WORK"));
            Assert.True(registry.ExistsSourceName("work"));
            // Contains also matches on the path: a different id and name with the same path count
            // as already present.
            Assert.True(registry.Contains(Other("Else", @"C:\Work")));
            Assert.Single(registry.CheckedOutDocumentsSources);
        }

        [Fact]
        public void AddRejectsDuplicateIdPathAndName()
        {
            registry.Add(source);

            // Each Add below matches the stored source in only one of id, path and name, so each
            // expected message shows which check fired.
            Assert.Equal(Messages.CheckOutDirectoryWithGivenIDAlreadyExists, Assert.Throws<ArgumentException>(() => registry.Add(Other("X", "Y", source.SourceId))).Message);
            Assert.Equal(Messages.CheckOutDirectoryWithTheSamePathIsAlreadyDefined, Assert.Throws<ArgumentException>(() => registry.Add(Other("X", @"C:\work"))).Message);
            Assert.Equal(Messages.CheckOutDirectoryWithTheSameNameIsAlreadyDefined, Assert.Throws<ArgumentException>(() => registry.Add(Other("WORK", @"D:\Other"))).Message);
        }

        [Fact]
        public void RemoveDropsSourceFromAllLookups()
        {
            registry.Add(source);
            // Only the id matches the stored source, yet every lookup loses it afterwards, so
            // removal is keyed on the id.
            registry.Remove(Other("renamed", "elsewhere", source.SourceId));

            Assert.Null(registry.GetSource(source.SourceId));
            Assert.False(registry.ExistsSourcePath(source.Path));
            Assert.False(registry.ExistsSourceName(source.Name));
            Assert.Empty(registry.CheckedOutDocumentsSources);
        }

        [Fact]
        public void DisposedRegistryThrows()
        {
            registry.Dispose();
            Assert.Throws<ObjectDisposedException>(() => registry.Add(source));
        }
    }
}
