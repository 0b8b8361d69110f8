namespace Advantech.AdamForm
{
    /// <summary>
    /// One channel to calibrate and the calibration input (range name) to apply to it.
    /// </summary>
    public class CalibrationItem
    {
        public int Channel { get; set; }
        public string CalibValue { get; set; }
    }

    /// <summary>
    /// The kind of an analog output trim. The numbers are those the AO trim dialogs take as int:
    /// 1 zero, 0 span.
    /// </summary>
    public enum AOCalibrationType
    {
        Span = 0,
        Zero = 1,
    }
}
