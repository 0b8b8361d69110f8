/*
 * Lets a user interface query, configure and drive each counter channel through named
 * configuration entries and input/output PDO entries on _ecatModule. Public calls build their
 * entry names with GetCfgEntryName, GetInputPdoEntryName or GetOutputPdoEntryName. These add a
 * channel tag when GetChannelCount exceeds one, and otherwise use bare names or names prefixed
 * with Status__ or Control__. Where devices differ, IsAmax5081Series picks between two code paths,
 * chiefly for the Z and L pin functions and polarities. Commands the device must acknowledge, such
 * as loading a counter value, a compare offset or re-arming a latch, toggle an output bit and poll
 * a matching input status bit with a bounded retry loop.
 */
using System;

using Advantech.AmaxLib.Core;
using System.Threading;

namespace Advantech.AmaxLib.Modules
{
    /// <summary>
    /// UI version for counter module
    /// It does not support ECAT_DATA_ formation!
    /// </summary>
    public class CounterModule : AmaxModuleBase
    {
        /// <summary>
        /// Format pattern for per-channel input PDO names on multi-channel devices: string.Format
        /// with channel 3 gives "CI3_", so Counter_Value becomes "CI3_Counter_Value".
        /// </summary>
        public static readonly string CounterChanInputPdoPrefix     //for ui control
            = "CI{0}_";
        /// <summary>
        /// Output counterpart of the input prefix. GetOutputPdoEntryName uses it, and so do the
        /// L-pin latch enable helpers, which apply it directly even on single-channel devices.
        /// </summary>
        private static readonly string CounterChanOutputPdoPrefix 
            = "CO{0}_";
        /// <summary>
        /// Configuration entry prefix; channel 0 gives "C0_Input_Filter_Time". GetCfgEntryName adds
        /// it only when there is more than one channel. The non-5081 branches of
        /// GetZPinPolarityEnum and GetFreqMeasureInputEnum format it by hand and so always add it.
        /// </summary>
        private static readonly string CounterChanCfgPrefix
            = "C{0}_";

        // while current amax 5081's Input PDO bit data is combined with channel NO., 
        // It is not follow Chan format. Make them special for 5081.

        private static readonly string Amax5081CounterInputPdoBitDataPrefix = "Status__";
        /// <summary>
        /// Used together with the Status__ input prefix above only when GetChannelCount is not
        /// above one. GetOutputPdoEntryName prepends it to all but three names, so Enable_Latch_Z
        /// becomes "Control__Enable_Latch_Z".
        /// </summary>
        private static readonly string Amax5081CounterOutputBitDataPdoPrefix = "Control__";

        //InputPDO fields
        public static readonly string InputPdoFieldCounterValueColumnName        
            = "Counter_Value"; //feature name column in TB_EcatInputDataPDO
        
        /// <summary>
        /// Input field names here are feature names only; the entry name builders add the channel
        /// or single-channel prefix before any lookup.
        /// </summary>
        private static readonly string InputPdoFieldStatusOfInputAColumnName
            = "Status_of_Input_A";
        private static readonly string InputPdoFieldStatusOfInputBColumnName
            = "Status_of_Input_B";
        private static readonly string InputPdoFieldStatusOfInputZColumnName
            = "Status_of_Input_Z";
        /// <summary>
        /// On single-channel devices GetInputPdoEntryName rewrites this name to capitalise External
        /// before adding Status__, giving "Status__Status_of_External_Latch".
        /// </summary>
        private static readonly string InputPdoFieldStatusOfInputLColumnName
            = "Status_of_external_Latch";

        private static readonly string InputPdoFieldFrequencyValueColumnName     
            = "Frequency_Value";
       
        /// <summary>
        /// Under_Flow and Over_Flow are looked up only by ReadInputData, per channel, into
        /// CntInputData.
        /// </summary>
        private static readonly string InputPdoFieldUnderFlow               
            = "Under_Flow";
        private static readonly string InputPdoFieldOverFlow
            = "Over_Flow";

        private static readonly string InputPdoFieldLatchValueColumnName     
            = "Latch_Value";
        /// <summary>
        /// Latch_Z_Valid serves both as a capability probe in IsZPinLatchSupported and as the
        /// status bit ClearProcedure polls when re-arming the Z latch.
        /// </summary>
        private static readonly string InputPdoFieldLatchZValidColumnName
            = "Latch_Z_Valid"; 
        /// <summary>
        /// Latch_External_Valid is the probe for IsLPinLatchSupported and the status bit polled
        /// when the external latch is re-armed, whichever enable bit the device uses.
        /// </summary>
        private static readonly string InputPdoFieldLatchExternalValidColumnName 
            = "Latch_External_Valid"; 


        /// <summary>
        /// Names starting with UiControl are configuration entries, accessed through
        /// ReadConfigByName and WriteConfigByName. Names starting with OutputPdo are process-data
        /// bits, written with SetOutputPdoByName or SetOutPdoPartical.
        /// </summary>
        private static readonly string UiControlSetCounterMode       
            = "Mode_Select";
        
        private static readonly string UiControlSetReversionOfRotation
            = "Reversion_of_Rotation";
        
        private static readonly string UiControlSetZPulseActivePolarity 
            = "Z_Pulse_Active_Polarity";
        /// <summary>
        /// Used without any channel prefix by the IsAmax5081Series paths for Z polarity reads,
        /// writes and enum lookup. IsPulseGateSupported instead probes it through GetCfgEntryName.
        /// </summary>
        private static readonly string UiControl5081SetZPulseActivePolarity
            = "Z_And_Gate_Active_Polarity";
        private static readonly string UiControlSetExternalLatchActivePolarity
            = "External_Latch_Active_Polarity";
        /// <summary>
        /// Enable_Latch_Z is the re-arm bit in ClearLatch. It is also the second flag of the Z pin
        /// reset function, which the Set*ZpinFunction methods set together with
        /// Enable_Z_Pulse_Reset.
        /// </summary>
        private static readonly string OutputPdoEnableLatchZ
            = "Enable_Latch_Z";
        private static readonly string OutputPdoEnableLatchExternal         
            = "Enable_Latch_External";

        /// <summary>
        /// Rising and falling latch enables are separate bits. After a successful
        /// Set5081LpinFunction call at most one of them is true, and Get5081LpinSetting derives the
        /// polarity from which one is set.
        /// </summary>
        private static readonly string OutputPdoEnableLatchExternalRising
            = "Enable_Latch_External_Rising";
        private static readonly string OutputPdoEnableLatchExternalFalling
            = "Enable_Latch_External_Falling";

        /// <summary>
        /// Enable_Reset_Latch_Value is only reported by ReadOutputData; Reset_Latch_Value_Valid is
        /// its counterpart read by ReadInputData.
        /// </summary>
        private static readonly string OutputPdoEnableResetLatchValue
            = "Enable_Reset_Latch_Value";

        private static readonly string UiControlSetInputFilterTime 
            = "Input_Filter_Time";

        
        /// <summary>
        /// Holds the value to load. It only takes effect through the Set_Counter and
        /// Set_Counter_Done handshake in SetCounterValueApplyingProcedure.
        /// </summary>
        private static readonly string OutputPdoFieldSetCounterValue 
            = "Set_Counter_Value";

        private static readonly string OutputPdoFieldSetCounter             
            = "Set_Counter";
        private static readonly string InputPdoFieldSetCounterDoneColumnName
            = "Set_Counter_Done";
        private static readonly string UiControlEnableZPulseReset    
            = "Enable_Z_Pulse_Reset";

        private static readonly string UiControlEnableExternalReset
            = "Enable_External_Reset";

        /// <summary>
        /// Boundary reload is a pair of plain config entries, the enable here and the value below,
        /// written without any handshake.
        /// </summary>
        private static readonly string UiControlEnableReloadCounterValues 
            = "Enable_Register_Reload";

        private static readonly string UiControlSetReloadCounterValues 
            = "Reload_Counter_Values";

        /// <summary>
        /// On IsAmax5081Series devices the enum for this entry is fetched by the bare name; on
        /// other devices a "C0_" prefix is added.
        /// </summary>
        private static readonly string UiControlFrequencyMeasureInput 
            = "Frequency_Measure_Input_Select" ;

