/*
 * Checks that the IP-to-subnet map keeps only the last mask added for an address, and returns null
 * for an unknown address and after Clear.
 */
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class IpSubnetMapTests
    {
        [Fact]
        public void LastMaskForAnAddressWinsAndClearEmptiesTheMap()
        {
            var map = new IpSubnetMap();
            map.AddMapping("10.0.0.5", "255.0.0.0");
            map.AddMapping("10.0.0.5", "255.255.255.0");

            Assert.Equal("255.255.255.0", map.GetSubnetMask("10.0.0.5"));
            Assert.Null(map.GetSubnetMask("10.0.0.6"));

            map.Clear();
            Assert.Null(map.GetSubnetMask("10.0.0.5"));
        }
    }
}
