using Obsalin.NETClient.StaticData;
using Xunit;

namespace Obsalin.Tests.StaticData
{
    public class MessagesTests
    {
        [Fact]
        public void AccessorReturnsItsTextThroughTheResourceManager()
        {
            Assert.Equal("Connect to OBSALIN archive", Messages.ConnectButtonToolTip);
            Assert.Equal(Messages.ConnectButtonToolTip, Messages.ResourceManager.GetString("ConnectButtonToolTip"));
        }
    }
}
