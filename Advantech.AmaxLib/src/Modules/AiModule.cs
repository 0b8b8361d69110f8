using System;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules.Interfaces;

namespace Advantech.AmaxLib.Modules
{
    /// <summary>
    /// Represents an Analog Input (AI) module that provides read access to analog input channels.
    /// Includes burnout detection, wire fault detection, CJC offset, and sampling rate configuration.
    /// </summary>
    public class AiModule : AnalogModuleBase
    {
        #region Protected Fields

        /// <summary>
        /// Gets the feature name prefix for AI channel PDO entries (e.g., "AI0_").
        /// </summary>
        public static readonly string AiChannelPrefix = "AI{0}_";

        /// <summary>
        /// Gets the PDO integer entry name for raw ADC counts.
        /// </summary>
        public static readonly string InputPdoFieldRaw = "Raw";

        /// <summary>
        /// Gets the PDO integer entry name for scaled (engineering unit) values.
        /// </summary>
        private static readonly string InputPdoFieldScale = "Scale";

        private static readonly string UiControlFieldValueRange = "Range";
        private static readonly string UiControlFieldEnableBurnOut = "EnBurnOut";
        private static readonly string UiControlFieldSetBurnOutReact = "BurnOutValue";

        private static readonly string InputPdoFieldBurnOut = "BurnOut";
        private static readonly string InputPdoFieldOverRange = "OverRange";
        private static readonly string InputPdoFieldUnderRange = "UnderRange";

        private static readonly string CfgFieldUnderWindFlow = "UnderWindFlow";
        private static readonly string CfgFieldAiSamplingRate = "AI_SamplingRate";
        private static readonly string CfgFieldCjcOffset = "CJC_Offset";

        #endregion Protected Fields

        /// <summary>
        /// One cached range/transfer entry per channel, sized from the channel count at
        /// construction; scaling in ReadInputData relies on it matching the device setting.
        /// </summary>
        private ChannelTransferInfo[] m_channelTransferInfo;

        #region Protected Methods

        protected override string GetChannelPrefix() => AiChannelPrefix;

        protected override ValueRangeInfo GetChannelRangeInfo(int channel)
        {
            return m_channelTransferInfo[channel].rangeInfo;
        }

        #endregion Protected Methods

        #region LifeCycle

        public AiModule(Core.EcatSubDevice ecatSubDevice) : base(ecatSubDevice)
        {
            // The array is always allocated, but entries are filled from the device only when the
            // sub-device is in the Init state; otherwise they stay default until SetRange or
            // ReadInputData refreshes them.
            uint channelCount = _ecatModule.GetAiChannelCount();
            m_channelTransferInfo = new ChannelTransferInfo[channelCount];

            var currentState = _ecatModule.GetDeviceInfo().CurrentState;
            if ((int)currentState == (int)SubDeviceApplicationState.Init)
            {
                for (int i = 0; i < channelCount; i++)
                {
                    ReflashChannelTransferInfo(i);
                }
            }
        }

        /// <summary>
        /// Gets the module name.
        /// </summary>
        public override string GetModuleName()
        {
            return _ecatModule.GetDeviceInfo().ProductType;
        }

        /// <summary>
        /// Gets the number of input channels.
        /// </summary>
        public override uint GetChannelCount()
        {
            return _ecatModule.GetAiChannelCount();
        }

        /// <summary>
        /// Gets the available range enumeration items.
        /// </summary>
        public bool GetRangeEnum(out string[] enumItems, out int[] ids)
        {
            // Hides the base-class GetRangeEnum rather than overriding it; both build the same
            // channel 0 feature name.
            string rangeFeatureName = string.Format(AiChannelPrefix, 0) + UiControlFieldValueRange;
            return _ecatModule.GetEnumItems(rangeFeatureName, out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Gets the current range of a specific channel.
        /// </summary>
        public AmaxErr GetRange(int channel, ref int id)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + UiControlFieldValueRange;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                // id is left untouched when the read fails.
                id = Convert.ToInt32(readValue);
                return errCode;
            }
            return errCode;
        }

        /// <summary>
        /// Gets the high and low value range for a specific channel.
        /// </summary>
        public bool GetRangeHighLow(int channel, ref float high, ref float low, ref string unit)
        {
            // No channel check here; an index past the cache length throws
            // IndexOutOfRangeException.
            high = (float)m_channelTransferInfo[channel].rangeInfo.fHigh;
            low = (float)m_channelTransferInfo[channel].rangeInfo.fLow;
            unit = m_channelTransferInfo[channel].rangeInfo.strUnit;
            return true;
        }

