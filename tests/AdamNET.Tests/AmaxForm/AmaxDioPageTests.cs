/*
 * Tests the DO and DI pages of single-module couplers served by AmaxLibTests.FakeCoupler. Coupler
 * builds the command-to-reply table for a coupler whose slot 0 holds the given product, and Page
 * connects, scans and creates the named page type by reflection. The fake's thread reads the same
 * dictionary, so a test can change an answer mid-test and the next command sees it. A command
 * missing from the table gets no answer and fails when its timeout runs out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AdamNET.Tests.AmaxLib;
using Advantech.Adam;
using Advantech.AmaxForm;
using Advantech.AmaxLib.Configurations.DioModuleType;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.DI;
using Xunit;

namespace AdamNET.Tests.AmaxForm
{
    /// <summary>The DI and DO pages of an AMAX-5051 and an AMAX-5056 in a coupler's slot 0, through the shipped module description.</summary>
    public class AmaxDioPageTests
    {
        // The replies of a coupler with the given module in slot 0, and more command/reply pairs.
        private static Dictionary<string, string> Coupler(string productCode, params string[] more)
        {
            // These fixed answers already end in "\r", and each PDO read returns one zero byte.
            var replies = new Dictionary<string, string>
            {
                { "$01SN", "!0101\r" }, { "$01FIMG", "!01v1.2.9_70.1.020\r" }, { "$00SM", "!00" + productCode + "0000\r" }, { "$00SR", "!0000010001\r" },
                { "#00SS", ">000\r" }, { "#00PDOIN", ">00\0\r" }, { "#00PDOOUT", ">00\0\r" },
            };
            // The extra arguments are taken in command/reply pairs, and "\r" is added to each
            // reply. An odd count throws IndexOutOfRangeException at the last command.
            for (int i = 0; i < more.Length; i += 2)
                replies[more[i]] = more[i + 1] + "\r";
            return replies;
        }

        /// <summary>
        /// Each call builds its own scanned system, so every page talks to the fake at the given
        /// address.
        /// </summary>
        private static TabAmaxPageBase Page(string ip, string pageType, Control view)
        {
            var sys = new EcatSystem(AdamType.Amax5070);
            Assert.True(sys.AppendEsiFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EtherCatESI")));
            Assert.True(sys.Connect(ip, new[] { 1000, 1000, 1000 }));
            Assert.True(sys.RefreshSystem());
            // Module info for slot 0 of an AMAX-5070, bound to the same view the page gets.
            var info = new AmaxModuleInfoData(view, AdamType.Amax5070, 0);
            return (TabAmaxPageBase)Activator.CreateInstance(view.GetType().Assembly.GetType("Advantech.AmaxForm." + pageType), sys, 0, info, view);
        }

        [Fact]
        public void LoadingAConfigurationFailsWhenThePulseSettingsAreNotStored()
        {
            // no safety values; pulse output, every channel in DO mode; the pulse settings are not
            // written to the startup configuration
            var replies = Coupler("5056", "#00SDO800000\u0001", "?00", "$00PSM", "!0000000000", "$00PSC00M0", "!00",
                "$00PSHWTC0000000000", "!00", "$00PSLWTC0000000000", "!00", "%01MCHKPLS", "?01");
            using (new AmaxLibTests.FakeCoupler("127.0.0.93", replies))
            using (var view = new SettingAmaxDO())
            {
                TabAmaxPageBase page = Page("127.0.0.93", "TabAmaxDoPage", view);
                var config = new ModuleIOConfig { Do = new DO { DoTotal = 1, ChannelStatus = new[] { new DoChannelStatus() } } };

                // The pulse store check "%01MCHKPLS" is answered "?01", so the load must fail even
                // though each pulse write is answered "!00".
                Assert.False(page.SetConfigToDevice(ref config));
                replies["%01MCHKPLS"] = "!01\r";
                Assert.True(page.SetConfigToDevice(ref config));
            }
        }

        [Fact]
        public void PollingFailsWhenTheOutputsCannotBeRead()
        {
            var replies = Coupler("5056", "#00SDO800000\u0001", "?00", "$00PSM", "?00");   // no safety values, no pulse output
            using (new AmaxLibTests.FakeCoupler("127.0.0.95", replies))
            using (var view = new SettingAmaxDO())
            {
                TabAmaxPageBase page = Page("127.0.0.95", "TabAmaxDoPage", view);
                Assert.True(page.RefreshData());
                // After one successful poll, failing only the output image read turns the next
                // RefreshData to false.
                replies["#00PDOOUT"] = "?00\r";
                Assert.False(page.RefreshData());
            }
        }

        [Fact]
        public void LoadingAConfigurationFailsWhenTheFilterIsNotSet()
        {
            // the coupler refuses object writes (its topology query fails); the counter settings
            // are written and stored
            var replies = Coupler("5051", "#00SDO800000\u0001", ">00\0", "$00DIM", "!0000000000", "$01GTS", "?01", "$00DIM0C00", "!00",
                "$00DCNTMVC0000000000", "!00", "$00CSPVC0000000000", "!00", "%01MCHKDIF", "!01");
            using (new AmaxLibTests.FakeCoupler("127.0.0.94", replies))
            using (var view = new SettingAmaxDI())
            {
                TabAmaxPageBase page = Page("127.0.0.94", "TabAmaxDiPage", view);
                var config = new ModuleIOConfig { Di = new DI { DiTotal = 1, CntSetting = new[] { new DiCntSetting() } } };

                // The result must be false even though each listed counter write and the
                // "%01MCHKDIF" check are answered with success.
                Assert.False(page.SetConfigToDevice(ref config));
            }
        }
    }
}
