/*
 * Loads the module descriptions from the Data/EtherCatESI folder beside the test binaries into an
 * EcatSystem for an AMAX-5070. It builds a virtual slave list from them and checks the support
 * list, the function bitmap of each slot, an enum setting and some Modbus table entries. A second
 * test uses a UDP listener on a loopback address in place of the coupler. It checks that a binary
 * process-data reply reaches the caller with every byte intact. The first test depends on the
 * order in which the folder's modules are listed, and the second on the listener answering exactly
 * one datagram.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Advantech.Adam;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Protocol;
using Xunit;

namespace AdamNET.Tests.AmaxLib
{
    /// <summary>
    /// The module descriptions shipped in Data/EtherCatESI, read as the table builder reads them,
    /// and the coupler's binary replies carried whole.
    /// </summary>
    public class ShippedEsiTests
    {
        [Fact]
        public void TableBuilderListsTheShippedModulesAndBuildsTheirTables()
        {
            var sys = new EcatSystem(AdamType.Amax5070);
            Assert.True(sys.AppendEsiFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EtherCatESI")));
            Assert.True(sys.BuildFromVirtualDeviceList(new List<ECatModuleArg>()));
            sys.GetSupportList(out List<KeyValuePair<string, string>> modules);
            string[] shipped = { "AMAX-5051", "AMAX-5056", "AMAX-5017V", "AMAX-5024", "AMAX-5080", "AMAX-5090" };
            // The keys must match in exactly this order, so a description that is added or listed
            // differently fails here.
            Assert.Equal(shipped, modules.Select(m => m.Key));

            // Single() requires each shipped type to report exactly one version; the selection
            // keeps the order above, so sub-device i below is shipped[i].
            var selection = shipped.Select(t => sys.GetSupportedDeviceVersions(t).Single()).ToList();
            Assert.True(sys.BuildFromVirtualDeviceList(selection));
            // XOR clears the General bit, so each slot must carry exactly General plus its one
            // function, from slot 0 (AMAX-5051) as DI to slot 5 (AMAX-5090) as COM.
            Assert.Equal(new[] { FunctionBitMap.DI, FunctionBitMap.DO, FunctionBitMap.AI, FunctionBitMap.AO, FunctionBitMap.CNT, FunctionBitMap.COM },
                Enumerable.Range(0, 6).Select(i => sys.GetFunctionBitMap(i) ^ FunctionBitMap.General).ToArray());
            // the COM port page's settings: the data frames it splits into data bits, stop bits and parity
            Assert.Equal(AmaxErr.AmaxSuccess, sys.GetEcatSubDevice(5).Sdo.GetEnumItems("Data frame", out string[] frames, out int[] frameIds));
            Assert.Contains("7E1(7, 1, Even)", frames);
            // By the selection order, regs[1] is the AMAX-5056 slot and regs[3] the AMAX-5024
            // slot.
            sys.GetModbusTable4x(out List<SlaveModbusTable> regs);
            Assert.Equal("DI7@4x5001.7", regs[1].ModbusInfoArray.Select(i => i.name + "@" + i.addrInfo).Last());
            Assert.Equal(8, regs[3].ModbusInfoArray.Count(i => i.name.EndsWith("_Raw")));
            // Sub-device 2 is the AMAX-5017V; its AI0_Range enum must offer the V_Neg10To10 id.
            Assert.Equal(AmaxErr.AmaxSuccess, sys.GetEcatSubDevice(2).Sdo.GetEnumItems("AI0_Range", out string[] ranges, out int[] ids));
            Assert.Contains((int)AmaxValueRange.V_Neg10To10, ids);
        }

        [Fact]
        public void BinaryProcessDataComesBackWhole()
        {
            // Two of these bytes equal the 0x0D that closes the reply, so the equality check below
            // fails if the read stops at the first such byte.
            byte[] image = { 0x0D, 0xE9, 0x0A, 0x0D };
            using (var coupler = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.71"), 1025)))
            {
                // Runs as a background thread so a blocked Receive cannot keep the test process
                // alive; it answers only the first datagram.
                new Thread(() =>
                {
                    IPEndPoint from = null;
                    coupler.Receive(ref from);
                    // Reply framing is '>' and two '0' characters, then the raw image, then a 0x0D
                    // terminator.
                    byte[] reply = new byte[] { (byte)'>', (byte)'0', (byte)'0' }.Concat(image).Concat(new byte[] { 0x0D }).ToArray();
                    coupler.Send(reply, reply.Length, from);
                }) { IsBackground = true }.Start();
                var socket = new AdamSocket();
                socket.SetTimeout(1000, 1000, 1000);
                Assert.True(socket.Connect(AdamType.Amax5070, "127.0.0.71", ProtocolType.Udp));
                // The buffer must hold only the image, without the framing bytes around it.
                Assert.True(new RawDataAccess(ref socket, 0).UdpReadInputPdo(out byte[] buffer));
                Assert.Equal(image, buffer);
                socket.Disconnect();
            }
        }
    }
}