        /// <summary>
        /// Looks up the ValueRangeInfo by a range identifier.
        /// </summary>
        /// <param name="rangeId">The range ID to look up.</param>
        /// <param name="valueRangeInfo">The matching range info if found.</param>
        /// <returns>True if the range info is found; otherwise false.</returns>
        public bool GetRangeInfo(int rangeId, out ValueRangeInfo valueRangeInfo)
        {
            valueRangeInfo = new ValueRangeInfo();
            ValueRangeInfo[] valueRange = Core.EcatSubDevice.ValueRangeTable;
            int id_count = valueRange.Length;
            for (int i = 0; i < id_count; i++)
            {
                if ((int)valueRange[i].iGainCode == rangeId)
                {
                    valueRangeInfo = valueRange[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Converts a range ID to the corresponding range display name.
        /// </summary>
        /// <param name="id">The range identifier.</param>
        /// <param name="rangeName">The matching range display name.</param>
        /// <returns>True if the matching range name is found; otherwise false.</returns>
        public bool GetRangeName(int id, ref string rangeName)
        {
            int searchIndex = 0;

            bool result = GetRangeEnum(out string[] enumItems, out int[] ids);

            if (result)
            {
                // An unknown id still returns true with the first enum item as the name.
                searchIndex = Array.IndexOf(ids, id);
                if (searchIndex == -1)
                {
                    rangeName = enumItems[0];
                    return result;
                }
                rangeName = enumItems[searchIndex];
            }

            return result;
        }

        /// <summary>
        /// Sets the input range of a specific channel.
        /// </summary>
        public AmaxErr SetRange(int channel, int id)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + UiControlFieldValueRange;
            AmaxErr errCode = _ecatModule.WriteConfigByName(strWriteItemName, id);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                // Refresh the cache only after a successful write so scaling follows the range the
                // device now holds.
                ReflashChannelTransferInfo(channel);
            }
            return errCode;
        }

        /// <summary>
        /// Gets the available analog input sampling rate enumeration items.
        /// </summary>
        public bool GetSamplingRateEnum(out string[] enumItems, out int[] ids)
        {
            return _ecatModule.GetEnumItems(CfgFieldAiSamplingRate, out enumItems, out ids)
                   == AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Gets the AI sampling rate configuration.
        /// </summary>
        public AmaxErr GetSamplingRate(ref ushort id)
        {
            // Sampling rate is one module-wide setting, not per channel.
            string strWriteItemName = CfgFieldAiSamplingRate;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToUInt16(readValue);
                return errCode;
            }
            return errCode;
        }

        /// <summary>
        /// Sets the AI sampling rate configuration.
        /// </summary>
        public AmaxErr SetSamplingRate(ushort id)
        {
            string strWriteItemName = CfgFieldAiSamplingRate;
            AmaxErr errCode = _ecatModule.WriteConfigByName(strWriteItemName, id);
            return errCode;
        }

        /// <summary>
        /// Gets the available burnout output polarity or behavior enumeration items.
        /// </summary>
        public bool GetBurnOutReactEnum(out string[] enumItems, out int[] ids)
        {
            // Burnout reaction choices are read from channel 0 and assumed the same for all
            // channels.
            string strWriteItemName = string.Format(AiChannelPrefix, 0) + UiControlFieldSetBurnOutReact;
            return _ecatModule.GetEnumItems(strWriteItemName, out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Sets the enable state for burnout detection.
        /// </summary>
        public AmaxErr SetBurnOutEnable(int channel, bool enabled)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + UiControlFieldEnableBurnOut;
            return _ecatModule.WriteConfigByName(strWriteItemName, enabled);
        }

        /// <summary>
        /// Gets the enable state for burnout detection.
        /// </summary>
        public AmaxErr GetBurnOutEnable(int channel, ref bool enabled)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + UiControlFieldEnableBurnOut;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(readValue);
                return errCode;
            }
            return errCode;
        }

        /// <summary>
        /// Gets the current burnout output polarity or behavior setting.
        /// </summary>
        public AmaxErr GetBurnoutReact(int channel, ref int id)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + UiControlFieldSetBurnOutReact;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(readValue);
                return errCode;
            }
            return errCode;
        }

