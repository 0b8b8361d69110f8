/*
 * Exposes the digital output channels of an EtherCAT sub-device through the shared module
 * interface, with every device access delegated to _ecatModule. Each channel contributes one unit
 * of output data and no input data. Current output states are read and written through output PDO
 * fields named "DO{n}", while safe-state settings go through configuration entries named "DO{n}_"
 * plus a feature suffix. ReadOutputData refreshes the output PDO with RetrieveOutputPdo before
 * reading any field. The pulse-output methods forward to m_odmDoPulseDataAccess and turn its bool
 * result into AmaxSuccess or AmaxCommandFailed.
 */
using Advantech.AmaxLib.Core;
using System;

namespace Advantech.AmaxLib.Modules
{
    public class DoModule : AmaxModuleBase
    {
        /// <summary>
        /// Per-channel prefix for configuration and feature entry names. For example, channel 2
        /// gives "DO2_", and appending UiControlSetSafeStateValue gives "DO2_SafeStateValue".
        /// </summary>
        private static readonly string DoChannelPrefix = "DO{0}_";
        /// <summary>
        /// Template for a channel's output PDO field; channel 5 gives "DO5". The entry-name methods
        /// below also compare against this exact string to choose their naming rule.
        /// </summary>
        public static readonly string OutputPdoFieldDo ="DO{0}";
        /// <summary>
        /// Suffix of the configuration entry that switches a channel's safe state on or off.
        /// </summary>
        private static readonly string UiControlEnableSafeState = "EnSafeState";
        /// <summary>
        /// Suffix of the configuration entry holding the value a channel takes in its safe state.
        /// </summary>
        private static readonly string UiControlSetSafeStateValue = "SafeStateValue";



        public DoModule(EcatSubDevice ecatSubDevice) : base(ecatSubDevice)
        {
        }

        public override string GetModuleName()
        {
            // The reported name comes from the device's ProductType, not from a fixed string.
            return _ecatModule.GetDeviceInfo().ProductType;
        }

        public override UInt32 GetChannelCount()
        {
            return _ecatModule.GetDoChannelCount();
        }

        public override UInt32 GetChannelInputDataSize()
        {
            // Output-only module: channels contribute no input data.
            return 0;
        }

        public override UInt32 GetChannelOutputDataSize()
        {
            // Each channel uses one unit of output data; the offset of the first channel comes
            // from GetChannelOutputIndexOffset.
            return 1;
        }

        public override UInt32 GetChannelInputIndexOffset()
        {
            return 0;
        }

        public override UInt32 GetChannelOutputIndexOffset()
        {
            return _ecatModule.GetDoChannelOutputIndexOffset();
        }

