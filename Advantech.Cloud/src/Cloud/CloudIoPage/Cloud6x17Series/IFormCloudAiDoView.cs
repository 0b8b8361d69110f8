namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    /// <summary>
    /// Page of a cloud AI/DO module (ADAM-6015/6017/6018/6217): the AI channel values, ranges and
    /// general settings, and the DO states, as FormCloudAiDoPres reports them.
    /// </summary>
    public interface IFormCloudAiDoView
    {
        void RefreshModbusInfo(string modbusInfo);

        void RefreshSingleChannel(int channel, int range, bool enabled, float value, ushort status);

        void RefreshIntegration(AiFilterMode filterMode);

        void RefreshBurnoutDetectionMode(bool enabled, AiBurnOutScaleMode burnoutMode);

        /// <summary>
        /// selectRange also moves the range selection of the channel to this range.
        /// </summary>
        void RefreshChannelRange(int channel, ushort range, bool selectRange);

        void RefreshChannelEnabled(int channel, bool enabled);

        void RefreshDoStatus(int channel, bool value);

        /// <summary>
        /// The channel's reading does not match its configuration yet.
        /// </summary>
        void SetAiChannelNotUpdatedState(int channel);

        void RefreshAiModbusCurrentValue(int channel, ushort range, bool enabled, int rawValue);

        void RefreshAiMinValue(int channel, ushort range, bool enabled, int rawValue);

        void RefreshAiMaxValue(int channel, ushort range, bool enabled, int rawValue);
    }
}