        /// <summary>
        /// Sets the burnout output polarity or behavior.
        /// </summary>
        public AmaxErr SetBurnoutReact(int channel, int id)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + UiControlFieldSetBurnOutReact;
            AmaxErr errCode = _ecatModule.WriteConfigByName(strWriteItemName, id);
            return errCode;
        }

        public override uint GetChannelInputDataSize()
        {
            return _ecatModule.GetAiChannelIntputDataSize();
        }

        public override uint GetChannelOutputDataSize()
        {
            return 0;
        }

        public override uint GetChannelOutputIndexOffset()
        {
            return 0;
        }

        public override uint GetChannelInputIndexOffset()
        {
            return _ecatModule.GetAiChannelIntputIndexOffset();
        }

        /// <summary>
        /// Reads all input PDO data for each AI channel, including raw values, scaled values,
        /// and diagnostic status (burnout, over-range, under-range).
        /// </summary>
        public bool ReadInputData(out AiInputData[] aiInputData)
        {
            aiInputData = null;
            // The input PDO image is copied once, and every field below is read from that one
            // snapshot so all channels belong to the same cycle.
            if (_ecatModule.ReadInputPdoToBuffer() == AmaxErr.AmaxSuccess)
            {
                uint channelCount = _ecatModule.GetAiChannelCount();
                aiInputData = new AiInputData[channelCount];

                for (int i = 0; i < channelCount; i++)
                {
                    if (m_channelTransferInfo[i].resolution == 0)
                    {
                        ReflashChannelTransferInfo(i);
                    }

                    string strReadPdoName = string.Format(AiChannelPrefix, i) + InputPdoFieldRaw;
                    // A field that fails to read keeps its default (0 or false); the method still
                    // returns true.
                    if (_ecatModule.GetInputPdoField(strReadPdoName, out var readValue) == AmaxErr.AmaxSuccess)
                    {
                        aiInputData[i].rawData = Convert.ToUInt16(readValue);
                    }

                    strReadPdoName = string.Format(AiChannelPrefix, i) + InputPdoFieldScale;
                    if (_ecatModule.GetInputPdoField(strReadPdoName, out readValue) == AmaxErr.AmaxSuccess)
                    {
                        // With a Scale entry the device value is used; otherwise the raw count is
                        // converted with the cached range.
                        aiInputData[i].scaledData = AiTransferToScaleData(readValue, m_channelTransferInfo[i]);
                    }
                    else
                    {
                        // Fallback uses rawData, which is 0 if the Raw read failed, giving the
                        // range low value.
                        aiInputData[i].scaledData = AiTransferToScaleData(aiInputData[i].rawData, m_channelTransferInfo[i]);
                    }

                    strReadPdoName = string.Format(AiChannelPrefix, i) + InputPdoFieldBurnOut;
                    if (_ecatModule.GetInputPdoField(strReadPdoName, out readValue) == AmaxErr.AmaxSuccess)
                    {
                        aiInputData[i].burnoutStatus = Convert.ToBoolean(readValue);
                    }

                    strReadPdoName = string.Format(AiChannelPrefix, i) + InputPdoFieldOverRange;
                    if (_ecatModule.GetInputPdoField(strReadPdoName, out readValue) == AmaxErr.AmaxSuccess)
                    {
                        aiInputData[i].burnoutOverRange = Convert.ToBoolean(readValue);
                    }

                    strReadPdoName = string.Format(AiChannelPrefix, i) + InputPdoFieldUnderRange;
                    if (_ecatModule.GetInputPdoField(strReadPdoName, out readValue) == AmaxErr.AmaxSuccess)
                    {
                        aiInputData[i].burnoutUnderRange = Convert.ToBoolean(readValue);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the under-wind-flow detection enable state.
        /// </summary>
        public AmaxErr GetWindFlowEnable(ref bool enabled)
        {
            string strWriteItemName = CfgFieldUnderWindFlow;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(readValue);
                return errCode;
            }
            return errCode;
        }

        /// <summary>
        /// Sets the under-wind-flow detection enable state.
        /// </summary>
        public AmaxErr SetWindFlowEnable(bool enabled)
        {
            string strWriteItemName = CfgFieldUnderWindFlow;
            AmaxErr errCode = _ecatModule.WriteConfigByName(strWriteItemName, enabled);
            return errCode;
        }

        /// <summary>
        /// Gets the AI CJC offset configuration.
        /// </summary>
        public AmaxErr GetCjcOffset(ref int cjcOffset)
        {
            string strWriteItemName = CfgFieldCjcOffset;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                cjcOffset = Convert.ToInt32(readValue);
                return errCode;
            }
            return errCode;
        }

        /// <summary>
        /// Sets the AI CJC offset configuration.
        /// </summary>
        public AmaxErr SetCjcOffset(int cjcOffset)
        {
            string strWriteItemName = CfgFieldCjcOffset;
            AmaxErr errCode = _ecatModule.WriteConfigByName(strWriteItemName, cjcOffset);
            return errCode;
        }

        /// <summary>
        /// Gets the per-channel CJC offset configuration.
        /// </summary>
        public AmaxErr GetChannelCjcOffset(int channel, ref int cjcOffset)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + CfgFieldCjcOffset;
            AmaxErr errCode = _ecatModule.ReadConfigByName(strWriteItemName, out var readValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                cjcOffset = Convert.ToInt32(readValue);
                return errCode;
            }
            return errCode;
        }

        /// <summary>
        /// Sets the per-channel CJC offset configuration.
        /// </summary>
        public AmaxErr SetChannelCjcOffset(int channel, int cjcOffset)
        {
            string strWriteItemName = string.Format(AiChannelPrefix, channel) + CfgFieldCjcOffset;
            AmaxErr errCode = _ecatModule.WriteConfigByName(strWriteItemName, cjcOffset);
            return errCode;
        }

        public override string GetInputPdoEntryName(string featureName, int channel)
        {
            return string.Format(AiChannelPrefix, channel) + featureName;
        }

        public override string GetOutputPdoEntryName(string featureName, int channel)
        {
            return string.Format(AiChannelPrefix, channel) + featureName;
        }

        public override string GetCfgEntryName(string featureName, int channel)
        {
            string strCfgEntryName;
            // Sampling rate is module-wide, so it takes no channel prefix; every other feature is
            // per channel.
            if (featureName == CfgFieldAiSamplingRate)
                strCfgEntryName = featureName;
            else
                strCfgEntryName = string.Format(AiChannelPrefix, channel) + featureName;
            return strCfgEntryName;
        }

        private void ReflashChannelTransferInfo(int channel)
        {
            // Scaled support is probed on channel 0 only and applied to whichever channel is
            // refreshed.
            string strCheckFeature = string.Format(AiChannelPrefix, 0) + InputPdoFieldScale;
            bool supportedScaledTransfer = false;
            if (_ecatModule.IsInputPdoSupported(strCheckFeature))
            {
                supportedScaledTransfer = true;
            }

            UpdateChannelTransferInfo(channel, supportedScaledTransfer);
        }

        /// <summary>
        /// Updates the channel transfer information based on the current range configuration.
        /// </summary>
        private void UpdateChannelTransferInfo(int ch, bool supportedScaledTransfer)
        {
            ValueRangeInfo thisChannelRangeInfo = new ValueRangeInfo();

            int rangeId = 0;
            // The return code is ignored; on a failed read rangeId stays 0 and is looked up like
            // any other id.
            GetRange(ch, ref rangeId);
            {
                ValueRangeInfo[] valueRange = Core.EcatSubDevice.ValueRangeTable;
                int id_count = valueRange.Length;
                for (int i = 0; i < id_count; i++)
                {
                    // No break: if several table rows share the gain code, the last one wins; with
                    // none, the info stays default.
                    if ((int)valueRange[i].iGainCode == rangeId)
                    {
                        thisChannelRangeInfo = valueRange[i];
                    }
                }
            }

            m_channelTransferInfo[ch].transferedFromScaledData = supportedScaledTransfer;
            m_channelTransferInfo[ch].rangeInfo = thisChannelRangeInfo;
            if (supportedScaledTransfer)
            {
                // With the device-scaled path, resolution is stored but AiTransferToScaleData does
                // not use it.
                m_channelTransferInfo[ch].resolution = 32;
                if ((int)thisChannelRangeInfo.iGainCode >= (int)Core.EcatSubDevice.Temperature_Gain_Start
                    && (int)thisChannelRangeInfo.iGainCode <= (int)Core.EcatSubDevice.Temperature_Gain_End)
                {
                    // Temperature ranges are scaled by 10, e.g. 253 becomes 25.3; other ranges use
                    // 10000, so 12345 becomes 1.2345.
                    m_channelTransferInfo[ch].scaledFactor = 10;
                }
                else
                {
                    m_channelTransferInfo[ch].scaledFactor = 10000;
                }
            }
            else
            {
                // Raw path: 16-bit counts, so full scale is 65535.
                m_channelTransferInfo[ch].resolution = 16;
            }
        }

        /// <summary>
        /// Converts raw data to scaled data using AI-specific transfer logic and channel info.
        /// </summary>
        private double AiTransferToScaleData(object origData, ChannelTransferInfo info)
        {
            if (info.transferedFromScaledData)
            {
                return Convert.ToDouble(origData) / info.scaledFactor;
            }

            double scaledData = 0;
            uint rawData = Convert.ToUInt32(origData);
            // With range -10..10 and raw 65535: 20 * 65535 / 65535 - 10 = 10; raw 0 gives -10.
            double total = (info.rangeInfo.fHigh - info.rangeInfo.fLow) * rawData;
            scaledData = Math.Pow(2, info.resolution) - 1;
            return total / scaledData + info.rangeInfo.fLow;
        }

        #endregion
    }
}
