namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    /// <summary>
    /// Alarm page of one AI channel of a cloud AI module: its value, range, high and low alarm
    /// limits, modes and states, and the DO channels the alarms drive.
    /// </summary>
    public interface IFormCloudAlarmChView
    {
        /// <summary>
        /// value is the reading in engineering units.
        /// </summary>
        void RefreshChannelValue(ushort range, float value);

        /// <summary>
        /// rawValue is the raw reading of the range.
        /// </summary>
        void RefreshChannelValue(ushort range, ushort rawValue);

        void RefreshRange(ushort range);

        void RefreshHighAlarmLimit(float limit);

        void RefreshLowAlarmLimit(float limit);

        /// <summary>
        /// alarmMode as AlarmMode.
        /// </summary>
        void RefreshHighAlarmMode(bool enabled, int alarmMode);

        void RefreshLowAlarmMode(bool enabled, int alarmMode);

        void RefreshChannelEnabled(bool enabled);

        void RefreshHighAlarmMapping(bool mapped, int doChannel);

        void RefreshLowAlarmMapping(bool mapped, int doChannel);

        void SetAiChannelNotUpdatedState(int channel);

        void RefreshHighAlarmStatus(bool alarmOn);

        void RefreshLowAlarmStatus(bool alarmOn);
    }
}
