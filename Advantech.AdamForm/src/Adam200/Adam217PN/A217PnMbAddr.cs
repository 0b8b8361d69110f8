/*
 * Holds the module's Modbus register offsets and turns a per-channel diagnostic word into readable
 * text. GetDiagnosticStatusDetail tests fixed bits of that word, looks up each set bit's text
 * through GetDescription, and raises one of two alarm flags that the caller passes in. The caller
 * then shows the text and uses the flags to mark channels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    static class A217PnMbAddr
    {
        /// <summary>
        /// Holding-register offsets counted from 1. The Modbus list in the settings form shows the
        /// same blocks as 40001 and 40017, which is 40000 plus Addr4xAiRawVal and Addr4xAoRawVal.
        /// The AI and AO raw blocks are 16 registers apart.
        /// </summary>
        public const int Addr4xAiRawVal = 1;
        public const int Addr4xAoRawVal = 17;
        public const int Addr4xAioFloatVal = 33;
        public const int Addr4xAoFailSafeVal = 65;
        public const int Addr4xAiRangeCode = 301;
        public const int Addr4xAoRangeCode = 317;
        public const int Addr4xIoMode = 333;
        public const int Addr4xAiFreqSuppress = 349;
        public const int Addr4xEnableDiag = 365;
        public const int Addr4xAoFailSafeMode = 401;
        public const int Addr4xChDiagInfo = 601;
        public const int Addr4xChValStatus = 633;

        /// <summary>
        /// Returns the text of the enum member's DescriptionAttribute. If the member has none, it
        /// falls back to the member name.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }

        /// <summary>
        /// Checks bits 13 down to 0, so texts come out from high bit to low. Bits 6, 5 and 3 raise
        /// maintainAlarm, and every other checked bit raises errAlarm. Bits above 13 are ignored.
        /// The flags are only ORed to true, never cleared, so the caller must reset them first.
        /// Example: 0x0101 (bits 8 and 0) gives the AiWireBreak text, then the AiSensorSupplyShort
        /// text, and sets errAlarm.
        /// </summary>
        public static List<string> GetDiagnosticStatusDetail(int diagnosticStatus, ref bool errAlarm, ref bool maintainAlarm)
        {
            // The constant true lets each branch OR into the ref flags without clearing a flag set
            // by an earlier bit.
            bool isSet = true;

            List<string> retVal = new List<string>();
            if ((diagnosticStatus & (1 << 13)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AoOverFlow));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 12)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AoUnderFlow));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 11)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AoWireBreak));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 10)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AiOverFlow));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 9)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AiUnderFlow));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 8)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AiWireBreak));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 7)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_ParameterError));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 6)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AiOverCurrent));
                maintainAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 5)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_OverVoltage1L));
                maintainAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 4)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_OverCurrent));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 3)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_LowVoltage1LFault));
                maintainAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 2)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AoShortGroundToChannel));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 1)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AoShortGroundToSupply));
                errAlarm |= isSet;
            }
            if ((diagnosticStatus & (1 << 0)) != 0)
            {
                retVal.Add(GetDescription(Diagnostic.Diag_AiSensorSupplyShort));
                errAlarm |= isSet;
            }
            // An empty list means no checked bit was set.
            return retVal;
        }
    }
}
