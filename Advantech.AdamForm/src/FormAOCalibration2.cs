using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The AO trim dialog as the ADAM-200 pages open it: type 1 zero, 0 span, for one channel.
    /// CalibrationCounts holds the trim counts the caller starts from.
    /// </summary>
    public class FormAOCalibration2 : FormAOCalibration
    {
        public int CalibrationCounts { get; set; }

        public int OutputValue { get; private set; }

        public FormAOCalibration2(ref AdamSocket adamSocket, byte i_byType, int i_iChannel, string i_szRangeName, string i_szTypeName, int i_iValue, int i_iCalCounts)
            : base(ref adamSocket, i_byType, -1, i_iChannel, "AO" + i_iChannel + " " + i_szTypeName + " calibration", i_szRangeName)
        {
            OutputValue = i_iValue;
            CalibrationCounts = i_iCalCounts;
        }
    }
}
