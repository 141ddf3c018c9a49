using DeviceSD3.BL;
using Frame;
using Xunit;

namespace DeviceSD3.Tests
{
    public class StartTests
    {
        [Fact]
        public void ServerDeviceStarts()
        {
            using (var device = SD3Dtm.StartServerDevice(1033, new OfflineDataSet()))
            {
                Assert.NotNull(device);
            }
        }
    }
}
