/*
 * Wraps one digital-input sub-device. Channel states come from the input PDO: a buffered snapshot
 * is read once, and each channel is then looked up under "DI{n}". Filter enable and filter time
 * are single configuration entries shared by the whole module rather than per-channel ones. All
 * counter, mode and flag operations are passed to the device's m_softDiCnt object, and its
 * true/false result becomes AmaxSuccess or AmaxCommandFailed. The entry-name overrides map feature
 * names to device names, keeping module-wide names unprefixed.
 */
using System;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxLib.Modules
{
    public class DiModule : AmaxModuleBase
    {
        /// <summary>
        /// Per-channel prefix for features other than the state bit itself; channel 3 with "X"
        /// becomes "DI3_X".
        /// </summary>
        public static readonly string DiChannelPrefix = "DI{0}_";

        // PDO definition
        public static readonly string InputPdoFieldDi = "DI{0}";

        // Configuration fields
        static readonly string CfgFieldEnableFilter = "DI_EnFilter";
        /// <summary>
        /// Neither filter name carries a channel prefix, so one setting applies to every channel.
        /// </summary>
        static readonly string CfgFieldSetFilterTime = "DI_FilterTime";

        public DiModule(EcatSubDevice ecatSubDevice)
            : base(ecatSubDevice)
        {
        }

        public override string GetModuleName()
        {
            return _ecatModule.GetDeviceInfo().ProductType;
        }

        public override uint GetChannelCount()
        {
            return _ecatModule.GetDiChannelCount();
        }

        public override uint GetChannelInputDataSize()
        {
            // Each channel reports one unit of input data and, below, no output data or offset,
            // since the module only reads inputs.
            return 1;
        }

        public override uint GetChannelInputIndexOffset()
        {
            return _ecatModule.GetDiChannelInputIndexOffset();
        }

        public override uint GetChannelOutputIndexOffset()
        {
            return 0;
        }

        public override uint GetChannelOutputDataSize()
        {
            return 0;
        }

        public bool ReadInputData(out DiInputData[] diInputData)
        {
            diInputData = null;

            // The channel count is read before the buffer refresh, so the array size does not
            // depend on whether the PDO read succeeds.
            int totalDiChannel = (int)_ecatModule.GetDiChannelCount();
            if (_ecatModule.ReadInputPdoToBuffer() == AmaxErr.AmaxSuccess)
            {
                diInputData = new DiInputData[totalDiChannel];
                for (int iChannel = 0; iChannel < totalDiChannel; iChannel++)
                {
                    string fieldName = string.Format(InputPdoFieldDi, iChannel);
                    object readValue;
                    // The field's return code is not checked; whatever readValue holds is
                    // converted to the channel state.
                    _ecatModule.GetInputPdoField(fieldName, out readValue);
                    diInputData[iChannel].diStatus = Convert.ToBoolean(readValue);
                }
                return true;
            }
            return false;
        }

        public bool GetFilterTimeEnum(out string[] enumItems, out int[] ids)
        {
            return (_ecatModule.GetEnumItems(CfgFieldSetFilterTime, out enumItems, out ids) == AmaxErr.AmaxSuccess);
        }


        /// <summary>
        /// Takes no channel because the filter time is one module-wide entry; the id is an index
        /// into the list from GetFilterTimeEnum.
        /// </summary>
        public AmaxErr GetFilterTime(ref ushort id)
        {
            string name = CfgFieldSetFilterTime;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToUInt16(readValue);
            }
            return ret;
        }

        public AmaxErr SetFilterTime(ushort id)
        {
            string name = CfgFieldSetFilterTime;
            return _ecatModule.WriteConfigByName(name, id);
        }

        public AmaxErr GetFilterEnable(ref bool enabled)
        {
            string name = CfgFieldEnableFilter;
            object readValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(name, out readValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(readValue);
            }
            return ret;
        }

        public AmaxErr SetFilterEnable(bool enabled)
        {
            string name = CfgFieldEnableFilter;
            return _ecatModule.WriteConfigByName(name, enabled);
        }

        public AmaxErr GetDiCounterValue(int channel, ref uint value)
        {
            // Counter values are held by m_softDiCnt, not read from the PDO here; a false from it
            // becomes AmaxCommandFailed and true becomes AmaxSuccess.
            if (false == _ecatModule.m_softDiCnt.GetDiCounterValue(channel, ref value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// On failure the method still returns whatever array m_softDiCnt placed in values.
        /// </summary>
        public AmaxErr GetDiCounterValueAllChannel(out uint[] values)
        {
            if (false == _ecatModule.m_softDiCnt.GetDiCounterValueAllChannel(out values))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr GetDiMaxCounterValue(int channel, ref uint value)
        {
            if (false == _ecatModule.m_softDiCnt.GetDiMaxCounterValue(channel, ref value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr GetDiMaxCounterValueAllChannel(out uint[] values)
        {
            if (false == _ecatModule.m_softDiCnt.GetDiMaxCounterValueAllChannel(out values))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Returns one mode byte per entry as supplied by m_softDiCnt; the layout is defined there.
        /// </summary>
        public AmaxErr GetDiMode(out byte[] mode)
        {
            if (false == _ecatModule.m_softDiCnt.GetDiMode(out mode))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr GetDiChannelFlag(out byte[] flag)
        {
            if (false == _ecatModule.m_softDiCnt.GetDiChannelFlag(out flag))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr SetDiCounterValue(int channel, uint value)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiCounterValue(channel, value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Start and stop are passed per channel to m_softDiCnt, which decides what a counter does
        /// while stopped.
        /// </summary>
        public AmaxErr SetDiCounterStart(int channel, bool start)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiCounterStart(channel, start))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr SetDiCounterValueAllChannel(uint value)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiCounterValueAllChannel(value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }


        public AmaxErr SetDiMaxCounterValue(int channel, uint value)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiMaxCounterValue(channel, value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr SetDiMaxCounterValueAllChannel(uint value)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiMaxCounterValueAllChannel(value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// flagType is passed through unchanged; its meaning is decided by m_softDiCnt.
        /// </summary>
        public AmaxErr ClearDiChannelFlag(int channel, int flagType)
        {
            if (false == _ecatModule.m_softDiCnt.ClearDiChannelFlag(channel, flagType))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr ClearDiChannelFlagAllChannel(int flagType)
        {
            if (false == _ecatModule.m_softDiCnt.ClearDiChannelFlagAllChannel(flagType))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr SetDiChannelMode(int channel, uint mode)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiChannelMode(channel, mode))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr SetDiChannelModeAllChannel(uint mode)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiChannelModeAllChannel(mode))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// The startup counter value is kept apart from the live counter read by GetDiCounterValue.
        /// </summary>
        public AmaxErr GetDiStartupCounterValue(int channel, ref uint value)
        {
            if (false == _ecatModule.m_softDiCnt.GetDiStartupCounterValue(channel, ref value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr GetDiStartupCounterValueAllChannel(out uint[] values)
        {
            if (false == _ecatModule.m_softDiCnt.GetDiStartupCounterValueAllChannel(out values))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr SetDiStartupCounterValue(int channel, uint value)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiStartupCounterValue(channel, value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public AmaxErr SetDiStartupCounterValueAllChannel(uint value)
        {
            if (false == _ecatModule.m_softDiCnt.SetDiStartupCounterValueAllChannel(value))
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Success or failure comes entirely from m_softDiCnt; this wrapper only converts the bool.
        /// </summary>
        public AmaxErr CheckAndLoadDiConfigFile()
        {
            if (false == _ecatModule.m_softDiCnt.CheckAndLoadDiConfigFile())
            { return AmaxErr.AmaxCommandFailed; }

            return AmaxErr.AmaxSuccess;
        }

        public override string GetInputPdoEntryName(string featureName, int channel)
        {
            // The bare state name "DI{0}" is formatted to "DI{n}"; any other feature gets the
            // "DI{n}_" prefix.
            if (featureName == InputPdoFieldDi)
                return string.Format(InputPdoFieldDi, channel);
            else
                return string.Format(DiChannelPrefix, channel) + featureName;
        }

        public override string GetOutputPdoEntryName(string featureName, int channel)
        {
            // Uses the same mapping as the input names, including the special case for the state
            // field.
            if (featureName == InputPdoFieldDi)
                return string.Format(InputPdoFieldDi, channel);
            else
                return string.Format(DiChannelPrefix, channel) + featureName;
        }

        public override string GetCfgEntryName(string featureName, int channel)
        {
            string result;
            // The module-wide filter entries and "LocateModule" keep their names as given; every
            // other feature is made per-channel with the prefix.
            if (featureName == CfgFieldEnableFilter ||
                featureName == CfgFieldSetFilterTime ||
                featureName == "LocateModule")
                result = featureName;
            else
                result = string.Format(DiChannelPrefix, channel) + featureName;
            return result;
        }
    }
}
