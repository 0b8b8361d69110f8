/*
 * Represents one EtherCAT sub-device that is reached through a shared UDP socket. The constructor
 * runs in a fixed order: it queries the error state, resolves the PDO assignments, fills the type
 * map, builds the input and output PDO maps, and then calls EvaluateFunctionType. That call
 * derives the channel counts, sizes, index offsets, FunctionBitMap flags and the SDO feature map.
 * After that, analog input value entries are renamed with "_Raw" and bit-sized process-image
 * buffers are allocated. Bulk PDO access uses a snapshot pattern: a refresh call reloads a byte
 * buffer and its BitArray view, field accessors decode or encode entries at their bit offsets, and
 * TransmitOutputPdo sends the whole output image. SDO and partial PDO access go by object index
 * and subindex instead, converting values through the entry's TypeInfo, while the predefine
 * helpers only toggle the Specified flags of the Tx and Rx PDO assignment arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Advantech.Adam;
using EthercatTool.EtherCAT.ESI;

namespace Advantech.AmaxLib.Core
{
    /// <summary>
    /// Amax ethercat subdevice class.
    /// </summary>
    public class EcatSubDevice
    {
        /// <summary>
        /// 取得測量單位。
        /// </summary>
        public static string UnitStrmV = "mV";
        /// <summary>
        /// These unit strings are public static fields and are not readonly, so assigning one
        /// changes it for every caller in the process; the range table above writes the same
        /// literals directly instead of referencing these fields.
        /// </summary>
        public static string UnitStrV = "V";
        public static string UnitStrmA = "mA";
        public static string UnitStrA = "A";
        public static string UnitStrDegreeC = "°C";

        /// <summary>
        /// 取得或設定數值範圍。
        /// </summary>
        public static readonly ValueRangeInfo[] ValueRangeTable =
        {
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mV_Neg50To50,            fLow = -0.050,  fHigh =  0.050, strUnit = "mV"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mV_Neg100To100,           fLow = -0.100,  fHigh =  0.100, strUnit = "mV"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mV_Neg150To150,           fLow = -0.150,  fHigh =  0.150, strUnit = "mV"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mV_Neg500To500,           fLow = -0.500,  fHigh =  0.500, strUnit = "mV"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_Neg1To1,               fLow = -1.000,  fHigh =  1.000, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_Neg2pt5To2pt5,         fLow = -2.500,  fHigh =  2.500, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_Neg5To5,               fLow = -5.000,  fHigh =  5.000, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_Neg10To10,              fLow = -10.000, fHigh =  10.000, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mV_0To150,  fLow =   0.000,    fHigh =  0.150, strUnit = "mV"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mV_0To500,                fLow =   0.000, fHigh =  0.500, strUnit = "mV"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_0To1,                  fLow =   0.000,   fHigh =  1.000, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_0To5,                  fLow =   0.000,   fHigh =  5.000, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_0To10,                 fLow =   0.000,   fHigh =  10.000, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Balcon500_Neg30To120,     fLow = -30.000, fHigh =  120.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Ni518_Neg80To100,         fLow = -80.000, fHigh =  100.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Ni518_0To100,             fLow =   0.000, fHigh =  100.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt100_Neg200To420,        fLow =-200.000, fHigh =  420.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt100_Neg50To150,         fLow = -50.000, fHigh =  150.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt100_0To100,             fLow =   0.000, fHigh =  100.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt100_0To200,             fLow =   0.000, fHigh =  200.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt100_0To400,             fLow =   0.000, fHigh =  400.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt100_Neg200To200,        fLow =-200.000, fHigh =  200.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt392_Neg50To150,        fLow = -50.000, fHigh =  150.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt392_0To100,           fLow =   0.000, fHigh =  100.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt392_0To200,           fLow =   0.000, fHigh =  200.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt392_0To400,           fLow =   0.000, fHigh =  400.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt392_Neg200To200,      fLow =-200.000, fHigh =  200.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Pt1000_Neg40To160,        fLow = -40.000, fHigh =  160.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Jtype_0To760C,           fLow =   0.000, fHigh =  760.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Ktype_0To1370C,           fLow =   0.000, fHigh = 1370.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Ttype_Neg100To400C,       fLow =-100.000, fHigh =  400.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Etype_0To1000C,          fLow =   0.000, fHigh = 1000.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Rtype_500To1750C,         fLow = 500.000, fHigh = 1750.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Stype_500To1750C,         fLow = 500.000, fHigh = 1750.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Btype_500To1800C,         fLow = 500.000, fHigh = 1800.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Ntype_Neg270To1300C,     fLow =-270.000, fHigh = 1300.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.Rtype_200To1300C,         fLow = 200.000, fHigh = 1300.000, strUnit = "°C"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mA_4To20,                fLow =   4.000,   fHigh =  20.000, strUnit = "mA"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mA_Neg20To20,             fLow = -20.000, fHigh =  20.000, strUnit = "mA"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.mA_0To20,                fLow =   0.000,   fHigh =  20.000, strUnit = "mA"  },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.V_0To30,                 fLow =   0.000,   fHigh =  30.000, strUnit = "V"   },
          new ValueRangeInfo{ iGainCode = AmaxValueRange.A_0To3,                 fLow =   0.000,   fHigh =  3.000, strUnit = "A"   },
        };

        /// <summary>
        /// 取得溫度類型的增益起始。
        /// </summary>
        public static readonly AmaxValueRange Temperature_Gain_Start = AmaxValueRange.Balcon500_Neg30To120;

        /// <summary>
        /// 取得溫度類型的增益結束。
        /// </summary>
        public static readonly AmaxValueRange Temperature_Gain_End = AmaxValueRange.Ntype_Neg270To1300C;

        #region AI
        /// <summary>
        /// Input-PDO name patterns for analog input channels. The {0} placeholder is filled through
        /// string.Format with a zero-based channel number, so channel 2 yields "AI2_BurnOut",
        /// "AI2_OverRange" and so on. The bare "AI{0}" shape is the same shape that the constructor
        /// later renames to "AI{n}_Raw".
        /// </summary>
        private static readonly string[] AiFeaturePdoInKeyWord = {
            "AI{0}_BurnOut",
            "AI{0}_OverRange",
            "AI{0}_UnderRange",
            "AI{0}",
            "AI{0}_Raw",
            "AI{0}_Scale"
        };

        /// <summary>
        /// Configuration (SDO) name patterns per analog input channel, expanded the same way:
        /// "AI{0}_Range" for channel 0 becomes "AI0_Range". Once added, these names are looked up
        /// through the case-insensitive feature map.
        /// </summary>
        private static readonly string[] AiFeatureCfgKeyWord = {
            "AI{0}_EnBurnOut",
            "AI{0}_Range",
            "AI{0}_ZeroCalibration",
            "AI{0}_SpanCalibration",
            "AI{0}_BurnOutValue"
        };
        #endregion

        #region AO
        /// <summary>
        /// Input-PDO name patterns for analog output channels; both contain {0} and are expanded
        /// with a channel number, e.g. "AO1_BurnOut" for channel 1.
        /// </summary>
        private static readonly string[] AoFeaturePdoInKeyWord = {
            "AO{0}_BurnOut",
            "AO{0}"
        };

        /// <summary>
        /// The single output pattern has the same text as the second input pattern. Because the
        /// input and output maps are separate dictionaries, the same name such as "AO0" can exist
        /// in both and resolve to different entries.
        /// </summary>
        private static readonly string[] AoFeaturePdoOutKeyWord = {
            "AO{0}"
        };

        /// <summary>
        /// Configuration name patterns per analog output channel; each is expanded with a channel
        /// number, e.g. "AO3_SafeStateValue" for channel 3.
        /// </summary>
        private static readonly string[] AoFeatureCfgKeyWord = {
            "AO{0}_EnSlewRate",
            "AO{0}_EnSafeState",
            "AO{0}_EnStartupState",
            "AO{0}_Range",
            "AO{0}_SlewRate",
            "AO{0}_SafeStateValue",
            "AO{0}_OutputCurrentUnder4mA"
        };
        #endregion

        #region CNT
        /// <summary>
        /// Counter input PDO names use the "CI" prefix with the channel number in {0}, e.g.
        /// "CI0_Counter_Value" for channel 0.
        /// </summary>
        private static readonly string[] CntFeaturePdoInKeyWord = {
            "CI{0}_Set_Counter_Done",
            "CI{0}_Latch_Z_Valid",
            "CI{0}_Latch_External_Valid",
            "CI{0}_Over_Flow",
            "CI{0}_Under_Flow",
            "CI{0}_Status_of_Input_A",
            "CI{0}_Status_of_Input_B",
            "CI{0}_Status_of_Input_Z",
            "CI{0}_Status_of_external_Latch",
            "CI{0}_Counter_Value",
            "CI{0}_Latch_Value",
            "CI{0}_Frequency_Value"
        };

        /// <summary>
        /// Counter output PDO names use the "CO" prefix; channel 1 yields "CO1_Set_Counter_Value".
        /// </summary>
        private static readonly string[] CntFeaturePdoOutKeyWord = {
            "CO{0}_Set_Counter",
            "CO{0}_Enable_Latch_Z",
            "CO{0}_Enable_Latch_External",
            "CO{0}_Set_Counter_Value"
        };

        /// <summary>
        /// Counter configuration names use a bare "C" prefix, e.g. "C0_Mode_Select", so they differ
        /// from the input and output names even for the same channel.
        /// </summary>
        private static readonly string[] CntFeatureCfgKeyWord = {
            "C{0}_Mode_Select",
            "C{0}_Enable_Z_Pulse_Reset",
            "C{0}_Z_Pulse_Active_Polarity",
            "C{0}_Enable_External_Reset",
            "C{0}_External_Latch_Active_Polarity",
            "C{0}_Enable_Register_Reload",
            "C{0}_Reload_Counter_Values",
            "C{0}_Input_Filter_Time"
        };
        #endregion

        #region Common Feature
        /// <summary>
        /// Device-wide configuration names with no placeholder, so string.Format leaves them
        /// unchanged and each matches at most once per device.
        /// </summary>
        private static readonly string[] CommonFeatureCfgKeyWord = {
            "LocateModule",
            "AllowCalibration",
            "UnderWindFlow",
            "Encoder_Firmware_Version",
            "Alarm_Ststus",
            "LED_Trigger",
            "AI_SamplingRate",
            "CJC_Offset",
            "DI_EnFilter",
            "DI_FilterTime"
        };

        /// <summary>
        /// The same "Software version" literal is also looked up directly by ReadFwVersion.
        /// </summary>
        private static readonly string[] CommonFeature2CfgKeyWord = {
            "Software version"
        };
        #endregion

        #region DIO
        /// <summary>
        /// Digital input and output names carry only the channel number, e.g. "DI5" or "DO5".
        /// </summary>
        private static readonly string[] DiFeaturePdoInKeyWord = {
            "DI{0}"
        };

        private static readonly string[] DoFeaturePdoOutKeyWord = {
            "DO{0}"
        };

        /// <summary>
        /// Safe-state configuration names per digital output channel, e.g. "DO2_EnSafeState" for
        /// channel 2.
        /// </summary>
        private static readonly string[] DoFeatureCfgKeyWord = {
            "DO{0}_EnSafeState",
            "DO{0}_SafeStateValue"
        };
        #endregion

        #region Power
        /// <summary>
        /// Fixed auxiliary input names for the power function, with no placeholder.
        /// InitPowerDiagnosisFunction counts input-PDO keys containing "DI", which includes the
        /// four "DI0" to "DI3" names listed here.
        /// </summary>
        private static readonly string[] PowerFeaturePdoInAuxKeyWord = {
            "Over_Voltage_1",
            "Under_Voltage_1",
            "Over_Voltage_2",
            "Under_Voltage_2",
            "Over_Current",
            "DI0",
            "DI1",
            "DI2",
            "DI3"
        };
        #endregion

        /// <summary>
        /// Substrings searched with string.Contains in the first Name of each TxPdo or RxPdo to
        /// classify that PDO. Contains is ordinal and case-sensitive, so a PDO named "analog input
        /// channel 1" would not match the first string.
        /// </summary>
        private const string AiFeatureString = "Analog Input Channel";
        private const string AoFeatureString = "Analog Output Channel";
        private const string DiFeatureString = "Digital Input";
        private const string DoFeatureString = "Digital Output";
        private const string CounterInFeatureString = "ENC Input Channel";
        private const string CounterOutFeatureString = "ENC Output Channel";
        /// <summary>
        /// A match on this string only switches the power function on; the power channel count
        /// comes from input-PDO key names instead of from the PDO itself.
        /// </summary>
        private const string PowerDiagnosisFeatureString = "Inputs process data mapping";
        private const string ComFeatureString0 = "COM";
        private const string ComFeatureString1 = "Modbus";
        #region private data
        /// <summary>
        /// Holds the DeviceInfo given to the constructor. It is updated by the error-state queries,
        /// the PDO assignment refresh, SetModuleAsCoupler and SetSubDeviceGroupInfo, and
        /// GetDeviceInfo returns it.
        /// </summary>
        private DeviceInfo m_deviceInfo;
        /// <summary>
        /// Flags are only ever added with |=. General is always set, Power alone is added for
        /// sub-device id -1, and otherwise each Init*Function adds its flag when it finds matching
        /// PDOs; nothing in this class clears a flag.
        /// </summary>
        private FunctionBitMap m_functionBitMap;
        /// <summary>
        /// Channel counts are filled through the out parameters of the Init*Function calls in
        /// EvaluateFunctionType. They stay 0 for a power-only device or one whose ESI carries no
        /// device info.
        /// </summary>
        private UInt32 m_aiChannelCount;
        private UInt32 m_aoChannelCount;
        private UInt32 m_diChannelCount;
        private UInt32 m_doChannelCount;
        private UInt32 m_cntChannelCount;
        private UInt32 m_pwrDiChannelCount;
        private UInt32 m_comPortChannelCount;
        /// <summary>
        /// Data sizes are bit counts, not byte counts: each is the sum of BitLen over the entries
        /// of one PDO. For example, entries of 16 and 16 bits give 32.
        /// </summary>
        private UInt32 m_aiChannelInputDataSize;
        private UInt32 m_aoChannelInputDataSize;
        private UInt32 m_aoChannelOutputDataSize;
        private UInt32 m_cntChannelInputDataSize;
        private UInt32 m_cntChannelOutputDataSize;
        /// <summary>
        /// Each index offset is the object-index distance between consecutive channels. For
        /// example, channel objects at 0x6000 and 0x6010 give an offset of 0x10.
        /// </summary>
        private UInt32 m_aiChannelInputIndexOffset;
        private UInt32 m_aoChannelInputIndexOffset;
        private UInt32 m_aoChannelOutputIndexOffset;
        private UInt32 m_diChannelInputIndexOffset;
        private UInt32 m_doChannelOutputIndexOffset;
        private UInt32 m_cntChannelInputIndexOffset;
        private UInt32 m_cntChannelOutputIndexOffset;
        /// <summary>
        /// The constructor sizes these buffers from the summed bit sizes of the maps. Every
        /// successful device read replaces the byte buffer and rebuilds its BitArray from it, so
        /// the view's length becomes the received byte count times 8.
        /// </summary>
        private byte[] m_inputPdoBuf;
        private BitArray m_inputPdoBufBitArray;
        private byte[] m_outputPdoBuf;
        private BitArray m_outputPdoBufBitArray;
        internal ModuleEsiInfo m_moduleEsiInfo;
        internal string m_vendorId;
        /// <summary>
        /// Shared UDP socket, passed in by reference. It may be null only when the instance was
        /// built as virtual.
        /// </summary>
        private AdamSocket m_adamUDP;
        private RawDataAccess m_ecatDataAccess;
        /// <summary>
        /// Created only when the DO flag is set; otherwise it stays null unless assigned through
        /// the property.
        /// </summary>
        internal DoPulseDataAccess m_odmDoPulseDataAccess;
        /// <summary>
        /// Created only when the DI flag is set, and created again in SetSubDeviceGroupInfo;
        /// otherwise it stays null.
        /// </summary>
        internal SoftDiCounter m_softDiCnt;
        /// <summary>
        /// Filled by PdoMappingManager.ReflashPdoAssignmentSetting in the constructor. Their
        /// Specified flags drive GetPdoAssignment, the predefine helpers and the counter size sums.
        /// </summary>
        internal PdoAssignment[] m_txPdoAssignments;
        internal PdoAssignment[] m_rxPdoAssignments;
        /// <summary>
        /// Named predefine options produced together with the slots during the assignment refresh;
        /// a null value makes the predefine methods do nothing.
        /// </summary>
        private TwinCatPredefine[] m_twinCatPredefines;
        private EtherCatSlot[] m_ethernetCatSlots;
        /// <summary>
        /// SDO feature map from object name to entry, keyed case-insensitively, so "software
        /// version" and "Software version" resolve to the same entry.
        /// </summary>
        private Dictionary<string, EcatOdEntry> m_featureMap = new Dictionary<string, EcatOdEntry>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Type map keyed by ESI type name with the default ordinal, case-sensitive comparer.
        /// </summary>
        private Dictionary<String, TypeInfo> m_typeMap = new Dictionary<String, TypeInfo>();
        /// <summary>
        /// The input-PDO map is case-insensitive, but the output map below uses the default
        /// comparer. For example, "ao0" can still find an input entry but never an output entry.
        /// </summary>
        private Dictionary<String, EcatOdEntry> m_inputPdoMap = new Dictionary<string, EcatOdEntry>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<String, EcatOdEntry> m_outputPdoMap = new Dictionary<String, EcatOdEntry>();
        #endregion

        /// <summary>
        /// Initializes a new instance of the EcatSubDevice class.
        /// </summary>
        internal EcatSubDevice(string vendorId, ModuleEsiInfo moduleEsiInfo, ref AdamSocket adamUDP, DeviceInfo deviceInfo, bool isVirtual = false)
        {
            // ESI info is required even for virtual instances; only the socket may be absent, and
            // only when isVirtual is true.
            if (moduleEsiInfo == null)
            {
                throw new ArgumentNullException("moduleEsiInfo");
            }
            if (!isVirtual && adamUDP == null)
            {
                throw new ArgumentNullException("adamUDP");
            }

            m_vendorId = vendorId;
            m_moduleEsiInfo = moduleEsiInfo;
            m_adamUDP = adamUDP;
            // The raw data accessor and the three services are created before any early return.
            // Every instance therefore has them, including power-only ones and those without ESI
            // device info.
            RawDataAccess = new RawDataAccess(ref adamUDP, deviceInfo.SubDeviceId);
            Pdo = new PdoService(this);
            Sdo = new SdoService(this);
            Register = new RegisterService(this);
            m_functionBitMap |= FunctionBitMap.General;
            m_deviceInfo = deviceInfo;
            // Sub-device id -1 marks the power entry. It gets General plus Power, skips all ESI
            // parsing, and keeps empty maps and null PDO buffers.
            if (deviceInfo.SubDeviceId == -1)
            {
                m_functionBitMap |= FunctionBitMap.Power;
                return;
            }

            // Without ESI device info nothing else can be parsed. The instance keeps only the
            // General flag, and its PDO buffers stay null.
            if (m_moduleEsiInfo.EtherCatDeviceInfoRef == null)
            {
                return;
            }

            // A virtual instance never talks to the device and is marked ErrorFree. A real one
            // asks the device for its state, and any failed or unparsable reply leaves the state
            // as ScanBusy.
            if (isVirtual)
            {
                m_deviceInfo.CurrentState = ErrSubDeviceState.ErrorFree;
            }
            else if (!GetErrorState(ref m_deviceInfo.CurrentState))
            {
                m_deviceInfo.CurrentState = ErrSubDeviceState.ScanBusy;
            }

            // The assignment refresh must run first. The PDO map built two lines below depends on
            // the Tx/Rx assignments, and InitCounter5081Function later reads both the assignments
            // and the predefine flag that this call can update.
            PdoMappingManager.ReflashPdoAssignmentSetting(m_moduleEsiInfo, ref m_deviceInfo, ref m_txPdoAssignments, ref m_rxPdoAssignments, out m_ethernetCatSlots, out m_twinCatPredefines);
            // The type map has to be filled before EvaluateFunctionType, because both feature-map
            // builders skip any object whose type name is not in it.
            DataTypeResolver.ReflashAmaxDataTypeMap(m_moduleEsiInfo.EtherCatDeviceInfoRef, m_typeMap);
            PdoMappingManager.ReflashPdoMap(m_moduleEsiInfo.EtherCatDeviceInfoRef, m_deviceInfo.IsPreDefineSupported, m_txPdoAssignments, m_rxPdoAssignments, m_inputPdoMap, m_outputPdoMap);
            // Function evaluation runs while the input map still holds its original names. The
            // "DI" count in InitPowerDiagnosisFunction therefore sees the unrenamed keys.
            EvaluateFunctionType();

            if ((m_functionBitMap & FunctionBitMap.AI) != 0)
            {
                bool containsAi = false;
                foreach(var kvp in m_inputPdoMap)
                {
                    // This check uses ordinal ==, so only an exact "AI0" key triggers the rename,
                    // even though the map itself is case-insensitive.
                    if (kvp.Key == "AI0")
                    {
                        containsAi = true;
                        break;
                    }
                }
                if (containsAi)
                {
                    // A new dictionary is built because Dictionary enumeration throws
                    // InvalidOperationException if the map is changed while it is being iterated.
                    // For example, keys "AI0", "AI0_BurnOut" and "AI12" become "AI0_Raw",
                    // "AI0_BurnOut" and "AI12_Raw", while "AI_Scale" stays as it is because
                    // "_Scale" is not all digits.
                    Dictionary<string, EcatOdEntry> newMap = new Dictionary<string, EcatOdEntry>(StringComparer.OrdinalIgnoreCase);
                    foreach (var kvp in m_inputPdoMap)
                    {
                        string name = kvp.Key;
                        // Names made of "AI" followed only by digits (AI0, AI1, ... AI10 and up)
                        // get a "_Raw" suffix; the renamed entry's Name
                        // is updated too so that lists built from the map show the new key.
                        if (name.Length >= 3 && name.Substring(0, 2) == "AI" && name.Substring(2).All(char.IsDigit))
                        {
                            name += "_Raw";
                            kvp.Value.Name = name;
                        }
                        newMap.Add(name, kvp.Value);
                    }
                    m_inputPdoMap = newMap;
                }
            }

            if ((m_functionBitMap & FunctionBitMap.DI) != 0)
            {
                // The software DI counter and the DO pulse accessor below share the same socket
                // and sub-device id as the raw data accessor.
                m_softDiCnt = new SoftDiCounter(ref adamUDP, m_deviceInfo.SubDeviceId);
            }

            if ((m_functionBitMap & FunctionBitMap.DO) != 0)
            {
                m_odmDoPulseDataAccess = new DoPulseDataAccess(ref adamUDP, m_deviceInfo.SubDeviceId);
            }

            // Worked example: input entries of 16, 16, 1, 1 and 1 bits sum to 35 bits, so
            // Math.Ceiling(4.375) gives a 5-byte buffer and a 35-bit BitArray. The sum ignores
            // gaps between entry offsets; only BitSize values are added.
            int inputPdoBitLenth = GetPdoBitLenth(ref m_inputPdoMap);
            int inputPdoByteSize = Convert.ToInt32(Math.Ceiling((inputPdoBitLenth / 8.0)));
            m_inputPdoBufBitArray = new BitArray(inputPdoBitLenth);
            m_inputPdoBuf = new byte[inputPdoByteSize];
            int outputPdoBitLenth = GetPdoBitLenth(ref m_outputPdoMap);
            int outputPdoByteSize = Convert.ToInt32(Math.Ceiling((outputPdoBitLenth / 8.0)));
            m_outputPdoBufBitArray = new BitArray(outputPdoBitLenth);
            m_outputPdoBuf = new byte[outputPdoByteSize];
        }

        /// <summary>
        /// Eliminate ecat module
        /// </summary>
        ~EcatSubDevice()
        {
        }

        /// <summary>
        /// Gets the PDO service.
        /// </summary>
        /// <value>
        /// The PDO service.
        /// </value>
        public PdoService Pdo { get; private set; }

        /// <summary>
        /// Gets the SDO service.
        /// </summary>
        /// <value>
        /// The SDO service.
        /// </value>
        public SdoService Sdo { get; private set; }

        /// <summary>
        /// Gets the register service.
        /// </summary>
        /// <value>
        /// The register service.
        /// </value>
        public RegisterService Register { get; private set; }

        /// <summary>
        /// Gets or sets the ecat data access.
        /// </summary>
        /// <value>
        /// The ecat data access.
        /// </value>
        public RawDataAccess RawDataAccess
        {
            get
            {
                return m_ecatDataAccess;
            }
            set
            {
                m_ecatDataAccess = value;
            }
        }

        /// <summary>
        /// Gets or sets the ether cat slots.
        /// </summary>
        /// <value>
        /// The ether cat slots.
        /// </value>
        public EtherCatSlot[] EthernetCatSlots
        {
            get
            {
                return m_ethernetCatSlots;
            }
            set
            {
                m_ethernetCatSlots = value;
            }
        }

        /// <summary>
        /// Refresh module error state.
        /// </summary>
        public bool RefreshModuleErrorState()
        {
            // Returns whether the device answered the state query; on failure the stored state is
            // forced to ScanBusy instead of keeping the last good value.
            bool result = GetErrorState(ref m_deviceInfo.CurrentState);
            if (!result)
            {
                m_deviceInfo.CurrentState = ErrSubDeviceState.ScanBusy;
            }
            return result;
        }

        /// <summary>
        /// Gets the specified pdo assignments as a comma separated string.
        /// </summary>
        /// <returns></returns>
        internal string GetPdoAssignment()
        {
            // Joins the Index strings of the specified Tx assignments, then the Rx ones, exactly
            // as stored, e.g. "#x1A00,#x1600". The result is an empty string when nothing is
            // specified or both arrays are null.
            string strPdoAssignment = "";

            //Separator will be ,
            List<string> lstPdoAssignment = new List<string>();
            if (m_txPdoAssignments != null)
            {
                for (int i = 0; i < m_txPdoAssignments.Length; i++)
                {
                    if (m_txPdoAssignments[i].Specified)
                    {
                        lstPdoAssignment.Add(m_txPdoAssignments[i].Index);
                    }
                }
            }

            if (m_rxPdoAssignments != null)
            {
                for (int i = 0; i < m_rxPdoAssignments.Length; i++)
                {
                    if (m_rxPdoAssignments[i].Specified)
                    {
                        lstPdoAssignment.Add(m_rxPdoAssignments[i].Index);
                    }
                }
            }

            //Combine All Pdo Assignment into String
            strPdoAssignment = string.Join(",", lstPdoAssignment);

            return strPdoAssignment;
        }

        /// <summary>
        /// Same selection and order as GetPdoAssignment, but each index is parsed as hex after "#x"
        /// is removed, e.g. "#x1A01" gives 0x1A01 = 6657. An index that is not valid hex after
        /// stripping makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public List<int> GetPdoAssignmentInt()
        {
            List<int> pdos
                = new List<int>();
            if (m_txPdoAssignments != null)
            {
                for (int i = 0; i < m_txPdoAssignments.Length; i++)
                {
                    if (m_txPdoAssignments[i].Specified)
                    {
                        var rawText =
                            m_txPdoAssignments[i].Index.Replace("#x", "");
                        pdos.Add(Convert.ToInt32(rawText, 16));
                    }
                }
            }

            if (m_rxPdoAssignments != null)
            {
                for (int i = 0; i < m_rxPdoAssignments.Length; i++)
                {
                    if (m_rxPdoAssignments[i].Specified)
                    {
                        var rawText =
                            m_rxPdoAssignments[i].Index.Replace("#x", "");
                        //由於xml 寫#x1A01 所以要去除#x
                        pdos.Add(Convert.ToInt32(rawText, 16));
                    }
                }
            }

            return pdos;
        }

        /// <summary>
        /// Make UDP command transaction to device.
        /// </summary>
        /// <param name="i_szSend">The UDP command send to device.</param>
        /// <param name="o_szRecv">The reply UDP command from device.</param>
        /// <returns></returns>
        public bool AdamTransaction(string i_szSend, out string o_szRecv)
        {
            // Sends the command over the socket given to the constructor and returns that socket's
            // result; a virtual instance was built without a socket.
            return m_adamUDP.AdamTransaction(i_szSend, out o_szRecv);
        }
        #region Topology Status
        public bool GetTopologyStatus(ref TopologyStatus status)
        {
            // The status is passed by ref and its fields are written only on a successful,
            // long-enough reply; on any false return the caller's values are left as they were.
            string szSend = "";
            string szRecv = "";
            string data = null;

            szSend = "$01GTS\r";
            int offset = 3;
            // Two hex characters per marshalled byte of TopologyStatus. The length check uses this
            // value, while the parse below reads fixed widths of 8, 8, 8 and 2 characters starting
            // at index 3.
            int valueLength = System.Runtime.InteropServices.Marshal.SizeOf(typeof(TopologyStatus)) * 2;
            int actualValueLength = 0;


            if (true == m_adamUDP.AdamTransaction(szSend, out szRecv))
            {
                // The "!" may appear anywhere in the reply. The fields occupy characters 3-10,
                // 11-18, 19-26 and 27-28, each parsed as hex, so "0000000C" gives a count of 12.
                if (szRecv.IndexOf("!") != -1 && szRecv.Length >= 4 + valueLength)
                {
                    actualValueLength = 8;
                    data = szRecv.Substring(offset, actualValueLength);
                    offset += actualValueLength;
                    status.TotalSlaveCount = Convert.ToUInt32(data, 16);

                    data = szRecv.Substring(offset, actualValueLength);
                    offset += actualValueLength;
                    status.Ring0SlaveCcount = Convert.ToUInt32(data, 16);

                    data = szRecv.Substring(offset, actualValueLength);
                    offset += actualValueLength;
                    status.Ring1SlaveCcount = Convert.ToUInt32(data, 16);

                    actualValueLength = 2;

                    data = szRecv.Substring(offset, actualValueLength);
                    offset += actualValueLength;
                    // A two-character hex value such as "01" gives 1, which IsSdoCmdexecutable
                    // treats as busy.
                    status.ScanBusy = Convert.ToByte(data, 16);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        internal bool GetOutPdoEnabled(ref bool enabled)
        {
            // An override in the device info takes precedence and avoids any device transaction.
            if (m_deviceInfo.OverrideOutPdoEnabled != null)
            {
                enabled = m_deviceInfo.OverrideOutPdoEnabled.Value;
                return true;
            }

            string szSend = "";
            string szRecv = "";
            // Group and slot ids are formatted as two-digit uppercase hex, so GroupId 1 and SlotId
            // 10 give "#01ATRG01S0A\r".
            szSend = "#01ATRG" + m_deviceInfo.GroupId.ToString("X2") + "S" + m_deviceInfo.SlotId.ToString("X2") + "\r";
            if (true == m_adamUDP.AdamTransaction(szSend, out szRecv))
            {
                // The reply must contain ">" and have at least 4 characters. A '0' at index 3
                // means enabled; any other character there means disabled, and the method still
                // returns true.
                if (szRecv.IndexOf(">") != -1 && (szRecv.Length - 1) >= 3)
                {
                    enabled = szRecv[3] == '0' ? true : false;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        internal AmaxErr GetEnumItems(string OdName, out string[] enumItems, out int[] ids)
        {
            enumItems = null;
            ids = null;

            // The entry is resolved in the SDO feature map. A missing name gives
            // AmaxParameterNotSupported and a missing type gives AmaxCommandFailed.
            EcatOdEntry AEVE_Mode_entry = GetEcatSdoOdEntry(OdName);
            if (AEVE_Mode_entry == null)
            {
                return AmaxErr.AmaxParameterNotSupported;
            }

            TypeInfo AEVE_Mode_entry_typeInfo = GetEcatDataType(AEVE_Mode_entry.Type);
            if (AEVE_Mode_entry_typeInfo == null)
            {
                return AmaxErr.AmaxCommandFailed;
            }

            // For a type that is not an enum, or an enum with no items, the method still returns
            // AmaxSuccess with both arrays left null. Callers must check for null, not just for
            // the error code.
            if (AEVE_Mode_entry_typeInfo.TypeClass == TypeInfoClass.EnumType && AEVE_Mode_entry_typeInfo.Enums.Count() != 0)
            {
                int enumCount = AEVE_Mode_entry_typeInfo.Enums.Count();
                enumItems = new string[enumCount];
                ids = new int[enumCount];

                int i = 0;
                // The items follow the enumeration order of the Enums dictionary, and ids[i]
                // always belongs to enumItems[i].
                foreach (KeyValuePair<string, TypeEnumEntry> pair in AEVE_Mode_entry_typeInfo.Enums)
                {
                    enumItems[i] = pair.Value.EnumName;
                    ids[i] = pair.Value.EnumValue;
                    i++;
                }
            }
            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Sets the module as coupler.
        /// </summary>
        /// <param name="switchId">The switch identifier.</param>
        public void SetModuleAsCoupler(int switchId)
        {
            // Only the coupler flag and group id are set here. UniqueDeviceName is rebuilt in the
            // coupler format only when SetSubDeviceGroupInfo runs afterwards.
            m_deviceInfo.IsCoupler = true;
            m_deviceInfo.GroupId = switchId;
        }

        internal AmaxErr WriteConfigByName(string entryName, object setting)
        {
            // A missing name yields AmaxEsiInfoNotMatch here, whereas IsFeatureSupported reports
            // AmaxFunctionNotSupported for the same case. SetSdo adds a scan-busy check before
            // writing.
            EcatOdEntry entry = GetEcatSdoOdEntry(entryName);
            if (entry == null)
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            return SetSdo(entry, setting);
        }

        internal AmaxErr ReadFwVersion(out object setting)
        {
            // Reads the SDO whose feature-map name is "Software version"; the entry exists only if
            // the dictionary walk in InitAmaxFeatureMapHelperEx added an object or subitem with
            // that name.
            EcatOdEntry entry = GetEcatSdoOdEntry("Software version");
            setting = null;
            if (entry == null)
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            return GetSdo(entry, out setting);
        }

        internal AmaxErr ReadVendorIDInOD(out object setting)
        {
            // Like the firmware read, this depends on a "Vendor ID" entry having been added to the
            // feature map from the ESI dictionary; it reads the object from the device, not the
            // m_vendorId field.
            EcatOdEntry entry = GetEcatSdoOdEntry("Vendor ID");
            setting = null;
            if (entry == null)
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            return GetSdo(entry, out setting);
        }

        internal AmaxErr ReadEncoderFwVersion(out object setting)
        {
            EcatOdEntry entry = GetEcatSdoOdEntry("Encoder_Firmware_Version");
            setting = null;
            if (entry == null)
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            return GetSdo(entry, out setting);
        }

        internal AmaxErr ReadConfigByName(string entryName, out object setting)
        {
            EcatOdEntry entry = GetEcatSdoOdEntry(entryName);
            setting = null;
            if (entry == null)
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            return GetSdo(entry, out setting);
        }

        internal AmaxErr SetOutputPdoByName(string entryName, object setting)
        {
            // The name is resolved in the case-sensitive output map, but the value is written by
            // index and subindex through UdpWriteOutputPdoPartial. The cached
            // m_outputPdoBufBitArray is not touched, so a later TransmitOutputPdo sends whatever
            // that cache holds.
            EcatOdEntry entry = GetEcatOutPdoOdEntry(entryName);
            if (entry == null)
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            return SetOutPdoPartical(entry, setting);
        }

        internal AmaxErr ReadOutputPdoByName(string entryName, out object setting)
        {
            // Reads the value from the device by index and subindex, not from the cached output
            // image that GetOutputPdoField decodes.
            EcatOdEntry entry = GetEcatOutPdoOdEntry(entryName);
            setting = null;
            if (entry == null)
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            return GetPdoPartical(entry, out setting);
        }
        /// <summary>
        /// Gets the ai channel count.
        /// </summary>
        /// <returns></returns>
        public UInt32 GetAiChannelCount()
        {
            return m_aiChannelCount;
        }

        /// <summary>
        /// The value is in bits: it is the BitLen sum of the first TxPdo, not a byte length.
        /// </summary>
        public UInt32 GetAiChannelIntputDataSize()
        {
            return m_aiChannelInputDataSize;
        }

        /// <summary>
        /// Object-index distance between the first two analog input channels, 0 when fewer than two
        /// channels were found.
        /// </summary>
        public UInt32 GetAiChannelIntputIndexOffset()
        {
            return m_aiChannelInputIndexOffset;
        }

        /// <summary>
        /// Gets the ao channel count.
        /// </summary>
        /// <returns></returns>
        public UInt32 GetAoChannelCount()
        {
            return m_aoChannelCount;
        }

        /// <summary>
        /// The AO input offset is a copy of the output offset, taken from the RxPdo channels; the
        /// AO input size is the bit sum of the first TxPdo.
        /// </summary>
        public UInt32 GetAoChannelInputDataSize()
        {
            return m_aoChannelInputDataSize;
        }

        public UInt32 GetAoChannelInputIndexOffset()
        {
            return m_aoChannelInputIndexOffset;
        }

        public UInt32 GetAoChannelOutputIndexOffset()
        {
            return m_aoChannelOutputIndexOffset;
        }

        public UInt32 GetAoChannelOutputDataSize()
        {
            return m_aoChannelOutputDataSize;
        }

        /// <summary>
        /// Gets the di channel count.
        /// </summary>
        /// <returns></returns>
        public UInt32 GetDiChannelCount()
        {
            return m_diChannelCount;
        }

        /// <summary>
        /// For DI and DO the offset is set only when the running entry total hits exactly 1 and
        /// then 2 (see InitDIFunction); otherwise it stays 0.
        /// </summary>
        public UInt32 GetDiChannelInputIndexOffset()
        {
            return m_diChannelInputIndexOffset;
        }

        /// <summary>
        /// Gets the do channel count.
        /// </summary>
        /// <returns></returns>
        public UInt32 GetDoChannelCount()
        {
            return m_doChannelCount;
        }

        public UInt32 GetDoChannelOutputIndexOffset()
        {
            return m_doChannelOutputIndexOffset;
        }

        /// <summary>
        /// Gets the cnt channel count.
        /// </summary>
        /// <returns></returns>
        public UInt32 GetCntChannelCount()
        {
            return m_cntChannelCount;
        }

        /// <summary>
        /// Either 1 for the three product types that InitComPortFunction recognizes, or 0.
        /// </summary>
        public UInt32 GetComChannelCount()
        {
            return m_comPortChannelCount;
        }

        public UInt32 GetCntChannelInputIndexOffset()
        {
            return m_cntChannelInputIndexOffset;
        }

        public UInt32 GetCntChannelOutputIndexOffset()
        {
            return m_cntChannelOutputIndexOffset;
        }

        /// <summary>
        /// Bit counts. In the fallback counter path these are sums over all specified assignments
        /// rather than over the first PDO alone.
        /// </summary>
        public UInt32 GetCntChannelInputDataSize()
        {
            return m_cntChannelInputDataSize;
        }

        public UInt32 GetCntChannelOutputDataSize()
        {
            return m_cntChannelOutputDataSize;
        }

        /// <summary>
        /// Count of input-PDO keys containing "DI" when the power-diagnosis PDO is present,
        /// otherwise 0.
        /// </summary>
        public UInt32 GetPwrDiChannelCount()
        {
            return m_pwrDiChannelCount;
        }

        /// <summary>
        /// Gets the function bit map.
        /// </summary>
        /// <returns></returns>
        public FunctionBitMap GetFunctionBitMap()
        {
            return m_functionBitMap;
        }

        /// <summary>
        /// Gets the eCat sdo od entry.
        /// </summary>
        /// <param name="eCatOdName">Name of the e cat od.</param>
        /// <returns></returns>
        internal EcatOdEntry GetEcatSdoOdEntry(string eCatOdName)
        {
            // Case-insensitive lookup that returns null rather than throwing when the name is
            // absent.
            if (m_featureMap.ContainsKey(eCatOdName))
            {
                return m_featureMap[eCatOdName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the eCat in pdo od entry.
        /// </summary>
        /// <param name="eCatOdName">Name of the e cat od.</param>
        /// <returns></returns>
        internal EcatOdEntry GetEcatInPdoOdEntry(string eCatOdName)
        {
            if (m_inputPdoMap.ContainsKey(eCatOdName))
            {
                return m_inputPdoMap[eCatOdName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the eCat out pdo od entry.
        /// </summary>
        /// <param name="eCatOdName">Name of the e cat od.</param>
        /// <returns></returns>
        internal EcatOdEntry GetEcatOutPdoOdEntry(string eCatOdName)
        {
            // This lookup is case-sensitive, unlike the input-PDO and feature lookups.
            if (m_outputPdoMap.ContainsKey(eCatOdName))
            {
                return m_outputPdoMap[eCatOdName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the type of the ecat data.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns></returns>
        public TypeInfo GetEcatDataType(string typeName)
        {
            // Case-sensitive lookup by ESI type name; returns null when the type was not resolved
            // into the map.
            if (m_typeMap.ContainsKey(typeName))
            {
                return m_typeMap[typeName];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the value of Feature.
        /// </summary>
        /// <param name="featureName">The Feature name.</param>
        /// <param name="dataLength">The data length.</param>
        /// <param name="data">The filled data.</param>
        /// <returns></returns>
        public bool SetFeatureValue(string featureName, int dataLength, ref byte[] data)
        {
            return true;
        }

        /// <summary>
        /// Gets the value of Feature.
        /// </summary>
        /// <param name="featureName">The Feature name.</param>
        /// <param name="dataLength">The data length.</param>
        /// <param name="data">The filled data.</param>
        /// <returns></returns>
        public bool GetFeatureValue(string featureName, int dataLength, ref byte[] data)
        {
            return true;
        }

        /// <summary>
        /// Determines whether [is feature supported] [the specified feature name].
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <returns></returns>
        internal AmaxErr IsFeatureSupported(string featureName)
        {
            // Same test as IsCfgSupported, but it reports an error code instead of a bool.
            if (false == m_featureMap.ContainsKey(featureName))
            {
                return AmaxErr.AmaxFunctionNotSupported;
            }
            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Determines whether [is in pdo supported] [the specified pdo field name].
        /// </summary>
        /// <param name="pdoFieldName">Name of the pdo field.</param>
        /// <returns></returns>
        internal bool IsInputPdoSupported(string pdoFieldName)
        {
            return m_inputPdoMap.ContainsKey(pdoFieldName);
        }

        /// <summary>
        /// Determines whether [is out pdo supported] [the specified pdo field name].
        /// </summary>
        /// <param name="pdoFieldName">Name of the pdo field.</param>
        /// <returns></returns>
        internal bool IsOutputPdoSupported(string pdoFieldName)
        {
            return m_outputPdoMap.ContainsKey(pdoFieldName);
        }

        /// <summary>
        /// Determines whether [is cfg supported] [the specified CFG name].
        /// </summary>
        /// <param name="cfgName">Name of the CFG.</param>
        /// <returns></returns>
        internal bool IsCfgSupported(string cfgName)
        {
            return m_featureMap.ContainsKey(cfgName);
        }

        /// <summary>
        /// Reads the input pdo to buffer.
        /// </summary>
        /// <returns></returns>
        internal AmaxErr ReadInputPdoToBuffer()
        {
            // Replaces the cached input image with the device's buffer and rebuilds the bit view.
            // BitArray(byte[]) places bit 0 of byte 0 at index 0, so BitOffs 9 addresses bit 1 of
            // byte 1.
            bool result = RawDataAccess.UdpReadInputPdo(out m_inputPdoBuf);
            if (result)
            {
                m_inputPdoBufBitArray = new BitArray(m_inputPdoBuf);
            }
            if (!result)
            {
                return AmaxErr.AmaxCommandFailed;
            }
            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Gets the input pdo field.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal AmaxErr GetInputPdoField(string keyName, out object value)
        {
            // Decodes from the cached snapshot only, with no device I/O, so ReadInputPdoToBuffer
            // must run first to get current values. An unknown key gives
            // AmaxParameterNotSupported, and enum or structured types give AmaxCommandFailed.
            value = null;
            if (m_inputPdoMap.ContainsKey(keyName))
            {
                EcatOdEntry entry = m_inputPdoMap[keyName];
                // The bool array has exactly BitSize elements and is filled from BitOffs upward;
                // for example, BitSize 16 at BitOffs 32 takes bits 32-47, which are bytes 4 and 5.
                bool[] boolArray = new bool[entry.BitSize];
                if (DataTransferHelper.GetPartialBitFromBitArray(ref m_inputPdoBufBitArray, entry.BitOffs, boolArray))
                {
                    if (!m_typeMap.ContainsKey(entry.Type))
                    {
                        return AmaxErr.AmaxCommandFailed;
                    }
                    TypeInfo rawType = m_typeMap[entry.Type];
                    switch (rawType.TypeClass)
                    {
                        case TypeInfoClass.BasicType:
                            {
                                DataTransferHelper.TransferBoolArrayToData(rawType.Name, boolArray, ref value);
                                break;
                            }
                        case TypeInfoClass.EnumType:
                            {
                                return AmaxErr.AmaxCommandFailed;
                            }
                        case TypeInfoClass.SubItemType:
                            {
                                return AmaxErr.AmaxCommandFailed;
                            }
                    }
                    return AmaxErr.AmaxSuccess;
                }
                else
                {
                    return AmaxErr.AmaxSuccess;
                }
            }
            else
            {
                return AmaxErr.AmaxParameterNotSupported;
            }
        }

        /// <summary>
        /// Retrieves the output pdo.
        /// </summary>
        /// <returns></returns>
        internal bool RetrieveOutputPdo()
        {
            // Must be called before SetOutputPdoField, so that other outputs in the image keep the
            // device's current values when the full image is sent back.
            bool result = RawDataAccess.UdpReadOutputPdo(out m_outputPdoBuf);
            if (result)
            {
                m_outputPdoBufBitArray = new BitArray(m_outputPdoBuf);
            }
            return result;
        }

        /// <summary>
        /// Gets the output pdo field.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal bool GetOutputPdoField(string keyName, out object value)
        {
            // Decodes from the cached output image, like GetInputPdoField, but reports with a
            // bool: false for an unknown key, a missing type or a non-basic type.
            value = null;
            if (m_outputPdoMap.ContainsKey(keyName))
            {
                EcatOdEntry entry = m_outputPdoMap[keyName];
                bool[] boolArray = new bool[entry.BitSize];
                if (DataTransferHelper.GetPartialBitFromBitArray(ref m_outputPdoBufBitArray, entry.BitOffs, boolArray))
                {
                    if (!m_typeMap.ContainsKey(entry.Type))
                    {
                        return false;
                    }
                    TypeInfo rawType = m_typeMap[entry.Type];
                    switch (rawType.TypeClass)
                    {
                        case TypeInfoClass.BasicType:
                            {
                                DataTransferHelper.TransferBoolArrayToData(rawType.Name, boolArray, ref value);
                                break;
                            }
                        case TypeInfoClass.EnumType:
                            {
                                return false;
                            }
                        case TypeInfoClass.SubItemType:
                            {
                                return false;
                            }
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the output pdo field.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        internal AmaxErr SetOutputPdoField(string keyName, object value)
        {
            // Encodes the value into BitSize bits and writes them at BitOffs in the cached image
            // only; nothing is sent until TransmitOutputPdo. Bits outside the entry are left as
            // they were, so calling RetrieveOutputPdo first keeps the other outputs intact.
            if (m_outputPdoMap.ContainsKey(keyName))
            {
                EcatOdEntry entry = m_outputPdoMap[keyName];
                bool[] boolArray = new bool[entry.BitSize];
                if (!m_typeMap.ContainsKey(entry.Type))
                {
                    return AmaxErr.AmaxCommandFailed;
                }
                TypeInfo rawType = m_typeMap[entry.Type];
                switch (rawType.TypeClass)
                {
                    case TypeInfoClass.BasicType:
                        {
                            DataTransferHelper.TransferDataToBoolArray(rawType.Name, value, ref boolArray);
                            break;
                        }
                    case TypeInfoClass.EnumType:
                        {
                            return AmaxErr.AmaxCommandFailed;
                        }
                    case TypeInfoClass.SubItemType:
                        {
                            return AmaxErr.AmaxCommandFailed;
                        }
                }
                if (!DataTransferHelper.SetPartialBitToBitArray(entry.BitOffs, boolArray, ref m_outputPdoBufBitArray))
                {
                    return AmaxErr.AmaxCommandFailed;
                }
                return AmaxErr.AmaxSuccess;
            }
            else
            {
                return AmaxErr.AmaxParameterNotSupported;
            }
        }

        /// <summary>
        /// Transmits the output pdo.
        /// </summary>
        internal AmaxErr TransmitOutputPdo()
        {
            // Packs the whole bit view back into bytes, replaces the cached byte buffer, and sends
            // every output in one write, so all pending SetOutputPdoField changes go out together.
            m_outputPdoBuf = DataTransferHelper.BitArrayToByteArray(m_outputPdoBufBitArray);
            if (false == RawDataAccess.UdpWriteOutputPdo(m_outputPdoBuf))
            {
                return AmaxErr.AmaxCommandFailed;
            }
            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Gets the in pdo size.
        /// </summary>
        /// <returns></returns>
        internal int GetInputPdoSize()
        {
            byte[] buff;
            int result = 0;
            // A virtual device (the table builder's) has no socket to ask, so its size is 0.
            if (m_adamUDP != null && RawDataAccess.UdpReadInputPdo(out buff))
            {
                result = buff.Length;
            }
            return result;
        }

        /// <summary>
        /// Gets the out pdo size.
        /// </summary>
        /// <returns></returns>
        internal int GetOutputPdoSize()
        {
            byte[] buff;
            int result = 0;
            // Issues a live read on each call and keeps only the length. The cached buffers are
            // not updated, and the result is 0 without a socket or when the read fails.
            if (m_adamUDP != null && RawDataAccess.UdpReadOutputPdo(out buff))
            {
                result = buff.Length;
            }
            return result;
        }

        /// <summary>
        /// Sets the output pdo.
        /// </summary>
        /// <param name="entry">The EtherCAT OD entry.</param>
        /// <param name="setting">The setting to write.</param>
        /// <returns></returns>
        public AmaxErr SetOutPdoPartical(EcatOdEntry entry, object setting)
        {
            // Enum types are encoded using their underlying BasicType name, and structured types
            // are rejected. Unlike SetSdo, there is no scan-busy check before the write.
            if (!m_typeMap.ContainsKey(entry.Type))
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            TypeInfo rawType = m_typeMap[entry.Type];
            byte[] buff = null;
            switch (rawType.TypeClass)
            {
                case TypeInfoClass.BasicType:
                    {
                        DataTransferHelper.TransferDataToByteArray(rawType.Name, setting, out buff);
                        break;
                    }
                case TypeInfoClass.EnumType:
                    {
                        DataTransferHelper.TransferDataToByteArray(rawType.BasicType, setting, out buff);
                        break;
                    }
                case TypeInfoClass.SubItemType:
                    {
                        return AmaxErr.AmaxEsiInfoNotMatch;
                    }
            }
            if (false == RawDataAccess.UdpWriteOutputPdoPartial(entry.Index, entry.SubIndex, buff))
            {
                return AmaxErr.AmaxCommandFailed;
            }
            return AmaxErr.AmaxSuccess;
        }
        /// <summary>
        /// Gets the pdo.
        /// </summary>
        /// <param name="entry">The EtherCAT OD entry.</param>
        /// <param name="setting">The setting read.</param>
        /// <returns></returns>
        [Obsolete("請使用泛型版本 GetPdoPartical<T>(EcatOdEntry, out T)。")]
        public AmaxErr GetPdoPartical(EcatOdEntry entry, out object setting)
        {
            setting = null;
            if (!m_typeMap.ContainsKey(entry.Type))
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            TypeInfo rawType = m_typeMap[entry.Type];
            // Byte count read from the device: Math.Ceiling(BitSize / 8), so 1 bit gives 1 byte,
            // 12 bits give 2 and 32 bits give 4.
            byte bytes = (byte)Math.Ceiling(rawType.BitSize / 8.0);
            byte[] buff;
            if (RawDataAccess.UdpReadPdoPartial(entry.Index, entry.SubIndex, bytes, out buff))
            {
                switch (rawType.TypeClass)
                {
                    case TypeInfoClass.BasicType:
                        {
                            DataTransferHelper.TransferByteArrayToData(rawType.Name, buff, ref setting);
                            break;
                        }
                    case TypeInfoClass.EnumType:
                        {
                            DataTransferHelper.TransferByteArrayToData(rawType.BasicType, buff, ref setting);
                            break;
                        }
                    case TypeInfoClass.SubItemType:
                        {
                            return AmaxErr.AmaxEsiInfoNotMatch;
                        }
                }
                return AmaxErr.AmaxSuccess;
            }
            return AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// Get PDO by EtherCAT OD entry.
        /// </summary>
        /// <typeparam name="T">The setting type. DO Pulse is float.</typeparam>
        /// <param name="entry">The EtherCAT OD entry.</param>
        /// <param name="setting">The setting read.</param>
        /// <returns></returns>
        public AmaxErr GetPdoPartical<T>(EcatOdEntry entry, out T setting)
        {
            AmaxErr result;
            object temp;
            result = GetPdoPartical(entry, out temp);
            // On success the boxed value is unboxed to T, and unboxing needs the exact type: a
            // value boxed as UInt16 read with T = int throws InvalidCastException. On failure T's
            // default is returned.
            setting = result == AmaxErr.AmaxSuccess ? (T)temp : default(T);
            return result;
        }

        /// <summary>
        /// Writes the sdo.
        /// </summary>
        /// <param name="entry">The EtherCAT OD entry.</param>
        /// <param name="setting">The setting to write.</param>
        /// <returns></returns>
        public AmaxErr SetSdo(EcatOdEntry entry, object setting)
        {
            // Steps run in order: type lookup, a topology query that returns AmaxScanBusy without
            // writing when the scan flag is 1, encoding, then the write. Each SDO write therefore
            // costs an extra transaction.
            if (!m_typeMap.ContainsKey(entry.Type))
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }
            AmaxErr errorState;
            if ((errorState = IsSdoCmdexecutable()) != AmaxErr.AmaxSuccess)
            {
                return errorState;
            }

            TypeInfo rawType = m_typeMap[entry.Type];
            byte[] buff = null;
            switch (rawType.TypeClass)
            {
                case TypeInfoClass.BasicType:
                    {
                        DataTransferHelper.TransferDataToByteArray(rawType.Name, setting, out buff);
                        break;
                    }
                case TypeInfoClass.EnumType:
                    {
                        DataTransferHelper.TransferDataToByteArray(rawType.BasicType, setting, out buff);
                        break;
                    }
                case TypeInfoClass.SubItemType:
                    {
                        return AmaxErr.AmaxEsiInfoNotMatch;
                    }
            }
            if (false == RawDataAccess.UdpWriteSdo(entry.Index, entry.SubIndex, buff))
            {
                return AmaxErr.AmaxCommandFailed;
            }
            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Reads the sdo.
        /// </summary>
        /// <param name="entry">The EtherCAT OD entry.</param>
        /// <param name="setting">The setting read.</param>
        /// <returns></returns>
        [Obsolete("請使用泛型版本 GetSdo<T>(EcatOdEntry, out T)。")]
        public AmaxErr GetSdo(EcatOdEntry entry, out object setting)
        {
            // Unlike SetSdo, reads do not check scan-busy first. The byte count is derived from
            // the type's BitSize exactly as in GetPdoPartical.
            setting = null;
            if (!m_typeMap.ContainsKey(entry.Type))
            {
                return AmaxErr.AmaxEsiInfoNotMatch;
            }

            TypeInfo rawType = m_typeMap[entry.Type];
            byte bytes = (byte)Math.Ceiling(rawType.BitSize / 8.0);
            byte[] buff;
            if (RawDataAccess.UdpReadSdo(entry.Index, entry.SubIndex, bytes, out buff))
            {
                switch (rawType.TypeClass)
                {
                    case TypeInfoClass.BasicType:
                        {
                            DataTransferHelper.TransferByteArrayToData(rawType.Name, buff, ref setting);
                            break;
                        }
                    case TypeInfoClass.EnumType:
                        {
                            DataTransferHelper.TransferByteArrayToData(rawType.BasicType, buff, ref setting);
                            break;
                        }
                    case TypeInfoClass.SubItemType:
                        {
                            return AmaxErr.AmaxEsiInfoNotMatch;
                        }
                }
                return AmaxErr.AmaxSuccess;
            }
            return AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// Get SDO by EtherCAT OD entry.
        /// </summary>
        /// <typeparam name="T">The setting type.</typeparam>
        /// <param name="entry">The EtherCAT OD entry.</param>
        /// <param name="setting">The setting read.</param>
        /// <returns></returns>
        public AmaxErr GetSdo<T>(EcatOdEntry entry, out T setting)
        {
            AmaxErr result;
            object temp;
            result = GetSdo(entry, out temp);
            // Same unboxing rule as the PDO overload: T must match the boxed type exactly, or the
            // cast throws.
            setting = result == AmaxErr.AmaxSuccess ? (T)temp : default(T);
            return result;
        }

        /// <summary>
        /// Writes the register.
        /// </summary>
        /// <param name="registerAddr">The register addr.</param>
        /// <param name="buffer">The buffer.</param>
        internal bool WriteRegister(UInt32 registerAddr, byte[] buffer)
        {
            // Raw bytes pass straight through with no type conversion; the register address and
            // length are the caller's responsibility.
            return RawDataAccess.UdpWriteRegister(registerAddr, buffer);
        }

        /// <summary>
        /// Reads the register.
        /// </summary>
        /// <param name="registerAddr">The register addr.</param>
        /// <param name="dataLength">Length of the data.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns></returns>
        internal bool ReadRegister(UInt32 registerAddr, byte dataLength, out byte[] buffer)
        {
            return RawDataAccess.UdpReadRegister(registerAddr, dataLength, out buffer);
        }

        /// <summary>
        /// Gets the device info.
        /// </summary>
        /// <returns></returns>
        public DeviceInfo GetDeviceInfo()
        {
            return m_deviceInfo;
        }

        /// <summary>
        /// Sets the sub device.
        /// </summary>
        public void SetSubDeviceGroupInfo(int groupId, int slotId, bool isGroupIdComplict)
        {
            // With ProductType "X", group 2 and slot 3, the name becomes "X(G2)(S3)"; a coupler
            // drops the slot part and gets "X(G2)".
            m_deviceInfo.GroupId = groupId;
            m_deviceInfo.SlotId = slotId;
            m_deviceInfo.IsGroupIdComplict = isGroupIdComplict;
            if (m_deviceInfo.IsCoupler)
            {
                m_deviceInfo.UniqueDeviceName = String.Format("{0}(G{1})", m_deviceInfo.ProductType, m_deviceInfo.GroupId);
            }
            else
            {
                m_deviceInfo.UniqueDeviceName = String.Format("{0}(G{1})(S{2})", m_deviceInfo.ProductType, m_deviceInfo.GroupId, m_deviceInfo.SlotId);
            }

            //這是FailSafe的機制，在GroupId變更之後，要記得重刷DiCounter的GroupId，否則會收集到前一個GroupId的數值
            if ((m_functionBitMap & FunctionBitMap.DI) != 0)
            {
                // The new counter takes the socket from the field, which is null for a virtual
                // instance.
                m_softDiCnt = new SoftDiCounter(ref m_adamUDP, m_deviceInfo.SubDeviceId);
            }
        }

        /// <summary>
        /// Gets the input pdo list.
        /// </summary>
        /// <returns></returns>
        internal void GetInputPdoList(out List<EcatOdEntry> pdoList)
        {
            // The entries are sorted by BitOffs with List.Sort, which is not stable, so entries
            // with equal offsets can come in any order. AI value names appear here with their
            // "_Raw" suffix.
            pdoList = new List<EcatOdEntry>();
            foreach (var pair in m_inputPdoMap)
            {
                pdoList.Add(pair.Value);
            }
            pdoList.Sort(delegate (EcatOdEntry x, EcatOdEntry y)
            {
                return x.BitOffs.CompareTo(y.BitOffs);
            });
        }

        /// <summary>
        /// Gets the output pdo list.
        /// </summary>
        /// <returns></returns>
        internal void GetOutputPdoList(out List<EcatOdEntry> pdoList)
        {
            pdoList = new List<EcatOdEntry>();
            foreach (var pair in m_outputPdoMap)
            {
                pdoList.Add(pair.Value);
            }
            pdoList.Sort(delegate (EcatOdEntry x, EcatOdEntry y)
            {
                return x.BitOffs.CompareTo(y.BitOffs);
            });
        }

        internal void GetFeatureList(out List<EcatOdEntry> featureList)
        {
            // Features from objects without subitems all carry BitOffs 0, so many share the same
            // sort key and their relative order is unspecified.
            featureList = new List<EcatOdEntry>();
            foreach (var pair in m_featureMap)
            {
                featureList.Add(pair.Value);
            }
            featureList.Sort(delegate (EcatOdEntry x, EcatOdEntry y)
            {
                return x.BitOffs.CompareTo(y.BitOffs);
            });
        }

        /// <summary>
        /// Initializes the amax feature map helper.
        /// </summary>
        /// <param name="objType">Type of the obj.</param>
        private void InitAmaxFeatureMapHelper(ObjectType objType, ref List<string> featureKeyWord)
        {
            // Objects whose type is not in the type map are skipped. A simple object is matched by
            // its first Name and keyed by the keyword, with offset 0 and subindex 0. A structured
            // object has each subitem compared against the remaining keywords.
            string objOdType = objType.Type;
            TypeInfo rawType = null;
            if (m_typeMap.ContainsKey(objOdType))
            {
                rawType = m_typeMap[objOdType];
            }
            else
            {
                return;
            }

            if (rawType.SubItems == null)
            {
                foreach (string keyWord in featureKeyWord)
                {
                    // Only the first keyword equal to the object's first name is used; Access is
                    // not copied in this branch.
                    if (objType.Name[0].Value == keyWord)
                    {
                        EcatOdEntry newEntry = new EcatOdEntry();
                        newEntry.Index = AmaxHelper.HexStringToUint(objType.Index.Value);
                        newEntry.Name = keyWord;
                        newEntry.BitOffs = 0;
                        newEntry.BitSize = objType.BitSize;
                        newEntry.SubIndex = 0;
                        newEntry.Type = objType.Type;
                        m_featureMap.Add(keyWord, newEntry);
                        break;
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<string, TypeSubItemEntry> pair in rawType.SubItems)
                {
                    foreach (string keyWord in featureKeyWord)
                    {
                        if (pair.Value.Name == keyWord)
                        {
                            EcatOdEntry newEntry = new EcatOdEntry();
                            newEntry.Index = AmaxHelper.HexStringToUint(objType.Index.Value);
                            newEntry.Name = pair.Value.Name;
                            newEntry.BitOffs = pair.Value.BitOffs;
                            newEntry.BitSize = pair.Value.BitSize;
                            newEntry.SubIndex = pair.Value.SubIndex;
                            newEntry.Type = pair.Value.Type;
                            newEntry.Access = pair.Value.Access;
                            m_featureMap.Add(keyWord, newEntry);
                            // Removing the matched keyword means each keyword claims at most one
                            // subitem. The immediate break is required because changing a List
                            // during foreach throws on the next step of the enumerator.
                            featureKeyWord.Remove(pair.Value.Name);
                            break;
                        }
                    }
                }
            }
        }

        private void InitAmaxFeatureMapEx()
        {
            // Walks every object in the dictionary of the first profile and adds all non-filtered
            // names, whether or not they appear in the keyword tables.
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            if (deviceInfo.Profile == null || deviceInfo.Profile.Length == 0)
            {
                return;
            }
            // The explicit cast throws InvalidCastException if the first profile's Item is some
            // other type; the null check only covers a missing item.
            DictionaryType dictType = (DictionaryType)deviceInfo.Profile[0].Item;
            if (dictType == null)
            {
                return;
            }
            foreach (ObjectType type in dictType.Objects)
            {
                InitAmaxFeatureMapHelperEx(type);
            }
        }

        private bool IsFeatureFilitered(string featureName)
        {
            // The test is an ordinal, case-sensitive Contains, so "Reserved" and "SubIndex 000"
            // are dropped but "reserved" is kept.
            if (featureName.Contains("Reserve"))
            {
                return true;
            }
            if (featureName.Contains("SubIndex"))
            {
                return true;
            }

            return false;
        }

        private void InitAmaxFeatureMapHelperEx(ObjectType objType)
        {
            // The first occurrence of a name wins. Because the map ignores case, a later "MODE" is
            // skipped once "Mode" is present.
            string objOdType = objType.Type;
            TypeInfo rawType = null;
            if (m_typeMap.ContainsKey(objOdType))
            {
                rawType = m_typeMap[objOdType];
            }
            else
            {
                return;
            }

            if (rawType.SubItems == null)
            {
                string name = objType.Name[0].Value;
                if ((IsFeatureFilitered(name) == false) && (m_featureMap.ContainsKey(name) == false))
                {
                    EcatOdEntry newEntry = new EcatOdEntry();
                    newEntry.Index = AmaxHelper.HexStringToUint(objType.Index.Value);
                    newEntry.Name = name;
                    newEntry.BitOffs = 0;
                    newEntry.BitSize = objType.BitSize;
                    newEntry.SubIndex = 0;
                    newEntry.Type = objType.Type;
                    m_featureMap.Add(name, newEntry);
                }
            }
            else
            {
                foreach (KeyValuePair<string, TypeSubItemEntry> pair in rawType.SubItems)
                {
                    string name = pair.Value.Name;
                    if ((IsFeatureFilitered(name) == false) && (m_featureMap.ContainsKey(name) == false))
                    {
                        EcatOdEntry newEntry = new EcatOdEntry();
                        newEntry.Index = AmaxHelper.HexStringToUint(objType.Index.Value);
                        newEntry.Name = pair.Value.Name;
                        newEntry.BitOffs = pair.Value.BitOffs;
                        newEntry.BitSize = pair.Value.BitSize;
                        newEntry.SubIndex = pair.Value.SubIndex;
                        newEntry.Type = pair.Value.Type;
                        newEntry.Access = pair.Value.Access;
                        m_featureMap.Add(name, newEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the amax feature map.
        /// </summary>
        /// <param name="objIdxStart">The object index start.</param>
        /// <param name="objIdxOffs">The object index offs.</param>
        /// <param name="featureKeyWor">The feature key wor.</param>
        /// <param name="byCh">if set to <c>true</c> [by ch].</param>
        private void InitAmaxFeatureMap(UInt32 objIdxStart, UInt32 objIdxOffs, string[] featureKeyWor, bool byCh)
        {
            // Dispatches either to a single object at objIdxStart, or to a run of channel objects
            // spaced objIdxOffs apart with the channel number formatted into each keyword.
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            if (deviceInfo.Profile == null || deviceInfo.Profile.Length == 0)
            {
                return;
            }
            DictionaryType dictType = (DictionaryType)deviceInfo.Profile[0].Item;
            if (dictType == null)
            {
                return;
            }
            if (byCh == true)
            {
                InitAmaxFeatureMapWithChIndex(dictType.Objects, objIdxStart, objIdxOffs, featureKeyWor);
            }
            else
            {
                InitAmaxFeatureMapWithKeyList(dictType.Objects, objIdxStart, featureKeyWor);
            }
        }

        private void InitAmaxFeatureMapWithKeyList(ObjectType[] objects, UInt32 objIdxStart, string[] featureKeyWord)
        {
            // Only the first object whose index equals objIdxStart is processed. The keywords are
            // copied into a fresh list because the helper removes matched ones from it.
            UInt32 objIdx = objIdxStart;

            foreach (ObjectType objType in objects)
            {
                if (AmaxHelper.HexStringToUint(objType.Index.Value) == objIdx)
                {
                    List<string> keyList = new List<string>();
                    foreach (string keyWord in featureKeyWord)
                    {
                        keyList.Add(keyWord);
                    }
                    InitAmaxFeatureMapHelper(objType, ref keyList);
                    break;
                }
            }
        }

        private void InitAmaxFeatureMapWithChIndex(ObjectType[] objects, UInt32 objIdxStart, UInt32 objIdxOffs, string[] featureKeyWord)
        {
            // Example: with start 0x8000 and offset 0x10, object 0x8000 gets keys such as
            // "AI0_Range", and the loop then waits for 0x8010 for channel 1. Objects must appear
            // in ascending order, because a passed index is never revisited.
            UInt32 objIdx = objIdxStart;
            UInt32 chIdx = 0;

            foreach (ObjectType objType in objects)
            {
                if (AmaxHelper.HexStringToUint(objType.Index.Value) == objIdx)
                {
                    List<string> keyList = new List<string>();
                    foreach (string keyWord in featureKeyWord)
                    {
                        keyList.Add(string.Format(keyWord, chIdx));
                    }
                    InitAmaxFeatureMapHelper(objType, ref keyList);
                    objIdx += objIdxOffs;
                    chIdx++;
                }
            }
        }

        private bool InitComPortFunction(out UInt32 channelCount)
        {
            channelCount = 0;
            // Only three exact product type strings enable COM, always with one channel; ESI
            // content plays no part.
            if ((m_deviceInfo.ProductType != "AMAX-5090") && (m_deviceInfo.ProductType != "ECYR-IOS090") && (m_deviceInfo.ProductType != "CPX-R-RS232"))
            {
                return false;
            }

            channelCount = 1;
            m_functionBitMap |= FunctionBitMap.COM;

            return true;
        }

        private bool InitAiFunction(out UInt32 channelCount)
        {
            channelCount = 0;
            UInt32 indexAddrOfFirstCh = 0;
            UInt32 indexAddrOfSecondCh = 0;
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            foreach (PdoType pdoType in deviceInfo.TxPdo)
            {
                // Each TxPdo whose first name contains the AI string counts as one channel,
                // regardless of how many entries it holds.
                if (pdoType.Name.Length != 0 && pdoType.Name[0].Value.Contains(AiFeatureString))
                {
                    channelCount += 1;
                    UpdateChannelIndexOffset(channelCount, pdoType, ref m_aiChannelInputIndexOffset, ref indexAddrOfFirstCh, ref indexAddrOfSecondCh);
                }
            }

            if (channelCount == 0)
            {
                return false;
            }

            // The per-channel size is the BitLen sum of the first TxPdo in the description, which
            // need not be one of the matched AI PDOs.
            if (deviceInfo.TxPdo.Length != 0)
            {
                int totalBitLen = 0;
                foreach (var oe in deviceInfo.TxPdo[0].Entry)
                {
                    totalBitLen += oe.BitLen;
                }
                m_aiChannelInputDataSize = (UInt32)totalBitLen;
            }

            m_functionBitMap |= FunctionBitMap.AI;

            return true;
        }

        private bool InitAoFunction(out UInt32 channelCount)
        {
            channelCount = 0;
            UInt32 indexAddrOfFirstCh = 0;
            UInt32 indexAddrOfSecondCh = 0;
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            //Calculate Channel Count.
            foreach (PdoType pdoType in deviceInfo.RxPdo)
            {
                // The AO channels are counted from RxPdo names; the input size below comes from
                // TxPdo[0] and the output size from RxPdo[0].
                if (pdoType.Name.Length != 0 && pdoType.Name[0].Value.Contains(AoFeatureString))
                {
                    channelCount += 1;
                    UpdateChannelIndexOffset(channelCount, pdoType, ref m_aoChannelOutputIndexOffset, ref indexAddrOfFirstCh, ref indexAddrOfSecondCh);
                }
            }

            if (channelCount == 0)
            {
                return false;
            }

            if (deviceInfo.TxPdo.Length != 0)
            {
                int totalBitLen = 0;
                foreach (var oe in deviceInfo.TxPdo[0].Entry)
                {
                    totalBitLen += oe.BitLen;
                }
                m_aoChannelInputDataSize = (UInt32)totalBitLen;
                // The AO input offset is copied from the output offset, because only the RxPdo
                // channels were measured.
                m_aoChannelInputIndexOffset = m_aoChannelOutputIndexOffset;
            }

            if (deviceInfo.RxPdo.Length != 0)
            {
                int totalBitLen = 0;
                foreach (var oe in deviceInfo.RxPdo[0].Entry)
                {
                    totalBitLen += oe.BitLen;
                }
                m_aoChannelOutputDataSize = (UInt32)totalBitLen;
            }
            m_functionBitMap |= FunctionBitMap.AO;

            return (channelCount != 0);
        }

        private void UpdateChannelIndexOffset(UInt32 chCount, PdoType pdoType, ref UInt32 channelIndexOffset, ref UInt32 indexAddrOfFirstCh, ref UInt32 indexAddrOfSecondCh)
        {
            // The index is taken from the first entry that has a Name; a PDO with no named entry
            // leaves the offset unchanged.
            PdoTypeEntry properEntry = null;
            foreach (PdoTypeEntry entry in pdoType.Entry)
            {
                if (entry.Name != null)
                {
                    properEntry = entry;
                    break;
                }
            }
            if (properEntry == null)
            {
                return;
            }

            if (chCount == 1)
            {
                indexAddrOfFirstCh = AmaxHelper.HexStringToUint(properEntry.Index.Value);
            }
            else if (chCount == 2)
            {
                indexAddrOfSecondCh = AmaxHelper.HexStringToUint(properEntry.Index.Value);
                // Example: channel 1 at 0x6000 and channel 2 at 0x6010 give 0x10. Channels after
                // the second are ignored, so uneven spacing later on is not detected.
                channelIndexOffset = indexAddrOfSecondCh - indexAddrOfFirstCh;
            }
        }

        private bool InitDIFunction(out UInt32 channelCount)
        {
            channelCount = 0;
            UInt32 indexAddrOfFirstCh = 0;
            UInt32 indexAddrOfSecondCh = 0;
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            //Calculate Channel Count.
            foreach (PdoType pdoType in deviceInfo.TxPdo)
            {
                if (pdoType.Name.Length != 0 && pdoType.Name[0].Value.Contains(DiFeatureString))
                {
                    // Each entry of a matching PDO counts as one channel, so one 8-entry PDO adds
                    // 8.
                    channelCount += Convert.ToUInt32(pdoType.Entry.Length);
                    // A running total is passed as chCount. The first/second branches fire only
                    // when the total reaches exactly 1 and then 2, for example with one-entry
                    // PDOs; a first PDO of 8 entries leaves the offset at 0.
                    UpdateChannelIndexOffset(channelCount, pdoType, ref m_diChannelInputIndexOffset, ref indexAddrOfFirstCh, ref indexAddrOfSecondCh);
                }
            }

            if (channelCount == 0)
            {
                return false;
            }

            m_functionBitMap |= FunctionBitMap.DI;

            return true;
        }

        private bool InitDOFunction(out UInt32 channelCount)
        {
            channelCount = 0;
            UInt32 indexAddrOfFirstCh = 0;
            UInt32 indexAddrOfSecondCh = 0;
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            //Calculate Channel Count.
            foreach (PdoType pdoType in deviceInfo.RxPdo)
            {
                if (pdoType.Name.Length != 0 && pdoType.Name[0].Value.Contains(DoFeatureString))
                {
                    // Same entry-based counting as DI, applied to RxPdo names containing the DO
                    // string.
                    channelCount += Convert.ToUInt32(pdoType.Entry.Length);
                    UpdateChannelIndexOffset(channelCount, pdoType, ref m_doChannelOutputIndexOffset, ref indexAddrOfFirstCh, ref indexAddrOfSecondCh);
                }
            }

            if (channelCount == 0)
            {
                return false;
            }

            m_functionBitMap |= FunctionBitMap.DO;

            return true;
        }

        private bool InitCounterFunction(out UInt32 channelCount)
        {
            channelCount = 0;
            UInt32 indexAddrOfFirstCh = 0;
            UInt32 indexAddrOfSecondCh = 0;
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            //Calculate Channel Count.
            foreach (PdoType pdoType in deviceInfo.TxPdo)
            {
                if (pdoType.Name.Length != 0 && pdoType.Name[0].Value.Contains(CounterInFeatureString))
                {
                    // Each matching counter PDO counts as one channel, as in the AI path.
                    channelCount += 1;
                    UpdateChannelIndexOffset(channelCount, pdoType, ref m_cntChannelInputIndexOffset, ref indexAddrOfFirstCh, ref indexAddrOfSecondCh);
                }
            }

            if (channelCount == 0)
            {
                // With no named counter PDOs, the product-specific path is tried; if it accepts
                // the device, the CNT flag is set here.
                if (InitCounter5081Function(out channelCount))
                {
                    m_functionBitMap |= FunctionBitMap.CNT;
                    return true;
                }

                return false;
            }

            if (deviceInfo.TxPdo.Length != 0)
            {
                int totalBitLen = 0;
                foreach (var oe in deviceInfo.TxPdo[0].Entry)
                {
                    totalBitLen += oe.BitLen;
                }
                m_cntChannelInputDataSize = (UInt32)totalBitLen;
            }

            if (deviceInfo.RxPdo.Length != 0)
            {
                int totalBitLen = 0;
                foreach (var oe in deviceInfo.RxPdo[0].Entry)
                {
                    totalBitLen += oe.BitLen;
                }
                m_cntChannelOutputDataSize = (UInt32)totalBitLen;
                // As in the AO path, the output offset is copied from the input offset measured on
                // the TxPdo channels.
                m_cntChannelOutputIndexOffset = m_cntChannelInputIndexOffset;
            }

            m_functionBitMap |= FunctionBitMap.CNT;

            return true;
        }

        private bool InitPowerDiagnosisFunction(out UInt32 channelCount)
        {
            channelCount = 0;
            EtherCATInfoDescriptionsDevice deviceInfo = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            int matchCount = 0;
            foreach (PdoType pdoType in deviceInfo.TxPdo)
            {
                // The matching PDO only proves the function exists. The count comes from input-PDO
                // keys containing "DI" (ordinal, case-sensitive), so keys "DI0" to "DI3" plus
                // "Over_Current" give 4.
                if ((pdoType.Name.Length != 0) && (pdoType.Name[0].Value.Contains(PowerDiagnosisFeatureString)))
                {
                    matchCount++;
                }
            }
            if (matchCount == 0)
            {
                return false;
            }

            foreach (KeyValuePair<String, EcatOdEntry> kvp in m_inputPdoMap)
            {
                if (kvp.Key.Contains("DI"))
                {
                    channelCount += 1;
                }
            }

            m_functionBitMap |= FunctionBitMap.Power;

            return true;
        }

        private int GetPdoBitLenth(ref Dictionary<string, EcatOdEntry> pdoMap)
        {
            // Sums BitSize over every entry in the map, regardless of offsets.
            int bitLen = 0;
            foreach (KeyValuePair<String, EcatOdEntry> kvp in pdoMap)
            {
                bitLen += kvp.Value.BitSize;
            }
            return bitLen;
        }

        private AmaxErr IsSdoCmdexecutable()
        {
            // A failed topology query maps to AmaxCommandFailed, and ScanBusy equal to 1 maps to
            // AmaxScanBusy; any other value allows the SDO command.
            TopologyStatus status = new TopologyStatus();
            if (GetTopologyStatus(ref status))
            {
                if (status.ScanBusy == 1)
                {
                    return AmaxErr.AmaxScanBusy;
                }
                else
                {
                    return AmaxErr.AmaxSuccess;
                }
            }
            else
            {
                return AmaxErr.AmaxCommandFailed;
            }
        }

        /// <summary>
        /// Gets the index of the device.
        /// </summary>
        /// <param name="etherCatInfo">The ether cat information.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="revision">The revision.</param>
        /// <returns></returns>
        private int GetDeviceIndex(EtherCATInfo etherCatInfo, string productCode, string revision)
        {
            // Both codes get "#x" prepended and are compared exactly and case-sensitively, so
            // "1a2b" does not match "#x1A2B". A later match overwrites an earlier one, so the
            // highest matching position is returned, or -1 if none matches.
            int index = -1;
            int count = etherCatInfo.Descriptions.Devices.Length;
            productCode = "#x" + productCode;
            revision = "#x" + revision;
            for (int n = 0; n < count; ++n)
            {
                EtherCATInfoDescriptionsDevice device = etherCatInfo.Descriptions.Devices[n];
                if ((device.Type.ProductCode == productCode) && (device.Type.RevisionNo == revision))
                {
                    index = n;
                }
            }
            return index;
        }

        /// <summary>
        /// Evaluate SubDevice's function type.
        /// </summary>
        private void EvaluateFunctionType()
        {
            // The order matters: the counter fallback reads the assignments, the power count reads
            // m_inputPdoMap, and the feature map is built last from the type map. The bool results
            // are ignored, and only the flags and counts persist.
            InitAiFunction(out m_aiChannelCount);
            InitAoFunction(out m_aoChannelCount);
            InitDIFunction(out m_diChannelCount);
            InitDOFunction(out m_doChannelCount);
            InitCounterFunction(out m_cntChannelCount);
            InitPowerDiagnosisFunction(out m_pwrDiChannelCount);

            InitComPortFunction(out m_comPortChannelCount);

            InitAmaxFeatureMapEx();
        }

        private bool InitCounter5081Function(out UInt32 channelCount)
        {
            channelCount = 0;
            EtherCATInfoDescriptionsDevice dev = m_moduleEsiInfo.EtherCatDeviceInfoRef;
            // Only three exact device type strings take this path; any other device returns false
            // and gets no CNT flag.
            if ((dev.Type.Value != "AMAX-5081") && (dev.Type.Value != "ECYR-IOS081") && (dev.Type.Value != "CPX-R-1TTL"))
            {
                return false;
            }

            if (dev.Profile.Length != 0)
            {
                DictionaryType dictType = (DictionaryType)dev.Profile[0].Item;
                if (dictType.Objects != null)
                {
                    foreach (var o in dictType.Objects)
                    {
                        // The object index is compared as the exact string "#xF000"; objects
                        // without Info are skipped.
                        if (o.Index.Value == "#xF000" && o.Info != null)
                        {
                            foreach (var i in o.Info.Items)
                            {
                                if (i.Name == "Maximum Number of Modules" || i.Name == "MaximumNumberofModules")
                                {
                                    // Both two-byte values are read with BitConverter.ToUInt16 in
                                    // machine byte order, so on little-endian hardware {0x04,
                                    // 0x00} gives 4. Values of any other length are ignored.
                                    var chCount = (byte[])i.Info.Items[0];
                                    if (chCount.Length == 2)
                                    {
                                        channelCount = BitConverter.ToUInt16(chCount, 0);
                                    }
                                }
                                else if (i.Name == "Index distance" || i.Name == "IndexDistance")
                                {
                                    var offset = (byte[])i.Info.Items[0];
                                    if (offset.Length == 2)
                                    {
                                        // The index distance is stored as both the input and
                                        // output channel offset.
                                        this.m_cntChannelOutputIndexOffset = this.m_cntChannelInputIndexOffset = BitConverter.ToUInt16(offset, 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // When predefine is supported, the sizes are summed over every specified assignment
            // whose index matches a PDO, added with += onto whatever value the fields already
            // hold.
            if (channelCount > 0 && this.m_deviceInfo.IsPreDefineSupported)
            {
                if (this.m_rxPdoAssignments != null)
                {
                    foreach (var rxpdo in m_rxPdoAssignments)
                    {
                        if (rxpdo.Specified)
                        {
                            foreach (var pdoType in dev.RxPdo)
                            {
                                if (pdoType.Index.Value == rxpdo.Index)
                                {
                                    if (pdoType.Name.Length != 0)
                                    {
                                        int totalBitLen = 0;
                                        foreach (var oe in pdoType.Entry)
                                        {
                                            totalBitLen += oe.BitLen;
                                        }

                                        m_cntChannelOutputDataSize += (UInt32)totalBitLen;
                                    }
                                }
                            }
                        }
                    }
                }

                if (this.m_txPdoAssignments != null)
                {
                    foreach (var txpdo in this.m_txPdoAssignments)
                    {
                        if (txpdo.Specified)
                        {
                            foreach (var pdoType in dev.TxPdo)
                            {
                                if (pdoType.Index.Value == txpdo.Index)
                                {
                                    if (pdoType.Name.Length != 0)
                                    {
                                        int totalBitLen = 0;
                                        foreach (var oe in pdoType.Entry)
                                        {
                                            totalBitLen += oe.BitLen;
                                        }

                                        m_cntChannelInputDataSize += (UInt32)totalBitLen;
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // For the three accepted types this returns true even when no channel count was read,
            // so the caller still sets the CNT flag with 0 channels.
            return true;
        }

        private bool GetErrorState(ref ErrSubDeviceState errorState)
        {
            string szSend = "";
            string szRecv = "";
            string strState = "";
            // "X02" pads the sub-device id to two uppercase hex digits, so id 10 sends "#0ASS\r",
            // and the reply must contain ">0A".
            szSend = "#" + m_deviceInfo.SubDeviceId.ToString("X02") + "SS\r";
            if (true == AdamTransaction(szSend, out szRecv))
            {
                if (szRecv.IndexOf(">" + m_deviceInfo.SubDeviceId.ToString("X02")) != -1)
                {
                    // Takes everything from index 3 except the final character, so ">0A3\r" yields
                    // "3".
                    strState = szRecv.Substring(3, szRecv.Length - 4);
                    try
                    {
                        // The text is parsed as decimal and cast to the enum; a number outside the
                        // defined states is still stored, and only a non-numeric value reaches the
                        // catch.
                        errorState = (ErrSubDeviceState)Convert.ToInt32(strState);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public string[] GetPreDefineOption()
        {
            // Returns null when no predefines exist; otherwise the names are returned in array
            // order.
            string[] preDefines = null;
            if (m_twinCatPredefines != null)
            {
                preDefines = new string[m_twinCatPredefines.Length];
                for (int i = 0; i < m_twinCatPredefines.Length; i++)
                {
                    preDefines[i] = m_twinCatPredefines[i].Name;
                }
            }
            return preDefines;
        }

        public string GetPreDefineSelected()
        {
            // The first predefine whose assignments are all currently specified wins. A predefine
            // with an empty list serves as the fallback, and the last such one is used. With
            // neither, the result is an empty string.
            string selectedDefine = "";
            TwinCatPredefine defaultPreDefine = null;
            if (m_twinCatPredefines != null)
            {
                foreach (var predefine in m_twinCatPredefines)
                {
                    if (predefine.PdoAssignmentList.Count() == 0)
                    {
                        defaultPreDefine = predefine;
                    }
                    else
                    {
                        bool isSelectedAll = true;
                        foreach (PdoAssignment pdo in predefine.PdoAssignmentList)
                        {
                            if (false == IsPreDefineSelected(pdo))
                            {
                                isSelectedAll = false;
                                break;
                            }
                        }
                        if (isSelectedAll)
                        {
                            selectedDefine = predefine.Name;
                            break;
                        }
                    }
                }
                if (selectedDefine == "")
                {
                    if (defaultPreDefine != null)
                    {
                        selectedDefine = defaultPreDefine.Name;
                    }
                }
            }
            return selectedDefine;
        }

        private bool IsPreDefineSelected(PdoAssignment pdoAssignment)
        {
            // A match needs a non-null index, equal index text ignoring case, and the same SmIdx
            // on an assignment whose Specified flag is set, checking Tx first and then Rx.
            if (m_txPdoAssignments != null)
            {
                foreach (PdoAssignment pdo in m_txPdoAssignments)
                {
                    if (pdo.Specified)
                    {
                        if (pdoAssignment.Index != null &&
                            pdo.Index.ToLower() == pdoAssignment.Index.ToLower() &&
                            pdo.SmIdx == pdoAssignment.SmIdx)
                        {
                            return true;
                        }
                    }
                }
            }

            if (m_rxPdoAssignments != null)
            {
                foreach (var pdo in m_rxPdoAssignments)
                {
                    if (pdo.Specified)
                    {
                        if (pdoAssignment.Index != null &&
                            pdo.Index.ToLower() == pdoAssignment.Index.ToLower() &&
                            pdo.SmIdx == pdoAssignment.SmIdx)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void UpdateSelectedPdoByPredefine(PdoAssignment preDefinedpdo, PdoAssignment[] pdoAssignments)
        {
            // Only the first assignment matching the predefined index and SmIdx is enabled. The
            // second loop then enables every assignment without HasExclude, and repeating it for
            // each predefined PDO changes nothing further.
            if (pdoAssignments != null)
            {
                //先嘗試將PreDefine pdo assign設為true
                for (int i = 0; i < pdoAssignments.Length; i++)
                {
                    if (pdoAssignments[i].Index.ToLower() == preDefinedpdo.Index.ToLower() && pdoAssignments[i].SmIdx == preDefinedpdo.SmIdx)
                    {
                        pdoAssignments[i].Specified = true;
                        break;
                    }
                }

                //將其餘沒有互斥設定的pdo assign設為true
                for (int i = 0; i < pdoAssignments.Length; i++)
                {
                    if (pdoAssignments[i].HasExclude == false)
                    {
                        pdoAssignments[i].Specified = true;
                    }
                }
            }
        }

        public void SetPreDefineSelected(string currentMapping)
        {
            // All Tx and Rx flags are cleared first, and then the named predefine is applied. An
            // unknown name therefore leaves every assignment unspecified, while a null predefine
            // list leaves all flags untouched.
            if (m_twinCatPredefines != null)
            {
                if (this.m_txPdoAssignments != null)
                {
                    for (int i = 0; i < this.m_txPdoAssignments.Length; i++)
                    {
                        this.m_txPdoAssignments[i].Specified = false;
                    }
                }
                if (this.m_rxPdoAssignments != null)
                {
                    for (int i = 0; i < this.m_rxPdoAssignments.Length; i++)
                    {
                        this.m_rxPdoAssignments[i].Specified = false;
                    }
                }
                foreach (var predefine in m_twinCatPredefines)
                {
                    if (predefine.Name == currentMapping)
                    {
                        foreach (PdoAssignment preDefinedpdo in predefine.PdoAssignmentList)
                        {
                            UpdateSelectedPdoByPredefine(preDefinedpdo, this.m_txPdoAssignments);
                            UpdateSelectedPdoByPredefine(preDefinedpdo, this.m_rxPdoAssignments);
                        }
                        break;
                    }
                }
            }
        }
        public void RefreshPdoAssignmentBySlotInfo()
        {
            // Replaces both assignment arrays from the current slots. The PDO maps and buffers
            // built in the constructor stay as they are.
            if (m_ethernetCatSlots != null)
            {
                EsiHelper.GetPdoListBySlotInfo(EthernetCatSlots, out this.m_txPdoAssignments, out this.m_rxPdoAssignments);
            }
        }
        internal ModuleEsiInfo ModuleEsiInfo
        {
            get
            {
                return m_moduleEsiInfo;
            }
            set
            {
                m_moduleEsiInfo = value;
            }
        }

        internal string VendorId
        {
            get
            {
                return m_vendorId;
            }
            set
            {
                m_vendorId = value;
            }
        }

        internal DoPulseDataAccess OdmDoPulseDataAccess
        {
            get
            {
                return m_odmDoPulseDataAccess;
            }
            set
            {
                m_odmDoPulseDataAccess = value;
            }
        }

        internal SoftDiCounter SoftDiCnt
        {
            get
            {
                return m_softDiCnt;
            }
            set
            {
                m_softDiCnt = value;
            }
        }
        public PdoAssignment[] TxPdoAssignments
        {
            get
            {
                return m_txPdoAssignments;
            }

            // The setters are internal, so outside code can read and toggle the array elements but
            // cannot swap the arrays themselves.
            internal set
            {
                m_txPdoAssignments = value;
            }
        }

        public PdoAssignment[] RxPdoAssignments
        {
            get
            {
                return m_rxPdoAssignments;
            }

            internal set
            {
                m_rxPdoAssignments = value;
            }
        }
    }
}