        private static readonly string UiControlCompareSourceSelect 
            = "Position_Compare_Source_Select" ;
        /// <summary>
        /// This entry name is spelled "Comapre". The latch polarity getter and setter try it first
        /// and fall back to the _Corrected spelling below when the device answers
        /// AmaxEsiInfoNotMatch.
        /// </summary>
        private static readonly string UiControlCompareLatchPolarity 
            = "Position_Comapre_Latch_Polarity" ;
        private static readonly string UiControlCompareLatchPolarity_Corrected
            = "Position_Compare_Latch_Polarity";
        private static readonly string UiControlCompareOutputPolarity 
            = "Position_Compare_Output_Polarity" ;
        private static readonly string UiControlCompareOutputWidth
            = "Position_Compare_Output_Width";

        /// <summary>
        /// Set_Position_Compare_Offset is the strobe bit toggled in SetCompareOffsetValueProcedure;
        /// Set_Position_Compare_Offset_Done acknowledges it.
        /// </summary>
        private static readonly string OutputPdoFieldSetPositionCompareOffset
            = "Set_Position_Compare_Offset";

        /// <summary>
        /// The offset value and direction are written before the strobe is raised, so both are in
        /// place when the device acts on the strobe.
        /// </summary>
        private static readonly string OutputPdoFieldSetCompareOffsetValue 
            = "Set_Position_Compare_Offset_Value" ;
        private static readonly string OutputPdoFieldSetPositionCompareDirection
            =  "Set_Position_Compare_Direction"  ;
        private static readonly string OutputPdoFieldEnablePositionCompare
            = "Enable_Position_Compare"  ;
        private static readonly string InputPdoFieldSetPositionCompareOffsetDone 
            = "Set_Position_Compare_Offset_Done";
        private static readonly string InputPdoFieldEnablePositionCompareDone 
            = "Enable_Position_Compare_Done";
        private static readonly string InputPdoFieldResetLatchValueValid 
            = "Reset_Latch_Value_Valid";


        //Pulse Train
        private static readonly string UiControlPulseTrainPos_Width
            = "Pulse_Train_Pos_Width";
        /// <summary>
        /// Pulse train widths and count are config entries; only Enable_Pulse_Train_Output is
        /// process data.
        /// </summary>
        private static readonly string UiControlPulseTrainNeg_Width
            = "Pulse_Train_Neg_Width"; 
        private static readonly string UiControlPulseTrainNumber
            = "Pulse_Train_Number";
        /// <summary>
        /// One of the three output names that GetOutputPdoEntryName leaves unprefixed on
        /// single-channel devices.
        /// </summary>
        private static readonly string OutputPdoFieldPulseTrainOutput 
            = "Enable_Pulse_Train_Output";
        /// <summary>
        /// The done bit ClearPulseTrainOutput polls; on single-channel devices GetInputPdoEntryName
        /// keeps it unprefixed.
        /// </summary>
        private static readonly string InputPdoFielEnablePulseTrainOutputDone
            = "Enable_Pulse_Train_Output_Done";

        /// <summary>
        /// Limits every acknowledge poll to 10 reads. The constant is also passed to Thread.Sleep,
        /// so reads are spaced 10 ms apart and a poll gives up after about 100 ms.
        /// </summary>
        const int ReadBackStatusRetryTimes = 10;


        /// <summary>
        /// The channel count is fetched and discarded here. Every later name lookup calls
        /// GetCntChannelCount again through GetChannelCount rather than caching it.
        /// </summary>
        public CounterModule(EcatSubDevice ecatSubDevice)
            : base(ecatSubDevice)
        {
            _ecatModule.GetCntChannelCount();//validate count channel
        }
        /// <summary>
        /// Returns the product type string from the device info, the same value IsAmax5081Series
        /// tests on every series-dependent call.
        /// </summary>
        public override string GetModuleName()
        {
            return _ecatModule.GetDeviceInfo().ProductType;
        }
        public override uint GetChannelCount()
        {
            return _ecatModule.GetCntChannelCount();
        }


        /// <summary>
        /// Enum items come from channel 0's Mode_Select entry. The ids returned are what SetCntMode
        /// accepts for any channel.
        /// </summary>
        public  bool GetCntModeEnum(out string[] enumItems, out int[] ids)
        {
            return _ecatModule.GetEnumItems(GetCfgEntryName(UiControlSetCounterMode,0), out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }
        /// <summary>
        /// Maps a mode id to its display name by position, because ids and enumItems are parallel
        /// arrays. With ids {0,1,2}, id 2 gives enumItems[2], and an unknown id such as 7 falls
        /// back to enumItems[0]. name is left untouched when the enum lookup fails.
        /// </summary>
        public bool GetCntModeName(int id, ref string name)
        {
            string[] enumItems;
            int[] ids;
            int index = 0;
            bool ret = GetCntModeEnum(out enumItems, out ids);
            if (ret)
            {
                index = Array.IndexOf(ids, id); 
                if (-1 == index)
                {
                    name = enumItems[0];
                    return ret;
                }       
                
                name = enumItems[index];
            }
            return ret;
        }
        /// <summary>
        /// The config value arrives as an object and is converted with Convert.ToInt32. id is
        /// written only on success, so callers keep their initial value on failure; the other
        /// getters in this class follow the same rule.
        /// </summary>
        public AmaxErr GetCntMode(int channel, ref int id)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlSetCounterMode, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }

