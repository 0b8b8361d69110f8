using System.ComponentModel;

namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    /// <summary>
    /// AI integration time (the mains frequency the input filter rejects), as "AiT" of the AI
    /// general config. The descriptions are the texts the view lists (see EnumHelper).
    /// </summary>
    public enum AiFilterMode
    {
        [Description("60 Hz")]
        Hz60 = 0,
        [Description("50 Hz")]
        Hz50 = 1,
    }

    /// <summary>
    /// The value an AI channel reads when burnout is detected.
    /// </summary>
    public enum AiBurnOutScaleMode
    {
        [Description("Down Scale")]
        DownScale = 0,
        [Description("Up Scale")]
        UpScale = 1,
    }

    /// <summary>
    /// Alarm type of an AI high or low alarm: momentary follows the input, latch holds until
    /// cleared.
    /// </summary>
    public enum AlarmMode
    {
        [Description("Momentary")]
        Momentary = 0,
        [Description("Latch")]
        Latch = 1,
    }

    /// <summary>
    /// Which alarm of an AI channel a DO mapping is about.
    /// </summary>
    public enum AlarmFunction
    {
        HighAlarm,
        LowAlarm,
    }

    /// <summary>
    /// The alarm that drives a DO channel ("AMd" of the DO config).
    /// </summary>
    public enum AlarmDrived
    {
        None = 0,
        LowAlarm = 1,
        HighAlarm = 2,
    }
}
