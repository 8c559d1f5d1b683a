using Obsalin.NETClient.Word2016;
using Xunit;

namespace Obsalin.Tests.Word2016
{
    // The Word add-in's module and its version gate.
    public class WordAddinTests
    {
        // Where no Office program runs, the version is outside the gate: the module stays inert, and raising AddinInitialize
        // runs nothing. Run by the host example as Word 2016, the module integrates its ribbon.
        [Fact]
        public void AModuleOutsideItsVersionGateStaysInertAndOneInsideItIntegratesItsRibbon()
        {
            Assert.True(AddinArchive.StaysInert(typeof(AddinModule)));
            Assert.Equal(0, AddinArchive.RunHostExample("Word"));
        }
    }
}
