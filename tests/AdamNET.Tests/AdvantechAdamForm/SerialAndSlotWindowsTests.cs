using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;
using AnsweringCom = AdamNET.Tests.MainProgram.WsnAndRfidTests.AnsweringCom;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class SerialAndSlotWindowsTests
    {
        private static StatusStrip NewStatusStrip()
        {
            var strip = new StatusStrip();
            strip.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            return strip;
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static void Invoke(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        // A 4055's counter node (tag 203) opens its DI 3, which counts, with its filter widths filled.
        [Fact]
        public void SerialCounterNodeOpensItsInputWithCountAndFilterWidths()
        {
            var com = new AnsweringCom();
            com.Answers["$01?IOConfig"] = "!0100000021000000000000000000000000\r";   // DI 3: counter, filter on
            com.Answers["$01?FirmwareVer"] = "!01A4.01\r";
            for (int i = 0; i < 8; i++)
                com.Answers["$01?DigitalFilterMiniSignalWidth," + i] = "!0140,25\r";
            com.Answers["$01?Value,3"] = "!017\r";
            com.Answers["$01?Status,3"] = "!011\r";
            AdamCom adamCom = com;
            StatusStrip strip = NewStatusStrip();
            using (var form = new FormDICounterSetting(ref strip, ref adamCom, 1, 203, Adam4000Type.Adam4055, 1000, false))
            {
                form.Show();   // its Load reads the module; hidden panels are not read
                Field<Timer>(form, "timer1").Enabled = false;
                Assert.Equal("ADAM-4055 DI[3] setting:", strip.Items[0].Text);
                Assert.Equal("7 times", Field<TextBox>(form, "txtCntValue").Text);
                Assert.Equal(new[] { "25", "40" }, new[] { Field<TextBox>(form, "txtCntLow").Text, Field<TextBox>(form, "txtCntHigh").Text });
            }
        }
        // A 4150 whose first output pair is grouped: the pair's group button takes over its two
        // channel buttons; its diagnostic source shows all normal.
        [Fact]
        public void DioWindowShowsTheGroupedOutputPairsAndTheSource()
        {
            var com = new AnsweringCom();
            com.Answers["$01?FirmwareVer"] = "!01A4.08\r";
            com.Answers["$01?WDTInfo"] = "!010,00000000\r";
            com.Answers["$01PD"] = "!011000\r";
            com.Answers["$017"] = "!0100000000\r";
            AdamCom adamCom = com;
            StatusStrip strip = NewStatusStrip();
            TreeView tree = new TreeView();
            using (var form = new FormAdam40XXDIO(ref strip, ref tree, ref adamCom, 1, Adam4000Type.Adam4150, 1000))
            {
                form.Show();
                Field<Timer>(form, "timer1").Enabled = false;
                Assert.True(Field<CheckBox>(form, "cbxGroup4").Checked);
                Assert.Equal(new[] { true, false, false, true }, new[] { "btnGroup4", "btnCh8", "btnCh9", "btnCh10" }.Select(b => Field<Button>(form, b).Enabled).ToArray());
                Assert.True(Field<Panel>(form, "panelSource").Visible);
                form.GetType().GetMethod("RefreshSRC", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                Assert.Equal("All normal", Field<TextBox>(form, "txtSource").Text);
            }
        }
        // A serial 5018P slot (a module the slot list names only by class) shows its own ranges and,
        // its configuration having bit 7, the CJC calibration.
        [Fact]
        public void UnknownAnalogSlotWindowShowsTheRangesAndCjcTheModuleReports()
        {
            var com = new AnsweringCom();
            com.Answers["$01?UnknownModuleInfo,3"] = "!017,0A0A0B0A0A0A0A,127,135,5018P\r";
            com.Answers["$01?UnknownRangeSupport,3"] = "!0104050A0B0C\r";
            com.Answers["$01?UnknownModuleName,3"] = "!01ADAM-5018P\r";
            com.Answers["$01?CalibrationValues,3"] = "!010,+760\r";
            AdamCom adamCom = com;
            StatusStrip strip = NewStatusStrip();
            using (var form = new FormAdam5000AI(ref strip, ref adamCom, 1, 3, Adam5000Type.Adam5018P, 1000, false))
            {
                form.Show();
                Field<Timer>(form, "timer1").Enabled = false;
                Assert.Equal("ADAM-5018P:", strip.Items[0].Text);
                Assert.Equal(new[] { "+/- 500 mV", "+/- 150 mV", "Thermocouple J 0~760 C", "Thermocouple K 0~1370 C", "Thermocouple T -100~400 C" },
                             Field<ComboBox>(form, "cbxInputRange").Items.Cast<string>().ToArray());
                Assert.True(Field<Button>(form, "btnCjcCalib").Visible);
            }
        }

        // The CJC calibration of a serial 5018 reads the slot's CJC value over the serial port.
        [Fact]
        public void Serial5018CjcCalibrationReadsTheCjcValueOverItsPort()
        {
            var com = new AnsweringCom();
            com.Answers["$01?CJCValue,2"] = "!0126.5\r";
            AdamCom adamCom = com;
            StatusStrip strip = NewStatusStrip();
            string reading = null;
            using (var form = new FormAdam5013_17_18(ref strip, ref adamCom, 1, 2, Adam5000Type.Adam5018, 1000, false))
            using (var close = new Timer { Interval = 200 })
            {
                close.Tick += delegate
                {
                    Form dialog = Application.OpenForms.OfType<FormCJCCalibration>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    reading = dialog.Controls[0].Text;
                    dialog.Close();
                };
                close.Start();
                form.GetType().GetMethod("btnCjcCalib_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            }
            Assert.Equal("CJC reading: 26.5", reading);
        }

        // A serial 5017 slot over Modbus whose range register read fails still loads and says so.
        [Fact]
        public void Serial5017ModbusWindowLoadsWhenItsRangeReadFails()
        {
            AdamCom adamCom = new AnsweringCom();   // no port: every Modbus read fails
            StatusStrip strip = NewStatusStrip();
            using (var form = new FormAdam5013_17_18(ref strip, ref adamCom, 1, 2, Adam5000Type.Adam5017, 1000, true))
            {
                form.Show();
                Field<Timer>(form, "timer1").Enabled = false;
                Assert.Contains("GetRangeIndex() failed;", strip.Items[2].Text);
            }
        }

        // The download page's baud rate write to a module at address 10h takes its "!10" reply as done.
        [Fact]
        public void DownloadPageBaudWriteAtAddress10hSucceeds()
        {
            AdamCom adamCom = new AnsweringCom { Answers = { ["%1000000700"] = "!10\r" } };
            StatusStrip strip = NewStatusStrip();
            TreeView tree = new TreeView();
            using (var form = new FormAdam41XX_DL(ref strip, ref tree, ref adamCom, 0x10))
                Assert.True((bool)form.GetType().GetMethod("WriteConfig", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { Baudrate.BAUD_19200 }));
        }
        private class Search : SerialSearchForm
        {
            public Search(AdamCom com) : base(null, com, "Search", 0, 1)
            {
            }

            public string At(int address) { return Probe(address); }
        }

        // A serial 5000 found at address 00, where a module in initial mode answers, is named
        // "5000(*)", the name under which the main window allows its slots' calibration.
        [Fact]
        public void SerialSearchNamesA5000InInitialModeAsTheCalibrationMenuReadsIt()
        {
            var com = new AnsweringCom();
            com.Answers["$00?ModuleName"] = "!005000\r";
            com.Answers["$01?ModuleName"] = "!015000\r";
            using (var search = new Search(com))
                Assert.Equal(new[] { "5000(*)", "5000(01h)" }, new[] { search.At(0), search.At(1) });
        }
    }
}
