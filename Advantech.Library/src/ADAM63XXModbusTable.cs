/*
 * Builds the Modbus address tables shown for a module, one list of 0X coil rows and one of 4X
 * register rows. Each row reads as description, length and a four-digit address. The constructor
 * splits the DI and DO channels between a six-channel CPU board and an IO board, and lays out
 * IO-board address blocks from those counts. It then calls InitTable, which picks the item groups
 * for the module type and sorts them by address. IO-board rows and channel-range labels appear
 * only when the IO board has DO channels and both firmware versions pass the per-model minimum.
 * Results are read back through GetModbusTable_0X and GetModbusTable_4X.
 */
using Advantech.Adam;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Advantech.Library
{
    public class Adam63XXModbusTable
    {
        /// <summary>
        /// One table row: its first address, how many coils or registers it spans, and the text
        /// shown for it.
        /// </summary>
        private struct Col
        {
            public int address;

            public int Length;

            public string description;
        }

        /// <summary>
        /// Model whose layout InitTable builds; it also selects the firmware minimums in
        /// IsSupportAdvancedDio.
        /// </summary>
        private Adam6000Type m_Adam6000Type;

        /// <summary>
        /// Coil rows formatted as "description,length,address" and sorted by address; null until
        /// InitTable runs.
        /// </summary>
        private string[] ModbusTable_0X;

        /// <summary>
        /// Holding-register rows, in the same format and order as ModbusTable_0X.
        /// </summary>
        private string[] ModbusTable_4X;

        /// <summary>
        /// Firmware versions compared against the minimums below; IsSupportAdvancedDio is the only
        /// reader.
        /// </summary>
        private string m_cpuFwVersion;

        private string m_ioFwVersion;

        /// <summary>
        /// Minimum firmware for advanced DIO on the IO board; IsSupportAdvancedDio compares against
        /// these same strings written inline.
        /// </summary>
        private const string A6350IoFwVerSupportDioAdvancedFuncOnIoBoard = "2.01 B003";

        private const string A6350CpuFwVerSupportDioAdvancedFuncOnIoBoard = "1.21 B12";

        private const string A6317IoFwVerSupportDioAdvancedFuncOnIoBoard = "2.01 B004";

        private const string A6317CpuFwVerSupportDioAdvancedFuncOnIoBoard = "1.21 B20";

        /// <summary>
        /// The CPU board has six DI and six DO channels; the constructor writes the literal 6 for
        /// this count.
        /// </summary>
        private const int CpuBoard_DiCount = 6;

        private const int IoBoard_DIStart = 0;

        /// <summary>
        /// The IO board takes channels 0 to count-1, and the CPU board takes the six channels after
        /// them.
        /// </summary>
        private int m_cpuBoardDiStart;

        private int m_cpuBoardDiEnd;

        private int m_ioBoardDiEnd;

        /// <summary>
        /// Total DI channels minus six; zero or below means the IO board has no DI.
        /// </summary>
        private int m_ioBoardDiCount;

        private const int CpuBoard_DoCount = 6;

        private const int IoBoard_DOStart = 0;

        private int m_cpuBoardDoStart;

        private int m_cpuBoardDoEnd;

        private int m_ioBoardDoEnd;

        private int m_ioBoardDoCount;

        /// <summary>
        /// Keys into the IO-board dictionaries; the matching Desc strings hold display text, though
        /// the builders below spell that text inline.
        /// </summary>
        private const string DiCounterValue = "DiCounterValue";

        private const string DiFrequencyValue = "DiFrequencyValue";

        private const string DoRemainedPulseOutputCount = "DoRemainedPulseOutputCount";

        private const string DiFilterLowSignalWidth = "DiFilterLowSignalWidth";

        private const string DiFilterHighSignalWidth = "DiFilterHighSignalWidth";

        private const string DoPulseOutLowLevelWidth = "DoPulseOutLowLevelWidth";

        private const string DoPulseOutHighLevelWidth = "DoPulseOutHighLevelWidth";

        private const string DoTotalPulseOutputCount = "DoTotalPulseOutputCount";

        private const string DoMode = "DoMode";

        private const string DiMode = "DiMode";

        private const string DiCounterValueDesc = "DI counter value";

        private const string DiFrequencyValueDesc = "DI frequency value";

        private const string DoRemainedPulseOutputCountDesc = "DO remained pulse output count";

        private const string DiFilterLowSignalWidthDesc = "DI filter low signal width";

        private const string DiFilterHighSignalWidthDesc = "DI filter high signal width";

        private const string DoPulseOutLowLevelWidthDesc = "DO pulse out low level width";

        private const string DoPulseOutHighLevelWidthDesc = "DO pulse out high level width";

        private const string DoTotalPulseOutputCountDesc = "DO total pulse output count";

        private const string DoModeDesc = "DO mode";

        private const string DiModeDesc = "DI mode";

        private const string DiCounterSwitch = "DiCounterSwitch";

        private const string DiClearCounter = "DiClearCounter";

        private const string DiFilterSwitch = "DiFilterSwitch";

        private const string DoPulseSwitch = "DoPulseSwitch";

        private const string DiCounterSwitchDesc = "DI start/stop counter";

        private const string DiClearCounterDesc = "DI clear counter";

        private const string DiFilterSwitchDesc = "DI enable/disable filter";

        private const string DoPulseSwitchDesc = "DO start/stop pulse";

        /// <summary>
        /// IO-board 4X rows keyed by the names above, with addresses from 301 upward; built once in
        /// the constructor.
        /// </summary>
        private Dictionary<string, Col> m_ioBoardDio4xMbInfo;

        /// <summary>
        /// IO-board 0X rows keyed by the switch names, with addresses from 305 upward.
        /// </summary>
        private Dictionary<string, Col> m_ioBoardDio0xMbInfo;

        /// <summary>
        /// Leaves every field at its default, so both tables stay null until InitTable is called.
        /// </summary>
        public Adam63XXModbusTable()
        {
        }

        /// <summary>
        /// The order matters. The channel ranges come first because the info-string helpers read
        /// them while the dictionaries are built. The dictionaries come before InitTable because
        /// its item getters index into them.
        /// </summary>
        public Adam63XXModbusTable(Adam6000Type i_Adam6000Type, string cpuFwVer, string ioFwVer)
        {
            m_cpuFwVersion = cpuFwVer;
            m_ioFwVersion = ioFwVer;
            m_Adam6000Type = i_Adam6000Type;
            int channelTotal = DigitalInput.GetChannelTotal(m_Adam6000Type);
            // Example: a total of 14 gives 8 IO-board channels, an IO range of 0~7 and a CPU range
            // of 8~13. With no IO-board channels the CPU range stays 0~5.
            m_ioBoardDiCount = channelTotal - 6;
            if (m_ioBoardDiCount > 0)
            {
                m_cpuBoardDiStart = m_ioBoardDiCount;
                m_ioBoardDiEnd = m_ioBoardDiCount - 1;
            }
            m_cpuBoardDiEnd = m_cpuBoardDiStart + 6 - 1;
            int channelTotal2 = DigitalOutput.GetChannelTotal(m_Adam6000Type);
            // The DO channels are split the same way as DI.
            m_ioBoardDoCount = channelTotal2 - 6;
            if (m_ioBoardDoCount > 0)
            {
                m_cpuBoardDoStart = m_ioBoardDoCount;
                m_ioBoardDoEnd = m_ioBoardDoCount - 1;
            }
            m_cpuBoardDoEnd = m_cpuBoardDoStart + 6 - 1;
            m_ioBoardDio4xMbInfo = InitIoBoardDio4xMbInfo(m_ioBoardDiCount, m_ioBoardDoCount);
            m_ioBoardDio0xMbInfo = InitIoBoardDio0xMbInfo(m_ioBoardDiCount, m_ioBoardDoCount);
            InitTable(i_Adam6000Type);
        }

        /// <summary>
        /// Lays the ten IO-board register blocks end to end from 301, each starting where the
        /// previous one ends. Counter, frequency and pulse-count blocks take two registers per
        /// channel, and the rest take one. With 8 DI and 8 DO: DiCounterValue 301 (16),
        /// DiFrequencyValue 317 (16), DoRemainedPulseOutputCount 333 (16), filter and pulse-width
        /// blocks at 349, 357, 365 and 373 (8 each), DoTotalPulseOutputCount 381 (16), DoMode 397,
        /// DiMode 405.
        /// </summary>
        private Dictionary<string, Col> InitIoBoardDio4xMbInfo(int ioBoardDiCount, int ioBoardDoCount)
        {
            int num = 301;
            Dictionary<string, Col> dictionary = new Dictionary<string, Col>();
            GetDoChannelInfoStrings(out var _, out var ioBoardInfo);
            GetDiChannelInfoStrings(out var _, out var ioBoardInfo2);
            (string, int, string)[] array = new(string, int, string)[10]
            {
                ("DiCounterValue", ioBoardDiCount * 2, "DI counter value " + ioBoardInfo2),
                ("DiFrequencyValue", ioBoardDiCount * 2, "DI frequency value " + ioBoardInfo2),
                ("DoRemainedPulseOutputCount", ioBoardDoCount * 2, "DO remained pulse output count " + ioBoardInfo),
                ("DiFilterLowSignalWidth", ioBoardDiCount, "DI filter low signal width " + ioBoardInfo2),
                ("DiFilterHighSignalWidth", ioBoardDiCount, "DI filter high signal width " + ioBoardInfo2),
                ("DoPulseOutLowLevelWidth", ioBoardDoCount, "DO pulse out low level width " + ioBoardInfo),
                ("DoPulseOutHighLevelWidth", ioBoardDoCount, "DO pulse out high level width " + ioBoardInfo),
                ("DoTotalPulseOutputCount", ioBoardDoCount * 2, "DO total pulse output count " + ioBoardInfo),
                ("DoMode", ioBoardDoCount, "DO mode " + ioBoardInfo),
                ("DiMode", ioBoardDiCount, "DI mode " + ioBoardInfo2)
            };
            // Array order fixes the addresses, so moving an entry shifts every block after it.
            foreach ((string, int, string) valueTuple in array)
            {
                dictionary.Add(valueTuple.Item1, new Col
                {
                    address = num,
                    Length = valueTuple.Item2,
                    description = valueTuple.Item3
                });
                num += valueTuple.Item2;
            }
            return dictionary;
        }

        /// <summary>
        /// Lays the four IO-board coil blocks from 305. Each block's Length is the channel count,
        /// but the next block starts after that count rounded up to a multiple of 16.
        /// </summary>
        private Dictionary<string, Col> InitIoBoardDio0xMbInfo(int ioBoardDiCount, int ioBoardDoCount)
        {
            int num = 305;
            Dictionary<string, Col> dictionary = new Dictionary<string, Col>();
            GetDoChannelInfoStrings(out var _, out var ioBoardInfo);
            GetDiChannelInfoStrings(out var _, out var ioBoardInfo2);
            // num2 ends as ceil(DI count / 16) × 16: 8 channels give 16, 20 give 32, and 0 gives
            // 0. num3 does the same for DO.
            int num2 = ioBoardDiCount / 16 + ((ioBoardDiCount % 16 > 0) ? 1 : 0);
            num2 = num2 * 16 - ioBoardDiCount;
            num2 += ioBoardDiCount;
            int num3 = ioBoardDoCount / 16 + ((ioBoardDoCount % 16 > 0) ? 1 : 0);
            num3 = num3 * 16 - ioBoardDoCount;
            num3 += ioBoardDoCount;
            (string, int, int, string)[] array = new(string, int, int, string)[4]
            {
                ("DiCounterSwitch", ioBoardDiCount, num2, "DI start/stop counter " + ioBoardInfo2),
                ("DiClearCounter", ioBoardDiCount, num2, "DI clear counter " + ioBoardInfo2),
                ("DiFilterSwitch", ioBoardDiCount, num2, "DI enable/disable filter " + ioBoardInfo2),
                ("DoPulseSwitch", ioBoardDoCount, num3, "DO start/stop pulse " + ioBoardInfo)
            };
            // With 8 DI and 8 DO channels the blocks start at 305, 321, 337 and 353.
            foreach ((string, int, int, string) valueTuple in array)
            {
                dictionary.Add(valueTuple.Item1, new Col
                {
                    address = num,
                    Length = valueTuple.Item2,
                    description = valueTuple.Item4
                });
                num += valueTuple.Item3;
            }
            return dictionary;
        }

        /// <summary>
        /// Public, so it can rebuild the tables for another model, but the channel ranges and
        /// IO-board dictionaries stay as the constructor computed them. Any other model falls back
        /// to Init_ADAM6300.
        /// </summary>
        public void InitTable(Adam6000Type i_Adam6000Type)
        {
            m_Adam6000Type = i_Adam6000Type;
            switch (m_Adam6000Type)
            {
                case Adam6000Type.ADAM6317:
                    Init_ADAM6317();
                    break;
                case Adam6000Type.ADAM6315:
                    Init_ADAM6315();
                    break;
                case Adam6000Type.ADAM6350:
                    Init_ADAM6350();
                    break;
                case Adam6000Type.ADAM6360D:
                    Init_ADAM6360D();
                    break;
                case Adam6000Type.ADAM6366:
                    Init_ADAM6366();
                    break;
                default:
                    Init_ADAM6300();
                    break;
            }
        }

        /// <summary>
        /// Compares the major revision, then the minor one, as parsed by
        /// Configuration.ParseVersion, and discards its first output. Equal major and minor count
        /// as supported.
        /// </summary>
        public bool IsSupported(string fwVersion, string supportedFwVersion)
        {
            Configuration.ParseVersion(ref fwVersion, out var _, out var majorRev, out var minorRev);
            Configuration.ParseVersion(ref supportedFwVersion, out var _, out var majorRev2, out var minorRev2);
            if (majorRev > majorRev2)
            {
                return true;
            }
            if (majorRev == majorRev2)
            {
                if (minorRev >= minorRev2)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored array itself, so a caller's changes alter later reads; null before
        /// InitTable.
        /// </summary>
        public string[] GetModbusTable_0X()
        {
            return ModbusTable_0X;
        }

        /// <summary>
        /// Same as GetModbusTable_0X, for the register rows.
        /// </summary>
        public string[] GetModbusTable_4X()
        {
            return ModbusTable_4X;
        }

        /// <summary>
        /// CPU-board coils sit at fixed addresses, six channels each. IO-board rows are appended
        /// only when GetDiChannelInfoStrings returned a non-empty label.
        /// </summary>
        private List<Col> GetDiItems_0X()
        {
            GetDiChannelInfoStrings(out var cpuBoardInfo, out var ioBoardInfo);
            List<Col> list = new List<Col>();
            list.Add(new Col
            {
                description = "DI value",
                Length = 32,
                address = 1
            });
            list.Add(new Col
            {
                description = "DI start/stop counter " + cpuBoardInfo,
                Length = 6,
                address = 65
            });
            list.Add(new Col
            {
                description = "DI clear Counter " + cpuBoardInfo,
                Length = 6,
                address = 73
            });
            list.Add(new Col
            {
                description = "DI enable/disable filter " + cpuBoardInfo,
                Length = 6,
                address = 81
            });
            // An empty label means no advanced DIO or no IO-board DO, so the dictionary entries
            // are left out.
            if (ioBoardInfo != "")
            {
                list.Add(m_ioBoardDio0xMbInfo["DiCounterSwitch"]);
                list.Add(m_ioBoardDio0xMbInfo["DiClearCounter"]);
                list.Add(m_ioBoardDio0xMbInfo["DiFilterSwitch"]);
            }
            return list;
        }

        /// <summary>
        /// DO value bits at 33 and CPU pulse switches at 89. The IO-board pulse-switch block is
        /// added under the same condition as the DI items.
        /// </summary>
        private List<Col> GetDoItems_0X()
        {
            GetDoChannelInfoStrings(out var cpuBoardInfo, out var ioBoardInfo);
            List<Col> list = new List<Col>();
            list.Add(new Col
            {
                description = "DO value",
                Length = 32,
                address = 33
            });
            list.Add(new Col
            {
                description = "DO start/stop pulse " + cpuBoardInfo,
                Length = 6,
                address = 89
            });
            if (ioBoardInfo != "")
            {
                list.Add(m_ioBoardDio0xMbInfo["DoPulseSwitch"]);
            }
            return list;
        }

        /// <summary>
        /// Analog input has only an eight-coil burnout status at 97.
        /// </summary>
        private List<Col> GetAiItems_0X()
        {
            return new List<Col>
            {
                new Col
                {
                    description = "AI burnout status",
                    Length = 8,
                    address = 97
                }
            };
        }

        private List<Col> GetAoItems_0X()
        {
            return null;
        }

        /// <summary>
        /// CPU-board counter and frequency blocks span 12 registers, two for each of six channels.
        /// All fixed addresses here stay below 301, where the IO-board blocks begin.
        /// </summary>
        private List<Col> GetDiItems_4X()
        {
            GetDiChannelInfoStrings(out var cpuBoardInfo, out var ioBoardInfo);
            List<Col> list = new List<Col>();
            list.Add(new Col
            {
                description = "DI counter value " + cpuBoardInfo,
                Length = 12,
                address = 33
            });
            list.Add(new Col
            {
                description = "DI frequency value " + cpuBoardInfo,
                Length = 12,
                address = 45
            });
            list.Add(new Col
            {
                description = "DI filter low signal width " + cpuBoardInfo,
                Length = 6,
                address = 109
            });
            list.Add(new Col
            {
                description = "DI filter high signal width " + cpuBoardInfo,
                Length = 6,
                address = 115
            });
            list.Add(new Col
            {
                description = "All DI status",
                Length = 2,
                address = 221
            });
            // IO-board DI blocks, including DiMode, which has no CPU-board entry in this list.
            if (ioBoardInfo != "")
            {
                list.Add(m_ioBoardDio4xMbInfo["DiCounterValue"]);
                list.Add(m_ioBoardDio4xMbInfo["DiFrequencyValue"]);
                list.Add(m_ioBoardDio4xMbInfo["DiFilterLowSignalWidth"]);
                list.Add(m_ioBoardDio4xMbInfo["DiFilterHighSignalWidth"]);
                list.Add(m_ioBoardDio4xMbInfo["DiMode"]);
            }
            return list;
        }

        /// <summary>
        /// The CPU-board DO mode block at 145 and the IO-board blocks depend on the firmware check;
        /// the rest is always listed. The order of adds does not matter, because InitTableItems
        /// sorts by address.
        /// </summary>
        private List<Col> GetDoItems_4X()
        {
            GetDoChannelInfoStrings(out var cpuBoardInfo, out var ioBoardInfo);
            List<Col> list = new List<Col>();
            list.Add(new Col
            {
                description = "DO remained pulse output count " + cpuBoardInfo,
                Length = 12,
                address = 57
            });
            list.Add(new Col
            {
                description = "DO pulse out low level width " + cpuBoardInfo,
                Length = 6,
                address = 121
            });
            list.Add(new Col
            {
                description = "DO pulse out high level width " + cpuBoardInfo,
                Length = 6,
                address = 127
            });
            list.Add(new Col
            {
                description = "DO total pulse output count " + cpuBoardInfo,
                Length = 12,
                address = 133
            });
            if (IsSupportAdvancedDio(m_Adam6000Type, m_cpuFwVersion, m_ioFwVersion))
            {
                list.Add(new Col
                {
                    description = "DO mode " + cpuBoardInfo,
                    Length = 6,
                    address = 145
                });
            }
            if (ioBoardInfo != "")
            {
                list.Add(m_ioBoardDio4xMbInfo["DoRemainedPulseOutputCount"]);
                list.Add(m_ioBoardDio4xMbInfo["DoPulseOutLowLevelWidth"]);
                list.Add(m_ioBoardDio4xMbInfo["DoPulseOutHighLevelWidth"]);
                list.Add(m_ioBoardDio4xMbInfo["DoTotalPulseOutputCount"]);
                list.Add(m_ioBoardDio4xMbInfo["DoMode"]);
            }
            list.Add(new Col
            {
                description = "All DO status",
                Length = 2,
                address = 223
            });
            return list;
        }

        /// <summary>
        /// Analog register blocks: raw value at 1 and channel status at 9 (8 each), scaled value at
        /// 17 (16), range type at 101.
        /// </summary>
        private List<Col> GetAiItems_4X()
        {
            return new List<Col>
            {
                new Col
                {
                    description = "AI raw value",
                    Length = 8,
                    address = 1
                },
                new Col
                {
                    description = "AI channel status",
                    Length = 8,
                    address = 9
                },
                new Col
                {
                    description = "AI scaled value",
                    Length = 16,
                    address = 17
                },
                new Col
                {
                    description = "AI range type",
                    Length = 8,
                    address = 101
                }
            };
        }

        private List<Col> GetAoItems_4X()
        {
            return null;
        }

        /// <summary>
        /// Builds labels such as "[ch8~13]" and "[ch0~7]" for the descriptions. Both stay empty
        /// unless the IO board has DO channels and advanced DIO is supported, and that condition
        /// also gates every IO-board row.
        /// </summary>
        private void GetDoChannelInfoStrings(out string cpuBoardInfo, out string ioBoardInfo)
        {
            cpuBoardInfo = "";
            ioBoardInfo = "";
            if (m_ioBoardDoCount > 0 && IsSupportAdvancedDio(m_Adam6000Type, m_cpuFwVersion, m_ioFwVersion))
            {
                cpuBoardInfo = $"[ch{m_cpuBoardDoStart}~{m_cpuBoardDoEnd}]";
                // The IO-board range always starts at channel 0.
                ioBoardInfo = $"[ch{0}~{m_ioBoardDoEnd}]";
            }
        }

        /// <summary>
        /// Only ADAM6350 and ADAM6317 can pass, and only when both the CPU and IO firmware meet
        /// that model's minimum; the check reads the stored version fields.
        /// </summary>
        private bool IsSupportAdvancedDio(Adam6000Type type, string cpuFwVersion, string ioFwVersion)
        {
            bool result = false;
            if (type == Adam6000Type.ADAM6350)
            {
                if (IsSupported(m_cpuFwVersion, "1.21 B12") && IsSupported(m_ioFwVersion, "2.01 B003"))
                {
                    result = true;
                }
            }
            else if (type == Adam6000Type.ADAM6317 && IsSupported(m_cpuFwVersion, "1.21 B20") && IsSupported(m_ioFwVersion, "2.01 B004"))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Same condition as GetDoChannelInfoStrings, but the labels show the DI ranges.
        /// </summary>
        private void GetDiChannelInfoStrings(out string cpuBoardInfo, out string ioBoardInfo)
        {
            cpuBoardInfo = "";
            ioBoardInfo = "";
            if (m_ioBoardDoCount > 0 && IsSupportAdvancedDio(m_Adam6000Type, m_cpuFwVersion, m_ioFwVersion))
            {
                cpuBoardInfo = $"[ch{m_cpuBoardDiStart}~{m_cpuBoardDiEnd}]";
                ioBoardInfo = $"[ch{0}~{m_ioBoardDiEnd}]";
            }
        }

        /// <summary>
        /// Each table collects the groups enabled by the flags, sorts them by start address and
        /// formats them; every call replaces both tables.
        /// </summary>
        private void InitTableItems(bool DiSupport, bool DoSupport, bool AiSupport, bool AoSupport)
        {
            List<Col> list = new List<Col>();
            if (DiSupport)
            {
                list.AddRange(GetDiItems_0X());
            }
            if (DoSupport)
            {
                list.AddRange(GetDoItems_0X());
            }
            if (AiSupport)
            {
                list.AddRange(GetAiItems_0X());
            }
            if (AoSupport)
            {
                list.AddRange(GetAoItems_0X());
            }
            // Sorting makes output order independent of the order of adds; IO-board rows end up
            // after all CPU-board rows because their blocks begin at 301 or 305.
            list.Sort((Col x, Col y) => x.address.CompareTo(y.address));
            ModbusTable_0X = ListToTableArray(list);
            List<Col> list2 = new List<Col>();
            if (DiSupport)
            {
                list2.AddRange(GetDiItems_4X());
            }
            if (DoSupport)
            {
                list2.AddRange(GetDoItems_4X());
            }
            if (AiSupport)
            {
                list2.AddRange(GetAiItems_4X());
            }
            if (AoSupport)
            {
                list2.AddRange(GetAoItems_4X());
            }
            list2.Sort((Col x, Col y) => x.address.CompareTo(y.address));
            ModbusTable_4X = ListToTableArray(list2);
        }

        /// <summary>
        /// Formats each row as description, length and zero-padded address, for example "DI
        /// value,32,0001".
        /// </summary>
        private string[] ListToTableArray(List<Col> list)
        {
            string[] array = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                Col col = list[i];
                array[i] = col.description + "," + col.Length.ToString() + "," + col.address.ToString("0000");
            }
            return array;
        }

        /// <summary>
        /// The default 6300 layout, 6317 and 6315 include analog input items, while 6350, 6360D and
        /// 6366 list only digital ones; none enables analog output.
        /// </summary>
        private void Init_ADAM6300()
        {
            InitTableItems(DiSupport: true, DoSupport: true, AiSupport: true, AoSupport: false);
        }

        private void Init_ADAM6317()
        {
            InitTableItems(DiSupport: true, DoSupport: true, AiSupport: true, AoSupport: false);
        }

        private void Init_ADAM6315()
        {
            InitTableItems(DiSupport: true, DoSupport: true, AiSupport: true, AoSupport: false);
        }

        private void Init_ADAM6350()
        {
            InitTableItems(DiSupport: true, DoSupport: true, AiSupport: false, AoSupport: false);
        }

        private void Init_ADAM6360D()
        {
            InitTableItems(DiSupport: true, DoSupport: true, AiSupport: false, AoSupport: false);
        }

        private void Init_ADAM6366()
        {
            InitTableItems(DiSupport: true, DoSupport: true, AiSupport: false, AoSupport: false);
        }
    }
}
