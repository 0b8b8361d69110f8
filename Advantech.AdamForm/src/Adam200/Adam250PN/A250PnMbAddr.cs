using System.Collections.Generic;

namespace Advantech.AdamForm.Adam200.Adam250PN
{
    /// <summary>
    /// Register addresses of the ADAM-250PN, 1-based as passed to the Modbus calls: input
    /// registers hold one bit per channel (DI value, DO value, channel mode) and one diagnostic
    /// word per channel; holding registers hold the per-channel settings.
    /// </summary>
    static class A250PnMbAddr
    {
        public const int Addr3xDiValue = 301;
        public const int Addr3xDoValue = 303;
        public const int Addr3xIoMode = 309;
        public const int Addr3xChDiagInfo = 331;
        public const int Addr4xIoMode = 333;
        public const int Addr4xInputDelay = 349;
        public const int Addr4xEnableDiag = 365;
        public const int Addr4xReactionToCpuStop = 401;

        public const int DiagLowVoltage = 0x01;
        public const int DiagMissingVoltage = 0x02;
        public const int DiagShortCircuit = 0x04;
        public const int DiagWireBreak = 0x08;

        /// <summary>
        /// Decodes one channel's diagnostic word. Low and missing supply voltage raise the
        /// maintenance alarm; short circuit and wire break raise the error alarm. Flags are only
        /// ORed in, so callers pass them in false.
        /// </summary>
        public static List<string> GetDiagnosticStatusDetail(int diagnosticStatus, ref bool errAlarm, ref bool maintainAlarm)
        {
            List<string> retVal = new List<string>();
            if ((diagnosticStatus & DiagWireBreak) != 0)
            {
                retVal.Add("Wire break");
                errAlarm = true;
            }
            if ((diagnosticStatus & DiagShortCircuit) != 0)
            {
                retVal.Add("Short circuit");
                errAlarm = true;
            }
            if ((diagnosticStatus & DiagMissingVoltage) != 0)
            {
                retVal.Add("Missing supply voltage");
                maintainAlarm = true;
            }
            if ((diagnosticStatus & DiagLowVoltage) != 0)
            {
                retVal.Add("Low supply voltage");
                maintainAlarm = true;
            }
            return retVal;
        }
    }
}
