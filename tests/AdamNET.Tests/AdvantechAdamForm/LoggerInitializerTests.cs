/*
 * Checks that the NLog configuration is found beside the program. The working folder is moved to
 * the temp folder first and restored afterwards, so a lookup relative to it would miss the logfile
 * target.
 */
using System.IO;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class LoggerInitializerTests
    {
        [Fact]
        public void ReadsTheNLogConfigBesideTheProgramWhateverTheWorkingFolder()
        {
            string old = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try
            {
                LoggerInitializer.NLogInit();
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
            }
            Assert.NotNull(NLog.LogManager.Configuration.FindTargetByName("logfile"));
        }
    }
}