        /// <summary>
        /// Returns false, leaving doOutputData null, when the output PDO cannot be retrieved;
        /// otherwise fills one entry per channel and returns true.
        /// </summary>
        public bool ReadOutputData(out DoOutputData[] doOutputData)
        {
            doOutputData = null;

            var count = (int)_ecatModule.GetDoChannelCount();
            // The output PDO is refreshed once, so every field read below comes from the same
            // snapshot.
            if (_ecatModule.RetrieveOutputPdo())
            {
                doOutputData = new DoOutputData[count];
                for (var i = 0; i < count; i++)
                {
                    //"DO{0}"
                    string doName = String.Format(OutputPdoFieldDo, i);
                    // The call's own result is ignored; tmp is converted with Convert.ToBoolean,
                    // which turns a null object into false.
                    _ecatModule.GetOutputPdoField(doName, out object tmp);
                    doOutputData[i].doStatus = Convert.ToBoolean(tmp);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes one channel's output PDO field by name. With 8 channels, channel 3 writes "DO3",
        /// while channel 8 or higher is refused with AmaxFunctionNotSupported without touching the
        /// device.
        /// </summary>
        public AmaxErr SetCurrentValue(int channel, bool value)
        {
            var count = (int)_ecatModule.GetDoChannelCount();

            if (channel < count)
            {
                string doPrefix = String.Format(OutputPdoFieldDo, channel);
                return _ecatModule.SetOutputPdoByName(doPrefix, value);
            }

            return AmaxErr.AmaxFunctionNotSupported;
        }

        public AmaxErr SetSafetyValue(int channel, bool safety)
        {
            // The channel number is not checked against the channel count here; the composed name,
            // e.g. "DO0_SafeStateValue", is passed straight to WriteConfigByName and its result
            // returned.
            var doSet = String.Format(DoChannelPrefix, channel) + UiControlSetSafeStateValue;
            return this._ecatModule.WriteConfigByName(doSet, safety);
        }

        /// <summary>
        /// safety is updated only when the read returns AmaxSuccess, so on any other result the
        /// caller's value stays as it was.
        /// </summary>
        public AmaxErr GetSafetyValue(int channel, ref bool safety)
        {
            var doSet = String.Format(DoChannelPrefix, channel) + UiControlSetSafeStateValue;
            var result = this._ecatModule.ReadConfigByName(doSet, out object tmp);
            if (result == AmaxErr.AmaxSuccess)
                safety = Convert.ToBoolean(tmp);
            return result;
        }

        /// <summary>
        /// Same naming as SetSafetyValue but with the EnSafeState suffix, e.g. channel 1 writes
        /// "DO1_EnSafeState".
        /// </summary>
        public AmaxErr SetSafetyValueEnable(int channel, bool enabled)
        {
            var doSet = String.Format(DoChannelPrefix, channel) + UiControlEnableSafeState;
            return this._ecatModule.WriteConfigByName(doSet, enabled);
        }

        /// <summary>
        /// enabled keeps the caller's value unless the read of "DO{n}_EnSafeState" succeeds.
        /// </summary>
        public AmaxErr GetSafetyValueEnable(int channel, ref bool enabled)
        {
            var doSet = String.Format(DoChannelPrefix, channel) + UiControlEnableSafeState;
            var result = this._ecatModule.ReadConfigByName(doSet, out object tmp);
            if (result == AmaxErr.AmaxSuccess)
                enabled = Convert.ToBoolean(tmp);
            return result;
        }

        /// <summary>
        /// A featureName equal to the template "DO{0}" is formatted as is, so ("DO{0}", 4) gives
        /// "DO4". Any other name gets the channel prefix, so ("EnSafeState", 4) gives
        /// "DO4_EnSafeState".
        /// </summary>
        public override string GetInputPdoEntryName(string featureName, int channel)
        {
            return featureName == OutputPdoFieldDo ? String.Format(featureName, channel) :
                String.Format(DoChannelPrefix, channel) + featureName;
        }

        /// <summary>
        /// Uses the same naming rule as GetInputPdoEntryName, so both directions resolve a feature
        /// to the same entry name.
        /// </summary>
        public override string GetOutputPdoEntryName(string featureName, int channel)
        {
            return featureName == OutputPdoFieldDo ? String.Format(featureName, channel) :
                String.Format(DoChannelPrefix, channel) + featureName;
        }

        /// <summary>
        /// Configuration entries are always prefixed, even for the "DO{0}" template, which here
        /// would give "DO3_DO{0}" for channel 3.
        /// </summary>
        public override string GetCfgEntryName(string featureName, int channel)
        {
            return String.Format(DoChannelPrefix, channel) + featureName;
        }

        /// <summary>
        /// Each pulse wrapper from here on passes its arguments to the pulse data access object
        /// unchanged and does no channel checking of its own; true maps to AmaxSuccess and false to
        /// AmaxCommandFailed.
        /// </summary>
        public AmaxErr SetOdmPulseOutMode(int channel, UInt32 mode)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutMode(channel, mode);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// Applies one mode to every channel in a single data-access call rather than looping over
        /// channels here.
        /// </summary>
        public AmaxErr SetOdmPulseOutModeAllChannel(UInt32 mode)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutModeAllChannel(mode);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// The mode array is whatever GetDoMode assigns, returned regardless of the success flag.
        /// </summary>
        public AmaxErr GetOdmDoMode(out byte[] mode)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetDoMode(out mode);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// One start flag per element of the returned array, as filled by the data access object.
        /// </summary>
        public AmaxErr GetOdmPulseOutStartFlag(out bool[] flag)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetPulseOutStartFlag(out flag);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr SetOdmPulseOutFlag(int channel, bool flag)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutFlag(channel, flag);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr SetOdmPulseOutCount(int channel, UInt32 count)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutCount(channel, count);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr SetOdmPulseOutCountAllChannel(UInt32 count)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutCountAllChannel(count);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// count is passed by ref, so the data access object decides whether it changes on failure.
        /// </summary>
        public AmaxErr GetOdmPulseOutCount(int channel, ref UInt32 count)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetPulseOutCount(channel, ref count);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr GetOdmPulseOutCountAllChannel(out UInt32[] countArray)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetPulseOutCountAllChannel(out countArray);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// Reads the pulses still outstanding for a channel, as opposed to the configured total
        /// from GetOdmPulseOutCount.
        /// </summary>
        public AmaxErr GetOdmRemainPulseOutCount(int channel, ref UInt32 count)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetRemainPulseOutCount(channel, ref count);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// The all-channel read fills countArray in one call instead of per-channel requests.
        /// </summary>
        public AmaxErr GetOdmRemainPulseOutCountAllChannel(out UInt32[] countArray)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetRemainPulseOutCountAllChannel(out countArray);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr GetOdmPulseOutLowWidth(int channel, ref UInt32 lowWidth)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetPulseOutLowWidth(channel, ref lowWidth);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr GetOdmPulseOutLowWidthAllChannel(out UInt32[] widthArray)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetPulseOutLowWidthAllChannel(out widthArray);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// The high width is set separately from the low width; both setters follow the same
        /// bool-to-AmaxErr mapping.
        /// </summary>
        public AmaxErr SetOdmPulseOutHighWidth(int channel, UInt32 highWidth)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutHighWidth(channel, highWidth);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr SetOdmPulseOutHighWidthAllChannel(UInt32 highWidth)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutHighWidthAllChannel(highWidth);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }


        public AmaxErr GetOdmPulseOutHighWidth(int channel, ref UInt32 highWidth)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetPulseOutHighWidth(channel, ref highWidth);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr GetOdmPulseOutHighWidthAllChannel(out UInt32[] widthArray)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.GetPulseOutHighWidthAllChannel(out widthArray);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr SetOdmPulseOutLowWidth(int channel, UInt32 lowWidth)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutLowWidth(channel, lowWidth);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        public AmaxErr SetOdmPulseOutLowWidthAllChannel(UInt32 lowWidth)
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.SetPulseOutLowWidthAllChannel(lowWidth);

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }

        /// <summary>
        /// Delegates checking and loading of the pulse configuration file; any failure inside
        /// reports only AmaxCommandFailed.
        /// </summary>
        public AmaxErr OdmCheckAndLoadPulseConfigFile()
        {
            bool bSuccess = _ecatModule.m_odmDoPulseDataAccess.CheckAndLoadPulseConfigFile();

            return bSuccess ? AmaxErr.AmaxSuccess : AmaxErr.AmaxCommandFailed;
        }
    }
}
