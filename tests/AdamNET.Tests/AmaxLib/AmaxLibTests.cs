/*
 * Builds EtherCAT systems from an ESI text assembled in code and checks what the library derives
 * from it: device info, function bitmaps, enum-typed settings, Modbus, counter, pulse and
 * EtherNet/IP tables, predefined PDO mappings and slot modules. Build writes esiText to a temp
 * file and fills the system from a list of module versions. It can start from an ENI file that an
 * earlier system generated, which lets a test carry a selection through GenerateEniFile and back.
 * Other tests scan a FakeCoupler that answers fixed ASCII commands on a loopback UDP address.
 * Every temp path is recorded and deleted in Dispose, which xUnit calls after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Advantech.Adam;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Env;
using Advantech.AmaxLib.Protocol;
using Xunit;

namespace AdamNET.Tests.AmaxLib
{
    /// <summary>
    /// Systems built from a small ESI file: offline as the virtual-list table builder does, or
    /// scanned from a fake coupler on a loopback address.
    /// </summary>
    public class AmaxLibTests : IDisposable
    {
        /// <summary>
        /// DT_RANGE is a 16-bit UINT with two enum values. DT8000 puts sub item 1, AI0_Range, at
        /// bit offset 16 with rw access, and the settings test reads each of these back.
        /// </summary>
        const string Types = "<DataTypes><DataType><Name>BOOL</Name><BitSize>1</BitSize></DataType><DataType><Name>INT</Name><BitSize>16</BitSize></DataType>"
            + "<DataType><Name>DT_RANGE</Name><BaseType>UINT</BaseType><BitSize>16</BitSize><EnumInfo><Text>+/-10 V</Text><Enum>323</Enum></EnumInfo><EnumInfo><Text>4~20 mA</Text><Enum>384</Enum></EnumInfo></DataType>"
            + "<DataType><Name>DT8000</Name><BitSize>48</BitSize><SubItem><SubIdx>1</SubIdx><Name>AI0_Range</Name><Type>DT_RANGE</Type><BitSize>16</BitSize><BitOffs>16</BitOffs><Flags><Access>rw</Access></Flags></SubItem></DataType></DataTypes>";

        /// <summary>
        /// One PDO element: tag is TxPdo or RxPdo, extra carries attributes such as Sm3 or extra
        /// child elements, and the entries follow the index and name.
        /// </summary>
        static string Pdo(string tag, string index, string name, string extra, params string[] entries) =>
            $"<{tag}{extra}><Index>#x{index}</Index><Name>{name}</Name>{string.Concat(entries)}</{tag}>";

        /// <summary>
        /// One named entry; the AMAX-5051's unnamed 6-bit padding entry is written inline instead.
        /// </summary>
        static string Entry(string idx, int sub, int bits, string name, string type) =>
            $"<Entry><Index>#x{idx}</Index><SubIndex>{sub}</SubIndex><BitLen>{bits}</BitLen><Name>{name}</Name><DataType>{type}</DataType></Entry>";

        /// <summary>
        /// The product code is the four characters after "AMAX-": "AMAX-5017V" gives "5017" and
        /// ProductCode #x00005017. Every device gets revision 1. The four Sm elements have indexes
        /// 0–3, so Sm 2 is Outputs and Sm 3 is Inputs.
        /// </summary>
        static string Device(string type, string body, string objects = "") =>
            $"<Device><Type ProductCode=\"#x0000{type.Substring(5, 4)}\" RevisionNo=\"#x00000001\">{type}</Type><Name>{type} module</Name>"
            + $"<Sm>MBoxOut</Sm><Sm>MBoxIn</Sm><Sm>Outputs</Sm><Sm>Inputs</Sm>{body}<Profile><Dictionary>{Types}<Objects>{objects}</Objects></Dictionary></Profile></Device>";

        /// <summary>
        /// Attributes that put a PDO on the output (2) or input (3) sync manager.
        /// </summary>
        const string Sm2 = " Sm=\"2\"", Sm3 = " Sm=\"3\"";

        /// <summary>
        /// The AMAX-5051 inputs are 1 + 1 + 6 = 8 bits, one byte, which the Modbus and coil tests
        /// depend on. The AMAX-5017V channels sit at 0x6000 and 0x6010.
        /// </summary>
        static readonly string Esi = ("<EtherCATInfo><Vendor><Id>#x000013FE</Id></Vendor><Descriptions><Devices>"
            + Device("AMAX-5051", Pdo("TxPdo", "1A00", "Digital Input", Sm3, Entry("6000", 1, 1, "DI0", "BOOL"), Entry("6000", 2, 1, "DI1", "BOOL"), "<Entry><BitLen>6</BitLen></Entry>"))
            + Device("AMAX-5056", Pdo("RxPdo", "1600", "Digital Output", Sm2, Entry("7000", 1, 1, "DO0", "BOOL"), Entry("7000", 2, 1, "DO1", "BOOL")))
            + Device("AMAX-5017V", Pdo("TxPdo", "1A00", "Analog Input Channel 0", Sm3, Entry("6000", 1, 16, "AI0", "INT"))
                + Pdo("TxPdo", "1A01", "Analog Input Channel 1", Sm3, Entry("6010", 1, 16, "AI1", "INT")),
                "<Object><Index>#x8000</Index><Name>AI0 Settings</Name><Type>DT8000</Type></Object>")
            // CoE device with two TwinCAT predefined mappings: raw channels or one scaled PDO.
            + Device("AMAX-5018", "<Mailbox><CoE/></Mailbox>"
                + Pdo("TxPdo", "1A00", "Analog Input Channel 0", Sm3, "<Exclude>#x1A02</Exclude>", Entry("6000", 1, 16, "AI0", "INT"))
                + Pdo("TxPdo", "1A01", "Analog Input Channel 1", Sm3, "<Exclude>#x1A02</Exclude>", Entry("6010", 1, 16, "AI1", "INT"))
                + Pdo("TxPdo", "1A02", "Analog Input Scaled", "", "<Exclude>#x1A00</Exclude>", Entry("6000", 2, 16, "AI0_Scale", "INT"))
                + "<VendorSpecific><TwinCAT><AlternativeSmMapping Default=\"1\"><Name>Raw</Name><Sm No=\"3\"><Pdo>#x1a00</Pdo><Pdo>#x1a01</Pdo></Sm></AlternativeSmMapping>"
                + "<AlternativeSmMapping><Name>Scaled</Name><Sm No=\"3\"><Pdo>#x1a02</Pdo></Sm></AlternativeSmMapping></TwinCAT></VendorSpecific>")
            // CoE device with one slot taking either module of class COM.
            + Device("AMAX-5090", "<Mailbox><CoE/></Mailbox><Slots SlotPdoIncrement=\"#x10\"><Slot><Name>Port 1</Name>"
                + "<ModuleIdent Default=\"1\">#x00000001</ModuleIdent><ModuleClass Class=\"COM\"/></Slot></Slots>")
            + Device("AMAX-5024", Pdo("TxPdo", "1A00", "AO Read Back", Sm3, Entry("6000", 1, 16, "AO0", "INT"))
                + Pdo("RxPdo", "1600", "Analog Output Channel 0", Sm2, Entry("7000", 1, 16, "AO0", "INT")),
                "<Object><Index>#x8000</Index><Name>AO0_Range</Name><Type>DT_RANGE</Type></Object>")
            + "</Devices><Modules>"
            + "<Module><Type ModuleIdent=\"#x00000001\" ModuleClass=\"COM\">RS232</Type>" + Pdo("TxPdo", "1A00", "COM In", Sm3, Entry("6000", 1, 8, "Status", "USINT")) + "</Module>"
            + "<Module><Type ModuleIdent=\"#x00000002\" ModuleClass=\"COM\">Modbus</Type>" + Pdo("TxPdo", "1A08", "Modbus In", Sm3, Entry("6000", 1, 8, "Status", "USINT")) + "</Module>"
            + "</Modules></Descriptions></EtherCATInfo>");

        /// <summary>
        /// Temp paths to delete after the test, including ENI targets that may never have been
        /// written.
        /// </summary>
        readonly List<string> files = new List<string>();
        /// <summary>
        /// An instance field, so one test can edit the ESI before Build without touching the
        /// others; xUnit creates a new instance for each test.
        /// </summary>
        string esiText = Esi;

        string TempFile(string text)
        {
            // A new GUID per file keeps tests and repeated builds from sharing a path.
            string path = Path.Combine(Path.GetTempPath(), "amaxlib-" + Guid.NewGuid().ToString("N") + ".xml");
            // A null text gives a path with no file, used as a missing file or as an ENI output
            // target.
            if (text != null) File.WriteAllText(path, text);
            files.Add(path);
            return path;
        }

        /// <summary>
        /// File.Delete does nothing for a path that has no file, so unwritten paths raise no error
        /// here.
        /// </summary>
        public void Dispose() => files.ForEach(File.Delete);

        /// <summary>
        /// Builds a system from the ESI file the way the virtual-list builder does: the module
        /// versions come from the supported list ("?" stands for a module no ESI describes).
        /// </summary>
        EcatSystem Build(string eniPath, params string[] types)
        {
            var sys = new EcatSystem(AdamType.Amax5070);
            Assert.True(sys.AppendEsiFile(TempFile(esiText)));
            // When an ENI file is given it is set before the build, so the build starts from the
            // PDO and slot selections it holds.
            if (eniPath != null) sys.SetEniFile(eniPath);
            Assert.True(sys.BuildFromVirtualDeviceList(new List<ECatModuleArg>()));
            // Each named type must have exactly one version in the ESI, or Single throws. "?"
            // becomes product code 00009999, which no device here describes and which lists as
            // "Unknown".
            Assert.True(sys.BuildFromVirtualDeviceList(types.Select(t => t == "?" ? new ECatModuleArg { ProductCode = "00009999", Revision = "00000001" }
                                                                                : sys.GetSupportedDeviceVersions(t).Single()).ToList()));
            return sys;
        }

        static string[] Addresses(SlaveModbusTable table) =>
            table.ModbusInfoArray.Select(i => i.name + "@" + i.addrInfo).ToArray();

        [Fact]
        public void EsiDescribesEachSubDeviceAndItsFunctions()
        {
            var sys = Build(null, "AMAX-5051", "AMAX-5056", "AMAX-5017V", "?");

            // The undescribed module keeps its place in the list, in scan order.
            Assert.Equal(new[] { "AMAX-5051", "AMAX-5056", "AMAX-5017V", "Unknown" }, sys.GetSubDeviceList());
            DeviceInfo di = sys.GetEcatSubDevice(0).GetDeviceInfo();
            Assert.Equal("AMAX-5051 module", di.Description);
            Assert.Equal(0x5051u, di.ProductCode);
            Assert.Equal("AMAX-5051(G1)(S0)", di.UniqueDeviceName);
            // Each described module gets General plus the one function its PDOs show; the unknown
            // one gets General only.
            Assert.Equal(FunctionBitMap.General | FunctionBitMap.DI, sys.GetFunctionBitMap(0));
            Assert.Equal(FunctionBitMap.General | FunctionBitMap.DO, sys.GetFunctionBitMap(1));
            Assert.Equal(FunctionBitMap.General | FunctionBitMap.AI, sys.GetFunctionBitMap(2));
            Assert.Equal(FunctionBitMap.General, sys.GetFunctionBitMap(3));
            Assert.Equal(2u, sys.GetEcatSubDevice(1).GetDoChannelCount());
            Assert.Equal(2u, sys.GetEcatSubDevice(2).GetAiChannelCount());
            // The two AI entries sit at 0x6000 and 0x6010, so the per-channel step is 0x6010 −
            // 0x6000 = 0x10.
            Assert.Equal(0x10u, sys.GetEcatSubDevice(2).GetAiChannelIntputIndexOffset());
            Assert.Equal(2u, sys.GetModule(1, FunctionBitMap.DO).GetChannelCount());
            // GetModule returns null for a function the module lacks.
            Assert.Null(sys.GetModule(1, FunctionBitMap.DI));
        }

        [Fact]
        public void EsiObjectsGiveSettingsWithTheirTypes()
        {
            EcatSubDevice ai = Build(null, "AMAX-5017V").GetEcatSubDevice(0);

            // Sub item AI0_Range of object 0x8000 becomes a setting of enum type DT_RANGE.
            EcatOdEntry entry = ai.Sdo.GetSdoOdEntry("AI0_Range");
            Assert.Equal(0x8000u, entry.Index);
            Assert.Equal(1u, entry.SubIndex);
            Assert.Equal(16, entry.BitOffs);
            Assert.True(entry.Access);
            // Texts and ids come back in the order of DT_RANGE's EnumInfo elements.
            Assert.Equal(AmaxErr.AmaxSuccess, ai.Sdo.GetEnumItems("AI0_Range", out string[] items, out int[] ids));
            Assert.Equal(new[] { "+/-10 V", "4~20 mA" }, items);
            Assert.Equal(new[] { 323, 384 }, ids);
            Assert.Equal("UINT", ai.GetEcatDataType("DT_RANGE").BasicType);
            // No object has an AI1_Range sub item, so the lookup reports the parameter as not
            // supported.
            Assert.Equal(AmaxErr.AmaxParameterNotSupported, ai.Sdo.GetEnumItems("AI1_Range", out items, out ids));
        }

        [Fact]
        public void LoadEsiRejectsMissingOrForeignFiles()
        {
            // A missing file, an ENI root read as ESI, non-XML text and an ESI root read as ENI
            // are each refused.
            Assert.Null(EsiUtilities.LoadEsi(TempFile(null)));
            Assert.Null(EsiUtilities.LoadEsi(TempFile("<EtherCATConfig/>")));
            Assert.False(new EcatSystem(AdamType.Amax5070).AppendEsiFile(TempFile("not xml")));
            Assert.Null(EniUtilities.LoadEni(TempFile("<EtherCATInfo/>")));
        }

        [Fact]
        public void ModbusTablesGiveEachModuleItsAddresses()
        {
            var sys = Build(null, "AMAX-5051", "AMAX-5056", "AMAX-5017V");

            sys.GetModbusTable4x(out List<SlaveModbusTable> regs);
            Assert.Equal(new[] { "AMAX-5070(G1)", "AMAX-5051(G1)(S0)", "AMAX-5056(G1)(S1)", "AMAX-5017V(G1)(S2)" }, regs.Select(t => t.ModuleNameWithID));
            // The coupler's own table comes first and starts at register 4x9901.
            Assert.Equal("Over_Voltage_1@4x9901", Addresses(regs[0])[0]);
            // The padding entry is left out but keeps its bits: DI takes one register, DO the next.
            Assert.Equal(new[] { "DI0@4x5001.0", "DI1@4x5001.1" }, Addresses(regs[1]));
            Assert.Equal(new[] { "DO0@4x5002.0", "DO1@4x5002.1" }, Addresses(regs[2]));
            // Each 16-bit AI channel takes a whole register and is named with a _Raw suffix.
            Assert.Equal(new[] { "AI0_Raw@4x5003", "AI1_Raw@4x5004" }, Addresses(regs[3]));
            // Outputs are read-only in the 4x table, while their coils below are write-only.
            Assert.Equal(CodesysHelper.IoNodeAccessMode.ReadOnly, regs[2].ModbusInfoArray[0].Access);

            sys.GetModbusTable0x(out List<SlaveModbusTable> coils);
            // One byte of inputs is padded to a 16-coil word; word-sized AI entries get no coils.
            Assert.Equal(2, coils.Count);
            Assert.Equal(new[] { "DI0@0x5001", "DI1@0x5002" }, Addresses(coils[0]));
            // DI starts at 0x5001 and its one input byte is padded to 16 coils, so DO starts at
            // 5001 + 16 = 5017.
            Assert.Equal(new[] { "DO0@0x5017", "DO1@0x5018" }, Addresses(coils[1]));
            Assert.Equal(CodesysHelper.IoNodeAccessMode.WriteOnly, coils[1].ModbusInfoArray[0].Access);
            SlaveModbusTable doTable = coils[1];
            // Looks up one name's address within a single table, which is passed by ref.
            Assert.Equal("0x5017", ModbusTableGenerator.GetModbusAddress(ref doTable, "DO0"));
            // The group id comes from the "(G1)" part of the module name.
            Assert.Equal("1", ModbusTableGenerator.GetGroupIdFromModuleNameWithId(coils[1].ModuleNameWithID));
        }

        [Fact]
        public void PulseAndCounterTablesNeedTheirFeatureSupport()
        {
            var sys = Build(null, "AMAX-5051", "AMAX-5056");
            sys.GetModbusTableDoPulse4x(out List<SlaveModbusTable> pulse);
            // Without feature support, no pulse table is built at all and the out list is null.
            Assert.Null(pulse);

            sys.SetVirtualModbusFuncSupport(true, true, false);
            sys.GetModbusTableDiCounter4x(out List<SlaveModbusTable> counters);
            sys.GetModbusTableDoPulse4x(out pulse);
            // Each DI channel takes five registers: FunctionState at 7001, a two-register boundary
            // at 7002 and a two-register value at 7004, so DI1 starts at 7006.
            Assert.Equal(new[] { "DI0_FunctionState@4x7001", "DI0_CounterBoundary@4x7002", "DI0_CounterValue@4x7004", "DI1_FunctionState@4x7006" },
                Addresses(counters.Single()).Take(4));
            Assert.Equal("DO1_ModeAndStartFlag@4x8006", Addresses(pulse.Single())[4]);
            // Pulse settings are both read and written.
            Assert.Equal(CodesysHelper.IoNodeAccessMode.ReadWrite, pulse[0].ModbusInfoArray[0].Access);
        }

        [Fact]
        public void PredefinedMappingIsSelectedAndCarriedThroughTheEniFile()
        {
            var sys = Build(null, "AMAX-5018");
            EcatSubDevice dev = sys.GetEcatSubDevice(0);
            Assert.True(dev.GetDeviceInfo().IsPreDefineSupported);
            Assert.Equal(new[] { "Raw", "Scaled" }, dev.GetPreDefineOption());
            // Raw is the mapping marked Default="1", so it is selected and its PDOs 0x1A00 and
            // 0x1A01 are assigned.
            Assert.Equal("Raw", dev.GetPreDefineSelected());
            Assert.Equal(new[] { 0x1A00, 0x1A01 }, dev.GetPdoAssignmentInt());

            dev.SetPreDefineSelected("Scaled");
            // Selecting Scaled swaps in its single PDO.
            Assert.Equal(new[] { 0x1A02 }, dev.GetPdoAssignmentInt());
            string eni = TempFile(null);
            Assert.True(EsiHelper.GenerateEniFile(sys, eni));

            // A system built with that ENI file starts from its selection.
            var sysAgain = Build(eni, "AMAX-5018");
            EcatSubDevice again = sysAgain.GetEcatSubDevice(0);
            Assert.True(again.GetDeviceInfo().IsPredefinePdoAssigned);
            Assert.Equal("Scaled", again.GetPreDefineSelected());
            sysAgain.GetGeneralModule(0, out Advantech.AmaxLib.Modules.GeneralModule general);
            general.GetInPdoMap(out List<EcatOdEntry> inputs);
            // The input map follows the assignment taken from the ENI, so only the scaled entry
            // appears.
            Assert.Equal(new[] { "AI0_Scale" }, inputs.Select(e => e.Name));

            // A system with no modules gives no ENI file.
            Assert.False(EsiHelper.GenerateEniFile(new EcatSystem(AdamType.Amax5070), TempFile(null)));
        }

        [Fact]
        public void SlotModulesComeFromTheSlotsAndTheEniFile()
        {
            var sys = Build(null, "AMAX-5090");
            EcatSubDevice dev = sys.GetEcatSubDevice(0);
            Assert.True(dev.GetDeviceInfo().IsSlotsSupported);
            EtherCatSlot slot = dev.EthernetCatSlots.Single();
            Assert.Equal("Port 1", slot.SlotName);
            Assert.Equal(new[] { "RS232", "Modbus" }, slot.moduleClass.Single().slotsModules.Select(m => m.Name));
            // RS232 is the COM-class module marked Default, ident 1.
            Assert.Equal("RS232", slot.SelectedModuleName);

            // Ident 2 is the Modbus module. Its only PDO, 0x1A08, is assigned once the assignment
            // is refreshed from the slot.
            slot.SelectedModuleIdent = 2;
            dev.RefreshPdoAssignmentBySlotInfo();
            Assert.Equal(new[] { 0x1A08 }, dev.GetPdoAssignmentInt());
            string eni = TempFile(null);
            Assert.True(EsiHelper.GenerateEniFile(sys, eni));

            EcatSubDevice again = Build(eni, "AMAX-5090").GetEcatSubDevice(0);
            // The rebuilt device takes its slot selection from the ENI rather than from the
            // default.
            Assert.True(again.GetDeviceInfo().IsSlotsPdoAssigned);
            Assert.Equal(2u, again.EthernetCatSlots[0].SelectedModuleIdent);
            Assert.Equal(new[] { 0x1A08 }, again.GetPdoAssignmentInt());
        }

        [Fact]
        public void RepeatedEntryNameLeavesTheLaterEntriesTheirBits()
        {
            // Each AI channel's PDO has a Status entry; only the first can be mapped by that name.
            esiText = Esi.Replace(Entry("6000", 1, 16, "AI0", "INT"), Entry("6000", 1, 16, "AI0", "INT") + Entry("6000", 2, 16, "Status", "INT"))
                .Replace(Entry("6010", 1, 16, "AI1", "INT"), Entry("6010", 2, 16, "Status", "INT") + Entry("6010", 1, 16, "AI1", "INT"));
            Build(null, "AMAX-5017V").GetGeneralModule(0, out Advantech.AmaxLib.Modules.GeneralModule general);
            general.GetInPdoMap(out List<EcatOdEntry> inputs);
            // AI0 fills bits 0–15 and the first Status bits 16–31. The second Status, bits 32–47,
            // is not listed, yet AI1 keeps offset 48 instead of moving up to 32.
            Assert.Equal(new[] { "AI0_Raw@0", "Status@16", "AI1_Raw@48" }, inputs.Select(e => e.Name + "@" + e.BitOffs));
        }

        /// <summary>
        /// Answers the coupler's ASCII commands on a loopback address, one datagram per reply.
        /// </summary>
        internal sealed class FakeCoupler : IDisposable
        {
            readonly UdpClient udp;

            public FakeCoupler(string ip, Dictionary<string, string> replies)
            {
                udp = new UdpClient(new IPEndPoint(IPAddress.Parse(ip), 1025)); // the ASCII command port
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            IPEndPoint from = null;
                            // The trailing carriage return is removed before the lookup.
                            string cmd = Encoding.ASCII.GetString(udp.Receive(ref from)).TrimEnd('\r');
                            // An unknown command gets no reply, so the caller waits out its
                            // timeout. reply.Length is the byte count because ASCII has one byte
                            // per char. The dictionary is read live, so edits the test makes later
                            // apply to the next command.
                            if (replies.TryGetValue(cmd, out string reply))
                                udp.Send(Encoding.ASCII.GetBytes(reply), reply.Length, from);
                        }
                    }
                    catch (SocketException) { }
                    catch (ObjectDisposedException) { }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Closing the client makes the blocked Receive throw, which ends the thread.
            /// </summary>
            public void Dispose() => udp.Close();
        }

        [Fact]
        public void ScannedSystemGivesEthernetIpTables()
        {
            var replies = new Dictionary<string, string>
            {
                { "$01SN", "!0101\r" }, { "$01FIMG", "!01v1.2.9_70.1.020\r" },
                // Product code and revision come back with their 4-digit halves swapped.
                { "$00SM", "!0050240000\r" }, { "$00SR", "!0000010000\r" },
                { "#00SS", ">000\r" }, { "#00PDOIN", ">00AB\r" }, { "#00PDOOUT", ">00AB\r" },
            };
            using (new FakeCoupler("127.0.0.70", replies))
            {
                var sys = new EcatSystem(AdamType.Amax5070);
                Assert.True(sys.AppendEsiFile(TempFile(Esi)));
                Assert.True(sys.Connect("127.0.0.70", new[] { 1000, 1000, 1000 }));
                Assert.True(sys.RefreshSystem());
                DeviceInfo ao = new DeviceInfo();
                Assert.True(sys.GetDeviceInfo(0, ref ao));
                // The swapped halves "5024" and "0000" give product code 0x5024 and the AMAX-5024
                // device.
                Assert.Equal("AMAX-5024", ao.ProductType);
                Assert.Equal(1u, ao.Revision);
                // The input image "AB" holds AO0 as a little-endian INT.
                EcatSubDevice dev = sys.GetEcatSubDevice(0);
                Assert.Equal(AmaxErr.AmaxSuccess, dev.Pdo.ReadInputPdoToBuffer());
                Assert.Equal(AmaxErr.AmaxSuccess, dev.Pdo.GetInputField("AO0", out short value));
                // 'A' (0x41) is the low byte and 'B' (0x42) the high byte, giving 0x4241.
                Assert.Equal(0x4241, value);

                sys.GetEthernetIpInputTable(out List<EthernetIpTable> inputs);
                sys.GetEthernetIpOutputTable(out List<EthernetIpTable> outputs);
                // The coupler's own 28 input bytes (2 output bytes) come first.
                Assert.Equal(new[] { -1, 0 }, inputs.Select(t => t.SubDeviceId));
                // 28 bytes × 8 = 224 bits, so the AMAX-5024's read-back starts at bit 224 of the
                // input image.
                Assert.Equal(224u, inputs[0].TotalBitSize);
                EipInfo readBack = inputs[1].EipInfoArray.Single();
                Assert.Equal("AO0_ReadBack", readBack.name);
                Assert.Equal(224u, readBack.bitStart);
                EipInfo raw = outputs[1].EipInfoArray.Single();
                Assert.Equal("AO0_Raw", raw.name);
                // The coupler's 2 output bytes take bits 0–15, so AO0_Raw starts at bit 16 and
                // spans 16 bits.
                Assert.Equal(16u, raw.bitStart);
                Assert.Equal(16u, raw.bitLength);
            }
        }

        [Fact]
        public void OutputValueJustOutsideTheRangeGivesTheNearestEnd()
        {
            var replies = new Dictionary<string, string>
            {
                { "$01SN", "!0101\r" }, { "$01FIMG", "!01v1.2.9_70.1.020\r" },
                { "$00SM", "!0050240000\r" }, { "$00SR", "!0000010000\r" }, { "#00SS", ">000\r" }, { "#00PDOIN", ">00AB\r" }, { "#00PDOOUT", ">00AB\r" },
                // AO0_Range (2 bytes) reads +/-10 V, 0x0143.
                { "#00SDO800000\u0002", ">00C\u0001\r" },
            };
            using (new FakeCoupler("127.0.0.73", replies))
            {
                var sys = new EcatSystem(AdamType.Amax5070);
                Assert.True(sys.AppendEsiFile(TempFile(Esi)));
                Assert.True(sys.Connect("127.0.0.73", new[] { 1000, 1000, 1000 }));
                Assert.True(sys.RefreshSystem());
                var ao = (Advantech.AmaxLib.Modules.AoModule)sys.GetModule(0, FunctionBitMap.AO);
                // -10.001 and 10.001 lie just outside the ±10 V range and clamp to the raw ends 0
                // and 65535.
                Assert.Equal(0, ao.AoTransferToRawData(0, -10.001));
                Assert.Equal(65535, ao.AoTransferToRawData(0, 10.001));
            }
        }

        [Fact]
        public void ModuleLeftOutOfTheTableStillReservesItsRegisters()
        {
            var replies = new Dictionary<string, string>
            {
                { "$01SN", "!0102\r" }, { "$01FIMG", "!01v1.2.9_70.1.020\r" },
                // A module no ESI describes, with one byte of inputs, ahead of an AMAX-5051.
                { "$00SM", "!0099990000\r" }, { "$00SR", "!0000010000\r" }, { "#00SS", ">000\r" }, { "#00PDOIN", ">00A\r" }, { "#00PDOOUT", ">00\r" },
                { "$01SM", "!0050510000\r" }, { "$01SR", "!0000010000\r" }, { "#01SS", ">010\r" }, { "#01PDOIN", ">01A\r" }, { "#01PDOOUT", ">01\r" },
            };
            using (new FakeCoupler("127.0.0.72", replies))
            {
                var sys = new EcatSystem(AdamType.Amax5070);
                Assert.True(sys.AppendEsiFile(TempFile(Esi)));
                Assert.True(sys.Connect("127.0.0.72", new[] { 1000, 1000, 1000 }));
                Assert.True(sys.RefreshSystem());
                sys.GetModbusTable4x(out List<SlaveModbusTable> regs);
                // The unknown module's one input byte takes register 4x5001, so the AMAX-5051's
                // inputs move to 4x5002 instead of the 4x5001 they get when they come first.
                Assert.Equal(new[] { "DI0@4x5002.0", "DI1@4x5002.1" }, Addresses(regs[1]));
            }
        }

        [Theory]
        [InlineData(0x0143, "0.000")]
        [InlineData(0x0140, "0.0000")]
        [InlineData(0x03A2, "0.0")]
        [InlineData(0xA001, "0.000")]
        [InlineData(0x0001, "0.00")]
        public void ValueFormatFollowsTheRange(int range, string format)
        {
            // 0x0143 is DT_RANGE's +/-10 V value, 323, and gives three decimals; the other codes
            // are only checked against their own formats.
            Assert.Equal(format, AmaxHelper.GetValueFormatByRange(range));
        }

        [Theory]
        [InlineData("v1.3.6_70.1.027", "v1.3.6_70.1.027", true)]
        [InlineData("v1.3.6_70.1.026", "v1.3.6_70.1.027", false)]
        [InlineData("v1.4", "v1.3.6_70.1.027", true)]
        [InlineData("v1.3", "v1.3.0", false)]
        [InlineData("garbage", "v1.3.0", false)]
        public void FirmwareSupportComparesPartByPart(string current, string needed, bool supported)
        {
            // A version passes when it equals or exceeds the needed one part by part: v1.4 beats
            // v1.3.6_70.1.027 on its second number, while v1.3 against v1.3.0 and text with no
            // version both fail.
            Assert.Equal(supported, AmaxHelper.CheckFwSupport(current, needed));
        }
    }
}
