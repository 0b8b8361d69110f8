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
    }
}