        /// <summary>
        /// Writes the id as given, without checking it against the list from GetCntModeEnum.
        /// </summary>
        public AmaxErr SetCntMode(int channel, int id)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlSetCounterMode, channel), id);
        }

        //InputPDO features
        public bool IsCounterValueSupported()
        {
            // A capability probe: the field is looked up on channel 0 only, success means the
            // feature exists, and the value itself is ignored.
            object value;
            AmaxErr err = _ecatModule.GetInputPdoField(
                GetInputPdoEntryName(InputPdoFieldCounterValueColumnName, 0),
                out value);
            return err == AmaxErr.AmaxSuccess;
        }

        public bool IsFrequencyValueSupported()
        {
            object value;
            AmaxErr err = _ecatModule.GetInputPdoField(
                GetInputPdoEntryName(InputPdoFieldFrequencyValueColumnName, 0),
                out value);
            return err == AmaxErr.AmaxSuccess;
        }

        public bool IsZPinLatchSupported()
        {
            object value;
            // Presence of Latch_Z_Valid is not enough: for IsAmax5081Series devices the method
            // reports false even when the field exists.
            bool exists = _ecatModule.GetInputPdoField(
                GetInputPdoEntryName(InputPdoFieldLatchZValidColumnName, 0),
                out value) == AmaxErr.AmaxSuccess;
            
            //4624,4622,4621,4620 is 5080 base, others will change to 5081.
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                exists = false;
            }
            
            return exists;
        }
        public bool GetZPinPolarityEnum(out string[]enumItems, out int[]ids)
        {
            // Uses the bare gate polarity name, as GetZPinPolarity and SetZPinPolarity do on this
            // path, so the listed ids fit those calls.
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                return _ecatModule.GetEnumItems(UiControl5081SetZPulseActivePolarity, out enumItems, out ids) == AmaxErr.AmaxSuccess;
            }
            // Formats "C0_" by hand instead of calling GetCfgEntryName, so the prefix is added
            // even when there is only one channel.
            return _ecatModule.GetEnumItems(string.Format(CounterChanCfgPrefix, 0)+UiControlSetZPulseActivePolarity, out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Exact, case-sensitive comparison against three product type strings; any other value,
        /// including null, returns false.
        /// </summary>
        private  bool IsAmax5081Series(string productType) 
        {
            if (productType == "AMAX-5081" 
                || productType == "ECYR-IOS081" 
                || productType == "CPX-R-1TTL")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Local edge ids for the L pin on IsAmax5081Series devices: RisingEdge is 0 and
        /// FallingEdge is 1. These are the values Set5081LpinFunction and ClearLatch test against
        /// 0.
        /// </summary>
        enum Amax5081LPinPolarity 
        { 
            RisingEdge,
            FallingEdge,
        }

        /// <summary>
        /// L-pin latch support is the presence of Latch_External_Valid on channel 0, with no
        /// device-series override, unlike the Z pin probe.
        /// </summary>
        public bool IsLPinLatchSupported()
        {
            object value;
            bool ret = _ecatModule.GetInputPdoField(
                GetInputPdoEntryName(InputPdoFieldLatchExternalValidColumnName, 0),
                out value) == AmaxErr.AmaxSuccess;
            return ret;
        }

        public bool GetLPinPolarityEnum(out string[] enumItems, out int[] ids)
        {
            //amax-5081 workround ,uses bit data for setting
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                // Ids 0 and 1 are the edge values that Set5081LpinFunction writes and
                // Get5081LpinSetting reports back.
                enumItems = new string[] { "Rising Edge", "Falling Edge" };
                ids = new int[] { (int)Amax5081LPinPolarity.RisingEdge, (int)Amax5081LPinPolarity.FallingEdge };
                return true;
            }

            return _ecatModule.GetEnumItems(GetCfgEntryName(UiControlSetExternalLatchActivePolarity, 0), out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }
        /// <summary>
        /// Re-arms the Z latch, then the external latch, of one channel. The Z step runs for every
        /// device; a false result, for example from a missing Enable_Latch_Z entry, stops before
        /// the external latch is touched. On IsAmax5081Series devices the current edge is read
        /// first: polarity 0 re-arms the rising bit, any other value the falling bit.
        /// </summary>
        public bool ClearLatch(int channel)
        {   
            bool ok = ClearProcedure(channel, OutputPdoEnableLatchZ, InputPdoFieldLatchZValidColumnName);
            if (!ok) return false;
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            { 
                int polarity = 0;
                bool enabled = false;
                if (Get5081LpinSetting(channel,ref enabled, ref polarity) != AmaxErr.AmaxSuccess)
                    return false;
                if (polarity == 0)
                    ok = ClearProcedure(channel, OutputPdoEnableLatchExternalRising, InputPdoFieldLatchExternalValidColumnName);
                else
                    ok = ClearProcedure(channel, OutputPdoEnableLatchExternalFalling, InputPdoFieldLatchExternalValidColumnName);
            }
            else 
            {
                ok = ClearProcedure(channel, OutputPdoEnableLatchExternal, InputPdoFieldLatchExternalValidColumnName);
            }
            if (!ok) return false;
            return true;
        }

        /// <summary>
        /// Re-arms the pulse train enable through its done bit; true also covers the case where
        /// there was nothing to clear.
        /// </summary>
        public bool ClearPulseTrainOutput(int channel)
        {
            
            if (!ClearProcedure(channel, OutputPdoFieldPulseTrainOutput, InputPdoFielEnablePulseTrainOutputDone))
                return false;
            return true;
        }
        /// <summary>
        /// Pulses an enable bit low and back high to clear a latched status. If either the enable
        /// bit or the status bit is already false, it returns true without writing. Otherwise it
        /// drives the enable false, polls the status until it drops, then restores the enable to
        /// true, so a channel that was enabled stays enabled. False means a missing output entry, a
        /// failed read or write, or a status that never cleared.
        /// </summary>
        private bool ClearProcedure(int channelIdx,string EnableKeyName, string statusKeyName)
        { 
            var OutputPdoEntry = _ecatModule.GetEcatOutPdoOdEntry(GetOutputPdoEntryName(EnableKeyName, channelIdx));
            var InputPdoEntry = _ecatModule.GetEcatInPdoOdEntry(GetInputPdoEntryName(statusKeyName, channelIdx));
            if (OutputPdoEntry == null)
                return false;
            object value;
            // Both the enable and the status must be readable before anything is written.
            AmaxErr err=_ecatModule.GetPdoPartical(OutputPdoEntry, out value);
            if (err != AmaxErr.AmaxSuccess)
                return false;
            object value1;
            err=_ecatModule.GetPdoPartical(InputPdoEntry, out value1);
            if (err != AmaxErr.AmaxSuccess)
                return false;
            if (!Convert.ToBoolean(value) || !Convert.ToBoolean(value1))
                return true;
               
            err=_ecatModule.SetOutPdoPartical(OutputPdoEntry, false);
            if (err != AmaxErr.AmaxSuccess)
                return false;
            // Trace: if the status clears on the third read, retryTimes is 8 at the break and the
            // procedure continues. If the status never clears, retryTimes reaches 0 after ten
            // reads, false is returned, and the enable is left false.
            int retryTimes = ReadBackStatusRetryTimes;
            do
            {
                object value2;
                _ecatModule.GetPdoPartical(InputPdoEntry, out value2);
                if (!Convert.ToBoolean(value2))//until clear
                    break;
                retryTimes--;
                Thread.Sleep(ReadBackStatusRetryTimes);
            } while (retryTimes > 0);
            if (retryTimes ==0)
                return false;
            err=_ecatModule.SetOutPdoPartical(OutputPdoEntry, true);
            if (err != AmaxErr.AmaxSuccess)
                return false;
            return true; 
        }

        //OutpoutPDO features
        

        public bool GetInputFilterEnum(out string[] enumItems, out int[] ids)
        {
            // The filter time enum is read from channel 0; its ids are passed to SetInputFilter
            // for any channel.
            return _ecatModule.GetEnumItems(GetCfgEntryName(UiControlSetInputFilterTime, 0), out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }

        public AmaxErr GetInputFilter(int channel, ref int id)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlSetInputFilterTime, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }

        public AmaxErr SetInputFilter(int channel, int id)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlSetInputFilterTime, channel), id);
        }

        /// <summary>
        /// Set new counter value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public AmaxErr SetCntValue(int channel, uint value)
        {
            // Passes the uint, boxed as object, into the Set_Counter handshake, which writes it
            // into Set_Counter_Value before strobing.
            return SetCounterValueApplyingProcedure(channel, value);
        }

        public AmaxErr GetCntValue(int channel, ref uint value)
        {
            // Reads back the output PDO entry Set_Counter_Value, not the Counter_Value input, so
            // the result is the last value placed in that entry rather than the running count.
            object outValue;
            AmaxErr ret = _ecatModule.ReadOutputPdoByName(
                GetOutputPdoEntryName(OutputPdoFieldSetCounterValue, channel),
                out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToUInt32(outValue);
            }
            return ret;
        }
        public bool IsZPinResetSupported()
        {
            object value;
            // Reset support needs two things: the Enable_Latch_Z output entry must exist on
            // channel 0, and the Enable_Z_Pulse_Reset config entry must be readable. The flag
            // value that is read is discarded.
            bool ret = _ecatModule.GetOutputPdoField(
                GetOutputPdoEntryName(OutputPdoEnableLatchZ, 0), out value);
            if (ret)
            {
                bool enabled = false;
                if (GetZpinResetEnable(0, ref enabled) != AmaxErr.AmaxSuccess)
                    ret=false;

            }
            return ret;
        }
        /// <summary>
        /// Writes Enable_Z_Pulse_Reset alone. SetZpinFunction combines it with the polarity and the
        /// latch bit in the order each device series needs.
        /// </summary>
        public AmaxErr SetZpinResetEnable(int channel, bool enabled)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlEnableZPulseReset, channel), enabled);
        }
        public AmaxErr GetZpinResetEnable(int channel, ref bool enabled)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlEnableZPulseReset, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(value);
            }
            return ret;
        }
        public bool IsLPinResetSupported()
        {
            object value;
            // Same two-step probe for the L pin, using Enable_Latch_External and
            // Enable_External_Reset.
            bool ret = _ecatModule.GetOutputPdoField(
                GetOutputPdoEntryName(OutputPdoEnableLatchExternal, 0), out value);
              if (ret)
              {
                  bool enabled = false;
                  if (GetLpinResetEnable(0,ref enabled) != AmaxErr.AmaxSuccess)
                      ret=false;
              }
            return ret;
        }
        /********************************************************/
        /* AMAX-5080                    AMAX-5081               */
        /*                                                      */
        /*  POL(non)  Reset    Latch       POL(and) Reset Latch */
        /*          0        0                     0     0      */
        /*  0         0        1            0        0     1     */
        /*  1         0        1            x        1     0     */
        /*  0         1        0                     1     1     */
        /*  1         1        0                                */
        /*  0         1        1                                */
        /*  1         1        1                                */
        /********************************************************/
        // call set reset only if in reset function mode;call set latch only if in latch function mode.
        // Any change for polarity cleans these flags.
        // HW check sequence reset first then latch if both are enabled.
        public AmaxErr SetZpinFunction(int channel, bool enabled, ExternalPinFunction function, int polarity)
        {
            // Routes to Set5081ZpinFunction or Set5080ZpinFunction and returns that result
            // unchanged, including AmaxEsiInfoNotMatch when Latch_Counter is asked of the
            // Set5081ZpinFunction path.
            AmaxErr ret = AmaxErr.AmaxSuccess;
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                ret=Set5081ZpinFunction(channel, enabled, function, polarity);
            }
            else
            {
                ret=Set5080ZpinFunction(channel, enabled, function, polarity);
            }
            return ret;
        }
        public AmaxErr SetLpinFunction(int channel, bool enabled, ExternalPinFunction function, int polarity)
        {
            // On IsAmax5081Series devices only Latch_Counter is accepted; Reset_Counter returns
            // AmaxEsiInfoNotMatch without any write.
            AmaxErr ret = AmaxErr.AmaxSuccess;
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                ret = Set5081LpinFunction(channel, enabled, function, polarity);
            }
            else
            {
                ret = Set5080LpinFunction(channel, enabled, function, polarity);
            }
            return ret;
        }
        
        public AmaxErr GetZpinFunction(int channel, ref bool enabled, ref ExternalPinFunction function, ref int polarity)
        {
            // On IsAmax5081Series devices the function is always Reset_Counter, and enabled is
            // true only when both the reset config and Enable_Latch_Z are set. In both branches
            // the enable reads report no errors; the return value comes from the polarity read
            // alone.
            AmaxErr ret = AmaxErr.AmaxSuccess;
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                function = ExternalPinFunction.Reset_Counter;
                Get5081ZpinFunction(channel,ref enabled);
                ret=GetZPinPolarity(channel,ref polarity);
            }
            else
            {
                Get5080ZpinFunction(channel,ref function, ref enabled);
                ret=GetZPinPolarity(channel,ref polarity);
            }
            return ret;
        }
       
        public AmaxErr GetLpinFunction(int channel, ref bool enabled, ref ExternalPinFunction function, ref int polarity)
        {
            // IsAmax5081Series devices take the function as Latch_Counter and derive both enabled
            // and polarity from the rising and falling bits. Other devices read the enable flags
            // and External_Latch_Active_Polarity separately, and only the polarity read's status
            // is returned.
            AmaxErr ret = AmaxErr.AmaxSuccess;
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                function = ExternalPinFunction.Latch_Counter;
                ret=Get5081LpinSetting(channel, ref enabled,ref polarity);
            }
            else
            {
                Get5080LpinFunction(channel,ref function, ref enabled);
                ret=GetLPinPolarity(channel,ref polarity);
            }
            return ret;
        }

        /// <summary>
        /// Set5080LpinFunction calls this both to turn reset off for latch mode and to set the
        /// requested state for reset mode.
        /// </summary>
        public AmaxErr SetLpinResetEnable(int channel, bool enabled)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlEnableExternalReset, channel), enabled);
        }
        public AmaxErr GetLpinResetEnable(int channel, ref bool enabled)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlEnableExternalReset, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(value);
            }

            return ret;
        }
        /// <summary>
        /// The boundary value and its enable are plain config writes, with no handshake or
        /// read-back.
        /// </summary>
        public AmaxErr SetCntBoundaryValue(int channel, uint value)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlSetReloadCounterValues, channel), value);
        }
        public AmaxErr GetCntBoundaryValue(int channel, ref uint value)
        {
            object outValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlSetReloadCounterValues, channel), out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToUInt32(outValue);
            }
            return ret;
        }
        public AmaxErr SetCntBoundaryEnable(int channel, bool enabled)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlEnableReloadCounterValues, channel), enabled);
        }
        
        public AmaxErr GetCntBoundaryEnable(int channel, ref bool enabled)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlEnableReloadCounterValues, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(value);
            }
            return ret;
        }
        //the current amax-5081 FW does not support gate,when set reset with polarity=reset on level,
        //the z-pin will generate pulse output not level as expected!
        public bool IsPulseGateSupported()
        {
            object value;
            // Probes the gate polarity config through GetCfgEntryName for channel 0. On
            // multi-channel devices the name gets a "C0_" prefix; on single-channel devices it is
            // the bare name. Only the read status matters.
            return _ecatModule.ReadConfigByName(GetCfgEntryName(UiControl5081SetZPulseActivePolarity, 0), out value) == AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// These four overrides forward to the counter-specific size and index offset queries of
        /// _ecatModule.
        /// </summary>
        public override uint GetChannelInputDataSize()
        {
            return _ecatModule.GetCntChannelInputDataSize();
        }

        public override uint GetChannelOutputDataSize()
        {
            return _ecatModule.GetCntChannelOutputDataSize();
        }

        public override uint GetChannelInputIndexOffset()
        {
            return _ecatModule.GetCntChannelInputIndexOffset();
        }

        public override uint GetChannelOutputIndexOffset()
        {
            return _ecatModule.GetCntChannelOutputIndexOffset();
        }

        /// <summary>
        /// Loads the input PDO once through ReadInputPdoToBuffer, then looks up every field for
        /// each channel. Only that buffer read decides the return value. A field whose lookup fails
        /// is simply not assigned, and if the buffer read fails the out array stays null.
        /// </summary>
        public bool ReadInputData(out CntInputData[] cntInputData)
        {
            cntInputData = null;
            if (_ecatModule.ReadInputPdoToBuffer() == AmaxErr.AmaxSuccess)
            {
                // The array length follows GetCntChannelCount, so element i corresponds to channel
                // i in the entry names built below.
                uint channelCount = _ecatModule.GetCntChannelCount();
                cntInputData = new CntInputData[channelCount];
                for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
                {
                    object outValue;
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldCounterValueColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].counterValue = Convert.ToUInt32(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldStatusOfInputAColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].statusOfInputA = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldStatusOfInputBColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].statusOfInputB = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldStatusOfInputZColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].statusOfInputZ = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldStatusOfInputLColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].statusOfInputL = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldFrequencyValueColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].frequencyValue = Convert.ToUInt32(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldUnderFlow, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].underFlow = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldOverFlow, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].overFlow = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldLatchValueColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        // Latch_Value is one of the four input names kept bare on single-channel
                        // devices, like Counter_Value and Frequency_Value.
                        cntInputData[channelIndex].latchValue = Convert.ToUInt32(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldLatchZValidColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].latchZValid = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldLatchExternalValidColumnName, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].latchExternalValid = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                    GetInputPdoEntryName(InputPdoFieldSetCounterDoneColumnName, channelIndex),
                    out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].setCounterDone = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldResetLatchValueValid, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].resetLatchValueValid = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldSetPositionCompareOffsetDone, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].setPositionCompareOffsetDone = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFieldEnablePositionCompareDone, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].enablePositionCompareDone = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetInputPdoField(
                        GetInputPdoEntryName(InputPdoFielEnablePulseTrainOutputDone, channelIndex),
                        out outValue) == AmaxErr.AmaxSuccess)
                    {
                        cntInputData[channelIndex].enablePulseTrainOutputDone = Convert.ToBoolean(outValue);
                    }
                   
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Mirrors ReadInputData for the output side. Here RetrieveOutputPdo and GetOutputPdoField
        /// report success as bool rather than AmaxErr, and a field whose entry is missing is left
        /// unassigned.
        /// </summary>
        public bool ReadOutputData(out CntOutputData[] cntOutputData)
        {
            cntOutputData = null;
            if (_ecatModule.RetrieveOutputPdo())
            {
                uint channelCount = _ecatModule.GetCntChannelCount();
                cntOutputData = new CntOutputData[channelCount];
                for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
                {
                    object outValue;
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoFieldSetCounter, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].setCounter = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoFieldSetCounterValue, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].setCounterValue = Convert.ToUInt32(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoEnableLatchZ, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].latchZEnable = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoEnableLatchExternal, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].latchExternalEnable = Convert.ToBoolean(outValue);
                    }

                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoEnableLatchExternalRising, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].enableLatchExternalRising = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoEnableLatchExternalFalling, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].enableLatchExternalFalling = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoEnableResetLatchValue, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].enableResetLatchValue = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoFieldSetCompareOffsetValue, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].setCompareOffsetValue = Convert.ToUInt32(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoFieldSetPositionCompareDirection, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].setCompareDirection = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoFieldEnablePositionCompare, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].enablePositionCompare = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoFieldSetPositionCompareOffset, channelIndex),
                        out outValue))
                    {
                        // Set_Position_Compare_Offset is the strobe bit, so it is converted to
                        // bool, unlike the offset value read above.
                        cntOutputData[channelIndex].setPositionCompareOffsetValue = Convert.ToBoolean(outValue);
                    }
                    if (_ecatModule.GetOutputPdoField(
                        GetOutputPdoEntryName(OutputPdoFieldPulseTrainOutput, channelIndex),
                        out outValue))
                    {
                        cntOutputData[channelIndex].enablePulseTrainOutput = Convert.ToBoolean(outValue);
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same probe as IsFrequencyValueSupported: both test Frequency_Value on channel 0.
        /// </summary>
        public bool IsFreqMeasureSupported()
        {
            object value;
            bool ret = _ecatModule.GetInputPdoField(
                GetInputPdoEntryName(InputPdoFieldFrequencyValueColumnName, 0),
                out value) == AmaxErr.AmaxSuccess;
            return ret;
        }
        public bool GetFreqMeasureInputEnum(out string[] enumItems, out int[] ids)
        {
            // Same series split as GetZPinPolarityEnum: the bare name on IsAmax5081Series devices,
            // a hand-built "C0_" prefix otherwise.
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {  
                return _ecatModule.GetEnumItems(UiControlFrequencyMeasureInput, out enumItems, out ids) == AmaxErr.AmaxSuccess;
            }
            return _ecatModule.GetEnumItems(
                string.Format(CounterChanCfgPrefix, 0) + UiControlFrequencyMeasureInput, out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }
        public AmaxErr GetFreqMeasureInput(int channel, ref int id)
        {
            object value;
            // The getter and setter go through GetCfgEntryName, so on single-channel devices they
            // use the bare name.
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlFrequencyMeasureInput, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }
        public AmaxErr SetFreqMeasureInput(int channel, int id)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlFrequencyMeasureInput, channel), id);
        }

        public bool GetReversionOfRotationEnum(out string[] enumItems, out int[] ids)
        {
            return _ecatModule.GetEnumItems(GetCfgEntryName(UiControlSetReversionOfRotation, 0), out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }

        public AmaxErr GetReversionOfRotation(int channel, ref int id)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlSetReversionOfRotation, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }
        public AmaxErr SetReversionOfRotation(int channel, int id)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlSetReversionOfRotation, channel), id);
        }
        public bool IsPositionCompareSupported()
        {
            object value;
            // Probes the Enable_Position_Compare output entry on channel 0; success of the lookup
            // is the answer.
            bool ret = _ecatModule.GetOutputPdoField(
                GetOutputPdoEntryName(OutputPdoFieldEnablePositionCompare, 0),
                out value);
            return ret;
        }
        public bool GetPositionCompareSourceSelectEnum(out string[] enumItems, out int[] ids)
        {
            // The enum lookup uses the bare name with no channel prefix, while the getter and
            // setter below go through GetCfgEntryName.
            return _ecatModule.GetEnumItems(UiControlCompareSourceSelect, out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }
        public AmaxErr GetPositionCompareSourceSelect(int channel, ref int id)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlCompareSourceSelect, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }
        public AmaxErr SetPositionCompareSourceSelect(int channel, int id)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlCompareSourceSelect, channel), id);
        }
        public bool GetPositionCompareLatchPolarityEnum(out string[] enumItems, out int[] ids)
        {
            // Only the "Comapre" spelling is tried for the enum list; the read and write below
            // fall back to the corrected name.
            return _ecatModule.GetEnumItems(UiControlCompareLatchPolarity, out enumItems, out ids) == AmaxErr.AmaxSuccess;
        }
        public AmaxErr GetPositionCompareLatchPolarity(int channel, ref int id)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlCompareLatchPolarity, channel), out value);
            // Only AmaxEsiInfoNotMatch triggers the retry; any other error from the first read is
            // returned unchanged.
            if (ret == AmaxErr.AmaxEsiInfoNotMatch)
            {
                //there are  3150s have this issue, we take the corrected one as the best choice。
                ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlCompareLatchPolarity_Corrected, channel), out value);
            }
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }
        public AmaxErr SetPositionCompareLatchPolarity(int channel, int id)
        {
            // Writes follow the same rule: try the first name, and on AmaxEsiInfoNotMatch repeat
            // with the corrected one, whose result is returned.
            AmaxErr ret= _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlCompareLatchPolarity, channel), id);
            if (ret == AmaxErr.AmaxEsiInfoNotMatch) { 
                ret = _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlCompareLatchPolarity_Corrected, channel), id);
            }
            return ret;
        }
        public bool GetPositionCompareOutputPolarityEnum(out string[] enumItems, out int[] ids)
        {
            bool ret = _ecatModule.GetEnumItems(UiControlCompareOutputPolarity, out enumItems, out ids) == AmaxErr.AmaxSuccess;
            if(!ret)
            { 
                // If the output polarity enum cannot be read, the items of the corrected latch
                // polarity entry are returned instead.
                ret=_ecatModule.GetEnumItems(UiControlCompareLatchPolarity_Corrected, out enumItems, out ids) == AmaxErr.AmaxSuccess;
            }
            return ret;
        }
        public AmaxErr GetPositionCompareOutputPolarity(int channel, ref int id)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlCompareOutputPolarity, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }
        public AmaxErr SetPositionCompareOutputPolarity(int channel, int id)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlCompareOutputPolarity, channel), id);
        }
        /// <summary>
        /// Output width is a config entry written as given, with no unit conversion or range check
        /// here.
        /// </summary>
        public AmaxErr SetPositionCompareOutputWidth(int channel, uint value)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlCompareOutputWidth, channel), value);
        }
        public AmaxErr GetPositionCompareOutputWidth(int channel, ref uint value)
        {
            object outValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlCompareOutputWidth, channel), out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToUInt32(outValue);
            }
            return ret;
        }
        public AmaxErr SetCompareOffsetValue(int channel, uint offsetValue, bool direction)
        {
            // Boxes the offset and direction as objects and delegates; all the work is in
            // SetCompareOffsetValueProcedure.
            return SetCompareOffsetValueProcedure(channel,offsetValue, direction);
            
        }
        /// <summary>
        /// Writes the offset value and direction, then strobes Set_Position_Compare_Offset and
        /// waits for Set_Position_Compare_Offset_Done. After a successful call the strobe ends low,
        /// ready for the next rising edge. If the strobe entry is missing or unreadable, the method
        /// stops after the two data writes and returns their success.
        /// </summary>
        private AmaxErr SetCompareOffsetValueProcedure(int channelIdx,object offsetValue,object direction)
        { 
            string keyName = GetOutputPdoEntryName(OutputPdoFieldSetCompareOffsetValue, channelIdx);
            AmaxErr err=_ecatModule.SetOutputPdoByName(keyName, offsetValue);
            if (err != AmaxErr.AmaxSuccess)
                return err; 
            keyName = GetOutputPdoEntryName(OutputPdoFieldSetPositionCompareDirection,channelIdx);
            err=_ecatModule.SetOutputPdoByName(keyName, direction);
            if (err != AmaxErr.AmaxSuccess)
                return err;
            string outputKey = GetOutputPdoEntryName(OutputPdoFieldSetPositionCompareOffset, channelIdx);
            var outputPdoEntry = _ecatModule.GetEcatOutPdoOdEntry(outputKey);
            string inputKey= GetInputPdoEntryName(InputPdoFieldSetPositionCompareOffsetDone,channelIdx);
            var inputPdoEntry= _ecatModule.GetEcatInPdoOdEntry(inputKey);
            
            if (outputPdoEntry != null)
            {
                object sendValue;
                if (_ecatModule.GetPdoPartical(outputPdoEntry, out sendValue) == AmaxErr.AmaxSuccess)
                { 
                    int retryTimes;
                    //as the counter module may has not been set a OK mode the TxPdo may has 0x03,then the continue set has no effect, 
                    //led the counter remains the old counter value.
                    if (Convert.ToBoolean(sendValue))
                    {
                        // Drops the strobe first and waits for the done bit to clear, so the
                        // rising edge written next is a fresh one.
                        err = _ecatModule.SetOutPdoPartical(outputPdoEntry, false);
                        if (err != AmaxErr.AmaxSuccess)
                            return err;
                        retryTimes = ReadBackStatusRetryTimes;
                        do
                        {
                            object statusValue;
                            _ecatModule.GetPdoPartical(inputPdoEntry, out statusValue);
                            if (!Convert.ToBoolean(statusValue))//until clear
                                break;
                            retryTimes--;
                            Thread.Sleep(ReadBackStatusRetryTimes);
                        } while (retryTimes > 0);
                        if (retryTimes == 0)
                            return AmaxErr.AmaxCommandFailed;
                    }
                    // Raises the strobe and waits, with the same 10-read bound, for the done bit
                    // to go high. A timeout returns AmaxCommandFailed and leaves the strobe high.
                    err=_ecatModule.SetOutPdoPartical(outputPdoEntry, true);
                    if (err != AmaxErr.AmaxSuccess)
                        return err;
                    
                    retryTimes = ReadBackStatusRetryTimes;

                    do
                    {
                        object value2;
                        _ecatModule.GetPdoPartical(inputPdoEntry, out value2);
                        if (Convert.ToBoolean(value2))//until set
                            break;
                        retryTimes--;
                        Thread.Sleep(ReadBackStatusRetryTimes);
                    } while (retryTimes > 0);
                    if (retryTimes == 0)
                        return AmaxErr.AmaxCommandFailed; 
                    // Lowers the strobe again; the status of this write is the method's result.
                    err=_ecatModule.SetOutPdoPartical(outputPdoEntry, false);
                }
            }
            return err;
        }
         
        public AmaxErr SetPositionCompareEnable(int channel, bool enabled)
        {
            // The enable is written directly as a level, with no handshake and no read of
            // Enable_Position_Compare_Done.
            return _ecatModule.SetOutputPdoByName(GetOutputPdoEntryName(OutputPdoFieldEnablePositionCompare, channel), enabled);
        }
        public AmaxErr GetPositionCompareEnable(int channel, ref bool enabled)
        {
            object value;
            // Reads the output PDO, so the result is the requested state, not a device
            // acknowledgement.
            AmaxErr ret=_ecatModule.ReadOutputPdoByName(GetOutputPdoEntryName(OutputPdoFieldEnablePositionCompare, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(value);
            }
            return ret;
        }
      
        public AmaxErr GetPositionCompareDirection(int channel, ref bool value)
        {
            object outValue;
            AmaxErr ret = _ecatModule.ReadOutputPdoByName(GetOutputPdoEntryName(OutputPdoFieldSetPositionCompareDirection, channel), out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToBoolean(outValue);
            }
            return ret;
        }

        public AmaxErr GetPositionCompareValue(int channel, ref uint value)
        {
            object outValue;
            // Returns the offset last placed in Set_Position_Compare_Offset_Value, not a value
            // reported by the device.
            AmaxErr ret = _ecatModule.ReadOutputPdoByName(GetOutputPdoEntryName(OutputPdoFieldSetCompareOffsetValue, channel), out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToUInt32(outValue);
            }
            return ret;
        }
     
        public bool IsPulseTrainSupported()
        {
            object value;
            // Probes Enable_Pulse_Train_Output on channel 0; success of the lookup is the answer.
            bool ret = _ecatModule.GetOutputPdoField(
                GetOutputPdoEntryName(OutputPdoFieldPulseTrainOutput, 0),
                out value);
            return ret;
        }
        public AmaxErr GetPulseTrainOutputPosWidth(int channel, ref uint value)
        {
            object outValue;
            // Pulse train widths and count are config entries, read and written with no handshake.
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlPulseTrainPos_Width, channel), out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToUInt32(outValue);
            }
            return ret;
        }
        public AmaxErr SetPulseTrainOutputPosWidth(int channel, uint value)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlPulseTrainPos_Width, channel), value);
        }
        public AmaxErr GetPulseTrainOutputNegWidth(int channel, ref uint value)
        {
            object outValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlPulseTrainNeg_Width, channel), out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToUInt32(outValue);
            }
            return ret;
        }
        public AmaxErr SetPulseTrainOutputNegWidth(int channel, uint value)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlPulseTrainNeg_Width, channel), value);
        }
        public AmaxErr GetPulseTrainOutputNumber(int channel, ref uint value)
        {
            object outValue;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlPulseTrainNumber, channel), out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                value = Convert.ToUInt32(outValue);
            }
            return ret;
        }
        public AmaxErr SetPulseTrainOutputNumber(int channel, uint value)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlPulseTrainNumber, channel), value);
        }

        /// <summary>
        /// The name is built with GetOutputPdoEntryName, which uses the "CO{n}_" output prefix.
        /// </summary>
        public AmaxErr SetPulseTrainOutputEnable(int channel, bool enabled)
        {
            // Writes the enable level directly; ClearPulseTrainOutput is the call that re-arms it
            // through the done bit.
            return _ecatModule.SetOutputPdoByName(GetOutputPdoEntryName(OutputPdoFieldPulseTrainOutput, channel), enabled);
        }
        public AmaxErr GetPulseTrainOutputEnable(int channel, ref bool enabled)
        {
            object value;
            AmaxErr ret=_ecatModule.ReadOutputPdoByName(GetOutputPdoEntryName(OutputPdoFieldPulseTrainOutput, channel),out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(value);
            }
            return ret;
        }
    
        //for entry name
        /// <summary>
        /// Get formated input pdo entry name
        /// </summary>
        /// <param name="featureName">
        /// Feature name, e.g Counter_Value, Frequency_Value
        /// </param>
        /// <returns>
        /// Return formated input pdo entry name 
        /// </returns>
        /// <remarks>
        /// In ECAT_DATA_ format, each channel has the same entry name, 
        /// use this function to format Input PDO entry name
        /// </remarks>
        public override string GetInputPdoEntryName(string featureName, int channel)
        {
            string entryName;
            // On multi-channel devices the name is prefixed with "CI{n}_"; channel 1 with
            // Latch_Value gives "CI1_Latch_Value". Otherwise channel is ignored: the four names
            // listed below stay bare, and every other name gets "Status__", so Latch_Z_Valid gives
            // "Status__Latch_Z_Valid".
            if (GetChannelCount() > 1)
            {
                entryName = string.Format(CounterChanInputPdoPrefix, channel) + featureName;
            }
            else 
            { 
                if(featureName== "Status_of_external_Latch")
                    featureName= "Status_of_External_Latch";//WA，esi has a typo .
                if (featureName == "Counter_Value"
                    || featureName == "Frequency_Value"
                    || featureName == "Enable_Pulse_Train_Output_Done" 
                    || featureName == "Latch_Value")
                    entryName =  featureName ;
                else
                    entryName = Amax5081CounterInputPdoBitDataPrefix + featureName;
            }
            return entryName;
        }

        /// <summary>
        /// Get formated Output pdo entry name
        /// </summary>
        /// <param name="featureName">
        /// Feature name, e.g Counter_Value, Frequency_Value
        /// </param>
        /// <returns>
        /// Return formated Output pdo entry name 
        /// </returns>
        /// <remarks>
        /// In ECAT_DATA_ format, each channel has the same entry name, 
        /// use this function to format Output PDO entry name
        /// </remarks>
        public override string GetOutputPdoEntryName(string featureName, int channel)
        {
            string entryName;
            // Same pattern for outputs: "CO{n}_" on multi-channel devices. Otherwise the three
            // listed names stay bare and the rest get "Control__", so Set_Counter gives
            // "Control__Set_Counter".
            if (GetChannelCount() > 1)
            {
                entryName = string.Format(CounterChanOutputPdoPrefix, channel) + featureName;
            }
            else
            {
                if (featureName == "Set_Counter_Value"
                    || featureName == "Enable_Pulse_Train_Output"
                    || featureName == "Set_Position_Compare_Offset_Value")
                    entryName = featureName;
                else
                    entryName = Amax5081CounterOutputBitDataPdoPrefix + featureName;
            }
            return entryName;
        }

        public override string GetCfgEntryName(string featureName, int channel)
        {
            // Config names get "C{n}_" only when there is more than one channel. On a
            // single-channel device Input_Filter_Time stays "Input_Filter_Time"; on a four-channel
            // device channel 2 gives "C2_Input_Filter_Time".
            string entryName = featureName;
            if (GetChannelCount() > 1)
            {
                entryName = string.Format(CounterChanCfgPrefix, channel) 
                    + entryName;
            }
            return entryName;
        }


        /// <summary>
        /// Gate polarity shares the Z pin polarity entry. This method and the getter below are
        /// pass-throughs, so on IsAmax5081Series devices the channel is ignored.
        /// </summary>
        public AmaxErr SetZPinAsGatePolarity(int channel, int polarityId)
        {
            return SetZPinPolarity(channel, polarityId);
        }

        public AmaxErr GetZPinAsGatePolarity(int channel, ref int polarityId)
        {
            return GetZPinPolarity(channel, ref polarityId);
        }
    
        /// <summary>
        /// Loads Set_Counter_Value, then runs the same strobe handshake as
        /// SetCompareOffsetValueProcedure, with Set_Counter as the strobe and Set_Counter_Done as
        /// the acknowledgement. Trace with Set_Counter already high: write false, wait for done to
        /// clear, write true, wait for done to set, write false. A timeout in either wait returns
        /// AmaxCommandFailed. Without a Set_Counter entry only the value write happens.
        /// </summary>
        private  AmaxErr SetCounterValueApplyingProcedure(int channelIdx,object newCounterValue)
        { 
            string keyName = GetOutputPdoEntryName(OutputPdoFieldSetCounterValue, channelIdx);
            AmaxErr err=_ecatModule.SetOutputPdoByName(keyName, newCounterValue);
            if (err != AmaxErr.AmaxSuccess)
                return err;
            // in 2.5 version, name changed from Set_Counter_Toggle to Set_Counter . only takes effect for Amax5080
            keyName = GetOutputPdoEntryName(OutputPdoFieldSetCounter,channelIdx);
            var outputPdoEntry = _ecatModule.GetEcatOutPdoOdEntry(keyName);
            //for 5081.
            string inputKey = GetInputPdoEntryName(InputPdoFieldSetCounterDoneColumnName, channelIdx);
            var inputPdoEntry = _ecatModule.GetEcatInPdoOdEntry(inputKey);
   
            if (outputPdoEntry != null)
            {
                object sendValue;
                if (_ecatModule.GetPdoPartical(outputPdoEntry, out sendValue) == AmaxErr.AmaxSuccess)
                { 
                    int retryTimes;
                    //as the counter module may has not been set a OK mode the TxPdo may has 0x03,then the continue set has no effect, 
                    //led the counter remains the old counter value.
                    if (Convert.ToBoolean(sendValue))
                    {
                        // Lowering the strobe first gives a rising edge even when an earlier call,
                        // such as one that timed out, left it high.
                        err = _ecatModule.SetOutPdoPartical(outputPdoEntry, false);
                        if (err != AmaxErr.AmaxSuccess)
                        {   
                            return err;
                        }
                        retryTimes = ReadBackStatusRetryTimes;
                        do
                        {
                            object statusValue;
                            _ecatModule.GetPdoPartical(inputPdoEntry, out statusValue);
                            if (!Convert.ToBoolean(statusValue))//until clear
                                break;
                            retryTimes--;
                            Thread.Sleep(ReadBackStatusRetryTimes);
                        } while (retryTimes > 0);
                        if (retryTimes ==0)
                            return AmaxErr.AmaxCommandFailed;
                    }
                    err=_ecatModule.SetOutPdoPartical(outputPdoEntry, true);
                    if (err != AmaxErr.AmaxSuccess)
                    {
                        return err;
                    }
                    retryTimes = ReadBackStatusRetryTimes; 
                    
                    do
                    {
                        object value2;
                        _ecatModule.GetPdoPartical(inputPdoEntry, out value2);
                        if (Convert.ToBoolean(value2))//until set
                            break;
                        retryTimes--;
                        Thread.Sleep(ReadBackStatusRetryTimes);
                    } while (retryTimes > 0);
                    if (retryTimes ==0)
                        return AmaxErr.AmaxCommandFailed; 
                    // The status of the final lowering write decides the return value.
                    err=_ecatModule.SetOutPdoPartical(outputPdoEntry, false);
                }
            }
            return err;
        }
        public bool ClearCompare(int channel)
        {   
           // Re-arms position compare through its done bit. It returns true without writing when
           // compare is disabled or not yet acknowledged.
           if (!ClearProcedure(channel, OutputPdoFieldEnablePositionCompare, InputPdoFieldEnablePositionCompareDone))
                return false;
            return true;
        }
         /* ---------------------------------------------------------- */
        private AmaxErr Set5081LpinFunction(int channel,bool enabled, ExternalPinFunction function, int polarityId)
        {   
            AmaxErr ret=AmaxErr.AmaxSuccess;

            // polarityId 0 selects the rising bit; any other value selects the falling bit. The
            // opposite bit is cleared first, and enabled=false leaves both bits low. Example:
            // polarityId 1 with enabled true writes rising=false, then falling=true. Function
            // values other than these two return AmaxSuccess with no writes.
            switch (function)
            {
                case ExternalPinFunction.Latch_Counter:
                    if (polarityId == 0)
                    {
                        ret=_ecatModule.SetOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchExternalFalling, channel), false);
                        if (ret == AmaxErr.AmaxSuccess)
                        {
                            ret=_ecatModule.SetOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchExternalRising, channel), enabled);
                        }
                      
                    }
                    else
                    {
                        ret=_ecatModule.SetOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchExternalRising, channel), false);
                        if (ret == AmaxErr.AmaxSuccess)
                        {
                            ret=_ecatModule.SetOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchExternalFalling, channel), enabled);
                        }
                    }

                    break;
                case ExternalPinFunction.Reset_Counter:
                     
                    // Reset is not handled on this path; the caller gets AmaxEsiInfoNotMatch and
                    // nothing is written.
                    ret=AmaxErr.AmaxEsiInfoNotMatch;

                    break;
            }
            return ret;
        }
        /// <summary>
        /// Latch mode turns external reset off, sets the polarity, then the latch enable. Reset
        /// mode sets the polarity, then the reset flag, then the latch enable, both flags to the
        /// requested value. Reset 1 with latch 1 is what Get5080ExternalPinFunctionHelper reads
        /// back as Reset_Counter. Each step runs only if the previous one succeeded.
        /// </summary>
        private AmaxErr Set5080LpinFunction(int channel,bool enabled, ExternalPinFunction function, int polarity)
        {   
            AmaxErr ret=AmaxErr.AmaxSuccess;
            switch (function)
            {
                case ExternalPinFunction.Latch_Counter:
                    ret=SetLpinResetEnable(channel, false);
                    if (ret == AmaxErr.AmaxSuccess)
                    {
                        ret=SetLPinPolarity(channel, polarity);
                        if (ret == AmaxErr.AmaxSuccess)
                        { 
                            ret=SetLPinLatchEnable(channel,enabled);
                        }
                    }
                    break;
                case ExternalPinFunction.Reset_Counter:
                    ret=SetLPinPolarity(channel, polarity);
                    if (ret == AmaxErr.AmaxSuccess)
                    { 
                        ret=SetLpinResetEnable(channel, enabled);//this will clear the polarity setting (ignore io status) and latch enable function if it is set to true,and vice versa.
                        if (ret == AmaxErr.AmaxSuccess)
                        {
                            ret=SetLPinLatchEnable(channel, enabled);
                        }
                    }
                    break;
            }
            return ret;
        }
        private void Get5080ZpinFunction(int channel, ref ExternalPinFunction function, ref bool pinEnable)
        { 
            // The reset flag is read only when the latch bit read succeeds. A failed latch read
            // leaves both flags false, which the helper decodes as disabled.
            bool latchEnable=false,resetEnable=false;
            if (GetZPinLatchEnable(channel, ref latchEnable) == AmaxErr.AmaxSuccess)
            {
                GetZpinResetEnable(channel, ref resetEnable);
            }
            Get5080ExternalPinFunctionHelper(latchEnable, resetEnable, ref function, ref pinEnable);

        }
        private void Get5081ZpinFunction(int channel, ref bool pinEnable)
        { 
            bool latchEnable=false,resetEnable=false;
            if (GetZPinLatchEnable(channel, ref latchEnable) == AmaxErr.AmaxSuccess)
            {
                GetZpinResetEnable(channel, ref resetEnable);
            }
            // Enabled only when both the reset config and Enable_Latch_Z are set, the state
            // Set5081ZpinFunction leaves after an enabled reset call.
            pinEnable = latchEnable && resetEnable;
        }
        private  void Get5080LpinFunction(int channel, ref ExternalPinFunction function, ref bool pinEnable)
        { 
            bool latchEnable=false,resetEnable=false;
            if (GetLpinLatchEnable(channel, ref latchEnable) == AmaxErr.AmaxSuccess)
            {
                GetLpinResetEnable(channel, ref resetEnable);
            }
            Get5080ExternalPinFunctionHelper(latchEnable, resetEnable, ref function, ref pinEnable);

        }
        /// <summary>
        /// Decoding depends only on latchEnable, because the two-part condition reduces to
        /// latchEnable being true. Traced: latch 1 and reset 1 give enabled Reset_Counter; latch 1
        /// and reset 0 give enabled Latch_Counter; latch 0 gives disabled Latch_Counter whatever
        /// reset holds.
        /// </summary>
        private  static void Get5080ExternalPinFunctionHelper(bool latchEnable, bool resetEnable, ref ExternalPinFunction function, ref bool pinEnable)
        {
            function=ExternalPinFunction.Reset_Counter;
            if ((resetEnable && latchEnable == true)
                 || (!resetEnable && latchEnable == true))
            {
                pinEnable=true;
                if(resetEnable)
                    function=ExternalPinFunction.Reset_Counter;
                else
                    function=ExternalPinFunction.Latch_Counter;
            
            }
            else
            {
                pinEnable=false;
                function=ExternalPinFunction.Latch_Counter;//only for processing
            }
        }
        /// <summary>
        /// Reads the rising bit first; if it is set, the result is polarity 0 and enabled, and the
        /// falling bit is not read. Otherwise the falling bit decides: set gives polarity 1 and
        /// enabled, clear gives polarity 0 and disabled. Example: rising 0 and falling 0 give
        /// RisingEdge with enabled false. A failed rising read returns its error with polarity
        /// unchanged.
        /// </summary>
        private  AmaxErr Get5081LpinSetting(int channel, ref bool enabled, ref int polarity)
        { 
            AmaxErr ret=AmaxErr.AmaxSuccess;
            // enabled is cleared up front, so every exit that finds no set bit reports disabled.
            enabled = false;
            //fetch the polarity if it is set to hi
            object outValue;
            ret=_ecatModule.ReadOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchExternalRising, channel),out outValue);
            if (ret == AmaxErr.AmaxSuccess)
            {
                if (outValue != null)
                {
                    if (Convert.ToBoolean(outValue))
                    {
                        polarity = (int)Amax5081LPinPolarity.RisingEdge;
                        enabled = true;
                        return ret;
                    }
                    else
                    {
                        polarity = (int)Amax5081LPinPolarity.FallingEdge;
                    }
                }
                 //fetch the enable function if it is set to Lo.
                ret=_ecatModule.ReadOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchExternalFalling, channel), out outValue);
                if (ret == AmaxErr.AmaxSuccess)
                {
                    if (outValue != null)
                    {
                        if (Convert.ToBoolean(outValue))
                        {
                            polarity = (int)Amax5081LPinPolarity.FallingEdge;
                            enabled = true;
                        }
                        else
                        {
                            polarity = (int)Amax5081LPinPolarity.RisingEdge;
                        }
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Same sequence as Set5080LpinFunction, but on the Z pin polarity config,
        /// Enable_Z_Pulse_Reset and Enable_Latch_Z. Function values other than the two cases return
        /// AmaxSuccess with no writes.
        /// </summary>
        private AmaxErr Set5080ZpinFunction(int channel, bool enabled, ExternalPinFunction function, int polarityId)
        {   
            AmaxErr ret=AmaxErr.AmaxSuccess;
            switch (function)
            {
                case ExternalPinFunction.Latch_Counter:
                    ret=SetZpinResetEnable(channel, false);
                    if (ret == AmaxErr.AmaxSuccess)
                    { 
                        ret = SetZPinPolarity(channel, polarityId);
                        if (ret == AmaxErr.AmaxSuccess)
                        {
                            ret = SetZPinLatchEnable(channel, enabled);
                        }
                    }
                    break;
                case ExternalPinFunction.Reset_Counter:
                    ret = SetZPinPolarity(channel, polarityId);
                    if (ret == AmaxErr.AmaxSuccess)
                    { 
                        ret = SetZpinResetEnable(channel,enabled);//this will clear the polarity setting (ignore io status) and latch enable function if it is set to true,and vice versa.
                        if (ret == AmaxErr.AmaxSuccess)
                        { 
                            ret = SetZPinLatchEnable(channel, enabled);
                        }
                        
                    }
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Only Reset_Counter is handled; Latch_Counter returns AmaxEsiInfoNotMatch. Both flags are
        /// cleared and the polarity is written first. Only when enabled is true are the reset
        /// config and Enable_Latch_Z set again, so enabled=false leaves both clear, which
        /// Get5081ZpinFunction reads back as disabled.
        /// </summary>
        private AmaxErr Set5081ZpinFunction(int channel, bool enabled, ExternalPinFunction function, int polarityId)
        {   
            AmaxErr ret=AmaxErr.AmaxSuccess;
            switch (function)
            {
                case ExternalPinFunction.Latch_Counter:
                    ret=AmaxErr.AmaxEsiInfoNotMatch;

                    break;
                case ExternalPinFunction.Reset_Counter:
                    ret=SetZpinResetEnable(channel, false);
                    if (ret == AmaxErr.AmaxSuccess)
                    { 
                        ret=SetZPinLatchEnable(channel, false);
                        if (ret == AmaxErr.AmaxSuccess)
                        {
                            ret=SetZPinPolarity(channel, polarityId);
                            if (ret == AmaxErr.AmaxSuccess)
                            {
                                if (enabled)
                                { 
                                    ret=SetZpinResetEnable(channel,enabled);
                                    if (ret == AmaxErr.AmaxSuccess)
                                    { 
                                        // Blocks the calling thread for a fixed 150 ms between
                                        // setting the reset config and raising Enable_Latch_Z.
                                        Thread.Sleep(150);
                                        ret=SetZPinLatchEnable(channel, enabled);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            return ret;
        }
          //for lin
        private  AmaxErr GetLPinPolarity(int channel, ref int id)
        {
            // The id is the External_Latch_Active_Polarity config value. Only the
            // non-IsAmax5081Series path of GetLpinFunction reads it, and only Set5080LpinFunction
            // writes it.
            object value;
            AmaxErr ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlSetExternalLatchActivePolarity, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }
        private  AmaxErr SetLPinPolarity(int channel, int id)
        {
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlSetExternalLatchActivePolarity, channel), id);
        }

        /// <summary>
        /// Builds the key directly with the "CO{n}_" prefix instead of calling
        /// GetOutputPdoEntryName, so it is the prefixed name even on single-channel devices. After
        /// a successful enable, ClearLatch runs for the channel and its result is ignored.
        /// </summary>
        private AmaxErr SetLPinLatchEnable(int channel, bool enabled)
        {
            string key = string.Format(CounterChanOutputPdoPrefix, channel) + OutputPdoEnableLatchExternal;

            AmaxErr ret= _ecatModule.SetOutputPdoByName(key, enabled);
            if (ret == AmaxErr.AmaxSuccess)
            {   
                if (enabled)//when enabled, it will remove the latch-z valid flag
                    ClearLatch(channel);
            }
            return ret;
        }
        private AmaxErr GetLpinLatchEnable(int channel, ref bool enabled)
        {
            // Uses the same hand-built "CO{n}_" key as SetLPinLatchEnable, so reads and writes
            // address one entry.
            string key = string.Format(CounterChanOutputPdoPrefix, channel) + OutputPdoEnableLatchExternal;
            object value;
            AmaxErr ret=_ecatModule.ReadOutputPdoByName(key, out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(value);
            }
            return ret;

        }
        //for z
        private AmaxErr GetZPinPolarity(int channel, ref int id)
        {
            object value;
            AmaxErr ret;
            // IsAmax5081Series devices keep one Z polarity entry with no channel prefix, so
            // channel only matters on the other branch.
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                ret = _ecatModule.ReadConfigByName(UiControl5081SetZPulseActivePolarity, out value);
            }
            else
            {
                ret = _ecatModule.ReadConfigByName(GetCfgEntryName(UiControlSetZPulseActivePolarity, channel), out value);
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                id = Convert.ToInt32(value);
            }
            return ret;
        }

        private AmaxErr SetZPinPolarity(int channel, int id)
        {
            // Mirrors GetZPinPolarity: the bare name on IsAmax5081Series devices, a
            // channel-formatted name otherwise.
            if (IsAmax5081Series(_ecatModule.GetDeviceInfo().ProductType))
            {
                return _ecatModule.WriteConfigByName(UiControl5081SetZPulseActivePolarity, id);
            }
            return _ecatModule.WriteConfigByName(GetCfgEntryName(UiControlSetZPulseActivePolarity, channel), id);
        }

        private AmaxErr SetZPinLatchEnable(int channel, bool enabled)
        {
            // Goes through GetOutputPdoEntryName, so single-channel devices use
            // "Control__Enable_Latch_Z"; no handshake follows the write.
            return _ecatModule.SetOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchZ, channel), enabled);
        }
        private AmaxErr GetZPinLatchEnable(int channel, ref bool enabled)
        {
            object value;
            AmaxErr ret = _ecatModule.ReadOutputPdoByName(GetOutputPdoEntryName(OutputPdoEnableLatchZ, channel), out value);
            if (ret == AmaxErr.AmaxSuccess)
            {
                enabled = Convert.ToBoolean(value);
            }
            return ret;
        }
    }
}
