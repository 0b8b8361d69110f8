using System;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxLib.Modules
{
    /// <summary>
    /// Analog output module: per-channel range, slew rate, safe-state and under-4 mA settings, plus
    /// conversion between raw 16-bit output codes and scaled values using a cached per-channel
    /// range.
    /// </summary>
    public class AoModule : AnalogModuleBase
    {
        /// <summary>
        /// Per-channel name prefix; "AO{0}_" with channel 2 gives "AO2_", so "AO2_Range" names the
        /// range setting of channel 2.
        /// </summary>
        static readonly string AoChannelPrefix = "AO{0}_";

        // PDO definition
        public static readonly string UiControlFieldAoOutput = "AO{0}";
        /// <summary>
        /// Same field pattern as the output field, but it is looked up in the input PDO, where it
        /// holds the read-back of the output value.
        /// </summary>
        static readonly string InputPdoFieldOutputReadBack = "AO{0}";

        // Configuration fields 
        static readonly string UiControlFieldValueRange = "Range";
        static readonly string InputPdoFieldBurnOut = "BurnOut";
        /// <summary>
        /// Written and read through the output PDO, not the configuration, so it takes effect with
        /// process data.
        /// </summary>
        static readonly string OutputPdoEnableOutUnder4mAValue = "EnOutputCurrentUnder4mA";
        static readonly string UiControlEnableSlewRate = "EnSlewRate";
        static readonly string UiControlSetSlewRate = "SlewRate";
        static readonly string UiControlEnableSafeState = "EnSafeState";
        static readonly string UiControlSetSafeStateValue = "SafeStateValue";
        static readonly string UiControlSetOutUnder4mAValue = "OutputCurrentUnder4mA";
        // Data structure

        AoChannelTransferInfo[] m_channelTransferInfo;
        /// <summary>
        /// The transfer-info cache is only filled when the device is in the boot state. In any
        /// other state every entry keeps default zeros until SetRange or AoTransferToScaleData refreshes it.
        /// </summary>
        public AoModule(EcatSubDevice ecatSubDevice)
            : base(ecatSubDevice)
        {
            // The array is sized once here. Conversions on channels at or above this count return
            // 0 instead of indexing past the end.
            uint totalAoChannel = _ecatModule.GetAoChannelCount();
            m_channelTransferInfo = new AoChannelTransferInfo[totalAoChannel];
            if ((int)_ecatModule.GetDeviceInfo().CurrentState == (int)AmaxDeviceState.DeviceStateBoot)
            {
                for (int iChannel = 0; iChannel < totalAoChannel; iChannel++)
                {
                    // Raw (unscaled) transfer is always chosen here, which gives 16-bit
                    // resolution.
                    UpdateChannelTransferInfo(iChannel, false);
                }
            }
        }

        public override string GetModuleName()
        {
            return _ecatModule.GetDeviceInfo().ProductType;
        }

        public override uint GetChannelCount()
        {
            return _ecatModule.GetAoChannelCount();
        }

        /// <summary>
        /// Channel 0's enum is used for all channels, so every channel is taken to share one set of
        /// range choices.
        /// </summary>
        public bool GetRangeEnum(out string[] enumItems, out int[] ids)
        {
            return (_ecatModule.GetEnumItems(string.Format(AoChannelPrefix, 0) + UiControlFieldValueRange, out enumItems, out ids) == AmaxErr.AmaxSuccess);
        }

        /// <summary>
        /// Reads the cached range, not the device, so the result can be stale if the range was
        /// changed without SetRange. It always returns true.
        /// </summary>
        public bool GetRangeHighLow(int channel, ref float high, ref float low, ref string unitName)
        {
            high = (float)m_channelTransferInfo[channel].rangeInfo.fHigh;
            low = (float)m_channelTransferInfo[channel].rangeInfo.fLow;
            unitName = m_channelTransferInfo[channel].rangeInfo.strUnit;
            return true;
        }

        /// <summary>
        /// An id not found in the list falls back to the first enum entry and still returns true.
        /// On failure rangeName is left unchanged.
        /// </summary>
        public bool GetRangeName(int id, ref string rangeName)
        {
            string[] enumItems;
            int[] ids;
            int strid = 0;
            bool ret = GetRangeEnum(out enumItems, out ids);
            if (ret)
            {
                strid = Array.IndexOf(ids, id);
                if (strid == -1)
                {
                    rangeName = enumItems[0];
                    return ret;
                }
                rangeName = enumItems[strid];
            }
            return ret;
        }

        public AmaxErr GetRange(int channel, ref int id)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlFieldValueRange;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                // The id is the gain code that UpdateChannelTransferInfo matches against the value
                // range table.
                id = Convert.ToInt32(readValue);
            }
            return ret;
        }

        public AmaxErr SetRange(int channel, int id)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlFieldValueRange;
            AmaxErr ret = _ecatModule.WriteConfigByName(name, id);
            if (ret == AmaxErr.AmaxSuccess)
            {
                // The cache is refreshed only after a successful write, so scaling stays
                // consistent with the range the device accepted.
                UpdateChannelTransferInfo(channel, false);
            }
            return ret;
        }

        public bool GetSlewRateEnum(out string[] enumItems, out int[] ids)
        {
            return (_ecatModule.GetEnumItems(string.Format(AoChannelPrefix, 0) + UiControlSetSlewRate, out enumItems, out ids) == AmaxErr.AmaxSuccess);
        }

        public AmaxErr GetSlewRate(int channel, ref int id)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetSlewRate;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(readValue);
            }
            return ret;
        }

        /// <summary>
        /// This does not refresh the transfer cache, because slew rate does not affect scaling.
        /// </summary>
        public AmaxErr SetSlewRate(int channel, int id)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetSlewRate;
            return _ecatModule.WriteConfigByName(name, id);
        }

        /// <summary>
        /// Same fallback as GetRangeName: an unknown id yields the first enum entry.
        /// </summary>
        public bool GetSlewRateName(int id, ref string enumName)
        {
            string[] enumItems;
            int[] ids;
            int strid = 0;
            bool ret = GetSlewRateEnum(out enumItems, out ids);
            if (ret)
            {
                strid = Array.IndexOf(ids, id);
                if (strid == -1)
                {
                    enumName = enumItems[0];
                    return ret;
                }
                enumName = enumItems[strid];
            }
            return ret;
        }

        public AmaxErr SetSlewRateEnable(int channel, bool enabled)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlEnableSlewRate;
            return _ecatModule.WriteConfigByName(name, enabled);
        }

        public AmaxErr GetSlewRateEnable(int channel, ref bool enabled)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlEnableSlewRate;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(readValue);
            }
            return ret;
        }

        public AmaxErr SetOutUnder4mAValue(int channel, float value)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetOutUnder4mAValue;
            return _ecatModule.WriteConfigByName(name, value);
        }

        public AmaxErr GetOutUnder4mAValue(int channel, ref float value)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetOutUnder4mAValue;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToSingle(readValue);
            }
            return ret;
        }

        public AmaxErr SetOutUnder4mAValueEnable(int channel, bool enabled)
        {
            string name = string.Format(AoChannelPrefix, channel) + OutputPdoEnableOutUnder4mAValue;
            return _ecatModule.SetOutputPdoByName(name, enabled);
        }

        public AmaxErr GetOutUnder4mAValueEnable(int channel, ref bool enabled)
        {
            string name = string.Format(AoChannelPrefix, channel) + OutputPdoEnableOutUnder4mAValue;
            object readValue;
            AmaxErr ret = _ecatModule.ReadOutputPdoByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(readValue);
            }
            return ret;
        }

        /// <summary>
        /// The scaled value is turned into a raw code using the channel's cached range before it is
        /// written. A stale cache gives a wrong code.
        /// </summary>
        public AmaxErr SetSafetyValueFloat(int channel, double safety)
        {
            ushort soValue = AoTransferToRawData(channel, safety);
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetSafeStateValue;
            return _ecatModule.WriteConfigByName(name, soValue);
        }

        public AmaxErr SetSafetyValue(int channel, ushort safety)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetSafeStateValue;
            return _ecatModule.WriteConfigByName(name, safety);
        }

        public AmaxErr GetSaftyValueFloat(int channel, ref double safety)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetSafeStateValue;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                // Direct unboxing: this succeeds only if the config value is boxed as ushort,
                // unlike the Convert call in GetSaftyValue.
                safety = AoTransferToScaleData(channel, (ushort)readValue);
            }
            return ret;
        }

        public AmaxErr GetSaftyValue(int channel, ref ushort safety)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlSetSafeStateValue;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                safety = Convert.ToUInt16(readValue);
            }
            return ret;
        }

        /// <summary>
        /// Negative channels are not checked; only channels at or above the count return 0.
        /// </summary>
        public ushort AoTransferToRawData(int channel, double dValue)
        {
            if (channel >= (int)m_channelTransferInfo.Length)
            {
                return 0;
            }
            return AoTransferToRawDataHelper(dValue, m_channelTransferInfo[channel]);
        }

        public AmaxErr SetSafetyValueEnable(int channel, bool enabled)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlEnableSafeState;
            return _ecatModule.WriteConfigByName(name, enabled);
        }

        public AmaxErr GetSafetyValueEnable(int channel, ref bool enabled)
        {
            string name = string.Format(AoChannelPrefix, channel) + UiControlEnableSafeState;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(readValue);
            }
            return ret;
        }

        /// <summary>
        /// Returns false, with a null array, only when the PDO buffer read fails. A single field
        /// that fails to read leaves that channel's entries at zero.
        /// </summary>
        public bool ReadInputData(out AoInputData[] aoInputData)
        {
            aoInputData = null;
            // Fields are read from the buffer filled by this call, so it must come first.
            if (_ecatModule.ReadInputPdoToBuffer() == AmaxErr.AmaxSuccess)
            {
                uint totalAoChannel = _ecatModule.GetAoChannelCount();
                aoInputData = new AoInputData[totalAoChannel];
                // Input PDO values are read in one pass; the first AO field gives the read-back
                // value and the second gives the burnout status.
                for (int iChannel = 0; iChannel < totalAoChannel; iChannel++)
                {
                    string readField = string.Format(InputPdoFieldOutputReadBack, iChannel);
                    object readValue;
                    if (_ecatModule.GetInputPdoField(readField, out readValue) == AmaxErr.AmaxSuccess)
                    {
                        aoInputData[iChannel].rawData = Convert.ToUInt16(readValue);
                        // Unboxing again needs a boxed ushort here, while the line above converts
                        // the value.
                        aoInputData[iChannel].scaledData = AoTransferToScaleData(iChannel, (ushort)readValue);
                    }
                    readField = string.Format(AoChannelPrefix, iChannel) +
                                        InputPdoFieldBurnOut;
                    if (_ecatModule.GetInputPdoField(readField, out readValue) == AmaxErr.AmaxSuccess)
                    {
                        aoInputData[iChannel].burnoutStatus = Convert.ToBoolean(readValue);
                    }
                }
                return true;
            }
            return false;
        }

        public override uint GetChannelInputDataSize()
        {
            return _ecatModule.GetAoChannelInputDataSize();
        }

        public override uint GetChannelOutputDataSize()
        {
            return _ecatModule.GetAoChannelOutputDataSize();
        }

        public override uint GetChannelInputIndexOffset()
        {
            return _ecatModule.GetAoChannelInputIndexOffset();
        }

        public override uint GetChannelOutputIndexOffset()
        {
            return _ecatModule.GetAoChannelOutputIndexOffset();
        }

        public bool ReadOutputData(out AoOutputData[] aoOutputData)
        {
            aoOutputData = null;
            // The output PDO image must be retrieved before its fields are read.
            if (_ecatModule.RetrieveOutputPdo())
            {
                uint totalAoChannel = _ecatModule.GetAoChannelCount();
                aoOutputData = new AoOutputData[totalAoChannel];
                for (int iChannel = 0; iChannel < totalAoChannel; iChannel++)
                {
                    string readField = string.Format(UiControlFieldAoOutput, iChannel);
                    object readValue;
                    if (_ecatModule.GetOutputPdoField(readField, out readValue))
                    {
                        aoOutputData[iChannel].rawData = Convert.ToUInt16(readValue);
                        aoOutputData[iChannel].scaledData = AoTransferToScaleData(iChannel, (ushort)readValue);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear scaling: scaled = low + (high - low) * raw / (2^resolution - 1). With a 0 to 10
        /// range and 16 bits, raw 32768 gives about 5.0001.
        /// </summary>
        public double AoTransferToScaleData(int channel, ushort origData)
        {
            if (channel >= (int)m_channelTransferInfo.Length)
            {
                return 0;
            }
            if (m_channelTransferInfo[channel].resolution == 0)
            {
                UpdateChannelTransferInfo(channel, false);
            }
            AoChannelTransferInfo info = m_channelTransferInfo[channel];
            double rawMax = 0;
            ushort rawData = origData;
            double dTemp = (info.rangeInfo.fHigh - info.rangeInfo.fLow) * rawData;
            rawMax = Math.Pow(2, info.resolution) - 1;
            return (dTemp / rawMax) + info.rangeInfo.fLow;
        }

        /// <summary>
        /// The channel is not range-checked, unlike the public conversion methods, so an
        /// out-of-range channel throws.
        /// </summary>
        public AmaxErr SetCurrentValue(int channel, double value)
        {
            ushort rawVal = AoTransferToRawDataHelper(value, m_channelTransferInfo[channel]);
            string name = string.Format(UiControlFieldAoOutput, channel);
            return _ecatModule.SetOutputPdoByName(name, rawVal);
        }

        public override string GetInputPdoEntryName(string featureName, int channel)
        {
            return string.Format(AoChannelPrefix, channel) + featureName;
        }

        public override string GetOutputPdoEntryName(string featureName, int channel)
        {
            return string.Format(AoChannelPrefix, channel) + featureName;
        }

        public override string GetCfgEntryName(string featureName, int channel)
        {
            return string.Format(AoChannelPrefix, channel) + featureName;
        }

        /// <summary>
        /// Resolves the channel's gain code to a range table entry and records the bit width used
        /// for conversion.
        /// </summary>
        private void UpdateChannelTransferInfo(int ch, bool supportedScaledTransfer)
        {
            ValueRangeInfo info = new ValueRangeInfo() { };
            int range_num = EcatSubDevice.ValueRangeTable.Length;
            int gainCode = 0;
            // The return code is ignored; on failure gainCode stays 0 and is matched like any
            // other code.
            GetRange(ch, ref gainCode);

            for (int i = 0; i < range_num; ++i)
            {
                // There is no break, so if a gain code appears more than once the last match wins.
                // If none matches, the range stays default zeros.
                if ((int)EcatSubDevice.ValueRangeTable[i].iGainCode == gainCode)
                {
                    info = EcatSubDevice.ValueRangeTable[i];
                }
            }

            m_channelTransferInfo[ch].transferedFromScaledData = supportedScaledTransfer;
            m_channelTransferInfo[ch].rangeInfo = info;
            if (supportedScaledTransfer)
            {
                // Scaled transfer uses 32 bits with a factor of 10 for temperature gain codes and
                // 10000 for others. The factor is recorded here but not used in this class's
                // conversions.
                m_channelTransferInfo[ch].resolution = 32;
                if (info.iGainCode >= EcatSubDevice.Temperature_Gain_Start && info.iGainCode <= EcatSubDevice.Temperature_Gain_End)
                {
                    m_channelTransferInfo[ch].scaledFactor = 10;
                }
                else
                {
                    m_channelTransferInfo[ch].scaledFactor = 10000;
                }
            }
            else
            {
                m_channelTransferInfo[ch].resolution = 16;
            }

        }

        /// <summary>
        /// Inverse of AoTransferToScaleData: raw = round((value - low) / ((high - low) /
        /// (2^resolution - 1))). With 0 to 10 and 16 bits, 5.0 gives 32768.
        /// </summary>
        private ushort AoTransferToRawDataHelper(object origData, AoChannelTransferInfo info)
        {
            // A value outside the range takes the code of the nearer end (0 or 65535).
            return TransferToRawData(Convert.ToDouble(origData), info.resolution, info.rangeInfo);
        }

        protected override string GetChannelPrefix()
        {
            return AoChannelPrefix;
        }

        protected override ValueRangeInfo GetChannelRangeInfo(int channel)
        {
            return m_channelTransferInfo[channel].rangeInfo;
        }
    }
}
