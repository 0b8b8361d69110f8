using System.Linq;
using System.Net;
using System.Net.Sockets;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class UtPasswordUtilityTests
    {
        [Fact]
        public void PasswordCheckWithoutPromptReportsWhyItFailed()
        {
            // An empty password is never sent, and without a prompt it is refused.
            string password = "";
            Assert.False(UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam6000, "127.0.0.1", ref password, 8, false));
            Assert.Equal("Invalid password!", UtPasswordUtility.GetLastErrorMessage());

            // Nothing listens on this machine's Modbus port: the module cannot be reached.
            password = "00000000";
            Assert.False(UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam6000, "127.0.0.1", ref password, 8, false));
            Assert.Equal("Communication failed!", UtPasswordUtility.GetLastErrorMessage());
        }

        [Fact]
        public void SixThousandModuleInEnhancedModeIsCheckedWithItsEnhancedPassword()
        {
            // The main window connects every 6000 module as Adam6000; this one is in enhanced mode
            // with a 10-character password ("$01PW2", its length, each character XOR 0x3F, in hex).
            string enhanced = "abcdef1234";
            string check = "$01PW20A" + string.Concat(enhanced.Select(c => (c ^ 0x3F).ToString("X2")));
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.74"), 1025)))
            {
                EthernetModulePagesTests.Module(udp, command => command == "$01PWE" ? "!01PWE1" : command == check ? "!01" : "?01");
                string password = enhanced;
                Assert.True(UtPasswordUtility.Tool_VerifyPassword(AdamType.Adam6000, "127.0.0.74", ref password, 8, false));
            }
        }
    }
}
