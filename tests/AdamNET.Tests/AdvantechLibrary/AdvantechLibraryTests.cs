/*
 * Tests library helpers. It covers hex text to bytes and flags, the 63XX Modbus address tables and
 * how they depend on the CPU and I/O board firmware, and CommonLib's validation of IP, subnet,
 * gateway and idle time, along with module display names.
 */
using System;
using System.Linq;
using Advantech.Adam;
using Advantech.Library;
using Xunit;

namespace AdamNET.Tests.AdvantechLibrary
{
    public class AdvantechLibraryTests
    {
        [Fact]
        public void AsciiCmdLib_ConvertsHexTextToBytesAndFlags()
        {
            // Byte pairs are separated by spaces.
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x10 }, AsciiCmdLib.HexStringToByteArray("0A FF 10"));

            // Hex A is binary 1010. Read lowest bit first into 4 flags, it gives false, true,
            // false, true.
            Assert.True(AsciiCmdLib.AsciiStringToBoolArray("A", 4, false, out bool[] flags));
            Assert.Equal(new[] { false, true, false, true }, flags);
            // Reversed, the last character gives the lowest flags: "1A" -> A then 1.
            Assert.True(AsciiCmdLib.AsciiStringToBoolArray("1A", 6, true, out flags));
            // Reversed, A fills bits 0 to 3 (0, 1, 0, 1), and 1 gives bit 4 true and bit 5 false.
            Assert.Equal(new[] { false, true, false, true, true, false }, flags);

            // A non-hex character makes the call fail and leaves flags null.
            Assert.False(AsciiCmdLib.AsciiStringToBoolArray("G", 4, false, out flags));
            Assert.Null(flags);
            // The test expects failure here because one character supplies only four flags while
            // eight are requested.
            Assert.False(AsciiCmdLib.AsciiStringToBoolArray("F", 8, false, out flags));
            // Unlike the flag parser, this one throws on bad text instead of returning false.
            Assert.Throws<FormatException>(() => AsciiCmdLib.HexStringToByteArray("0G"));
        }

        [Fact]
        public void ModbusTable_Adam6350WithAdvancedFirmware_ListsCpuAndIoBoardRowsByAddress()
        {
            var table = new Adam63XXModbusTable(Adam6000Type.ADAM6350, "1.21 B12", "2.01 B003");
            string[] coils = table.GetModbusTable_0X();
            string[] regs = table.GetModbusTable_4X();

            // 18 DI / 18 DO: the io board has ch0~11, the CPU board ch12~17.
            Assert.Equal("DI value,32,0001", coils[0]);
            // Rows are "description,count,address" strings with four-digit addresses. CPU-board
            // counters for channels 12 to 17 start at 0065, and I/O-board counters for channels 0
            // to 11 start at 0305.
            Assert.Contains("DI start/stop counter [ch12~17],6,0065", coils);
            Assert.Contains("DI start/stop counter [ch0~11],12,0305", coils);
            Assert.Contains("DI clear counter [ch0~11],12,0321", coils);
            Assert.Contains("DO start/stop pulse [ch0~11],12,0353", coils);
            Assert.DoesNotContain(coils, c => c.StartsWith("AI"));

            // 12 channels take 24 registers, two per value.
            Assert.Contains("DI counter value [ch0~11],24,0301", regs);
            Assert.Contains("DI frequency value [ch0~11],24,0325", regs);
            Assert.Contains("DO mode [ch12~17],6,0145", regs);
            Assert.Contains("DI mode [ch0~11],12,0457", regs);
            // The last field of each row is parsed as the address, and the table must be in
            // ascending address order.
            int[] addresses = regs.Select(r => int.Parse(r.Split(',').Last())).ToArray();
            Assert.Equal(addresses.OrderBy(a => a), addresses);
        }

        [Fact]
        public void ModbusTable_OlderFirmwareOr6317_DropsOrMovesTheIoBoardRows()
        {
            // CPU firmware below 1.21 B12: no io-board rows and no CPU-board channel ranges.
            string[] old = new Adam63XXModbusTable(Adam6000Type.ADAM6350, "1.20 B99", "2.01 B003").GetModbusTable_0X();
            // The older table keeps the row with an empty range, which leaves a trailing space
            // before the comma.
            Assert.Contains("DI start/stop counter ,6,0065", old);
            Assert.DoesNotContain(old, c => c.Contains("[ch"));

            // ADAM-6317 (8 AI, 11 DI, 10 DO) needs 1.21 B20 / 2.01 B004 and has AI rows.
            var t6317 = new Adam63XXModbusTable(Adam6000Type.ADAM6317, "1.21 B20", "2.01 B004");
            Assert.Contains("AI burnout status,8,0097", t6317.GetModbusTable_0X());
            Assert.Contains("DO mode [ch4~9],6,0145", t6317.GetModbusTable_4X());
            Assert.Contains("DI mode [ch0~4],5,0359", t6317.GetModbusTable_4X());
            // The asserts show IsSupported is true only when the first version is at least the
            // second: 1.20 B99 fails against 1.21 B20, and 1.22 B01 passes.
            Assert.False(new Adam63XXModbusTable().IsSupported("1.20 B99", "1.21 B20"));
            Assert.True(new Adam63XXModbusTable().IsSupported("1.22 B01", "1.21 B20"));
        }

        [Fact]
        public void CommonLib_ChecksAddressesMasksAndIdleTime()
        {
            var info = new AdamInformation();
            Assert.True(CommonLib.IsValidIP("192.168.1.20", ref info));
            // On success the parsed address is written into info.IP.
            Assert.Equal(new byte[] { 192, 168, 1, 20 }, info.IP);
            // An all-zero address, a missing part, a part above 255 and an empty part all return
            // false. A non-numeric part instead throws FormatException.
            Assert.False(CommonLib.IsValidIP("0.0.0.0", ref info));
            Assert.False(CommonLib.IsValidIP("192.168.1", ref info));
            Assert.False(CommonLib.IsValidIP("192.168.1.256", ref info));
            Assert.False(CommonLib.IsValidIP("192.168..1", ref info));
            Assert.Throws<FormatException>(() => CommonLib.IsValidIP("192.168.1.x", ref info));

            Assert.True(CommonLib.IsValidSubnet("255.255.252.0", ref info));
            Assert.Equal(new byte[] { 255, 255, 252, 0 }, info.Subnet);
            Assert.False(CommonLib.IsValidSubnet("255.0.255.0", ref info));
            Assert.False(CommonLib.IsValidSubnet("255.255.255.255", ref info));

            // Unlike IsValidIP, the gateway check accepts 0.0.0.0.
            Assert.True(CommonLib.IsValidGateway("0.0.0.0", ref info));
            Assert.False(CommonLib.IsValidGateway("10.0.0.300", ref info));

            // 4095 is accepted and stored in HostIdleTime, while 1 and the empty string are
            // rejected.
            Assert.True(CommonLib.IsValidIdle("4095", ref info));
            Assert.Equal(4095, info.HostIdleTime);
            Assert.False(CommonLib.IsValidIdle("1", ref info));
            Assert.False(CommonLib.IsValidIdle("", ref info));

            // A trailing P is displayed as +, and other names pass through unchanged.
            Assert.Equal("6018+", CommonLib.GetModuleDisplayName("6018P"));
            Assert.Equal("6050", CommonLib.GetModuleDisplayName("6050"));
        }
    }
}
