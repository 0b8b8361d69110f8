namespace Advantech.Cloud.CloudIoPage.Cloud6224
{
    /// <summary>
    /// Page of a cloud AO/DI module (ADAM-6224): AO values, ranges, slew rates and safety values,
    /// and DI states and settings, as FormCloudAoDiPres reports them.
    /// </summary>
    public interface IFormCloudAoDiView
    {
        void RefreshModbusInfo(string modbusInfo);

        /// <summary>
        /// The channel's value does not match its configured range yet.
        /// </summary>
        void SetAoChannelNotUpdatedState(int channel);

        void RefreshAoChannelValue(int channel, ushort range, float value, ushort eventStatusHigh, ushort eventStatusLow);

        void RefreshOutputPanel(ushort range);

        void RefreshAoModbusSettingSafetyInfo(bool safetyEnabled, ushort[] ranges, ushort[] safetyValues);

        void RefreshAoChannelRange(int channel, ushort range);

        void RefreshAoChannelSlewRate(int channel, byte slewRate);

        void RefreshAoModbusValue(int channel, ushort range, ushort safetyValue, byte slewRate);

        void RefreshDiValue(int channel, bool value, byte mode);

        void RefreshDiChannelConfig(int channel, uint minHighWidth, uint minLowWidth, bool digitalFilter, bool invertSignal);

        void RefreshDiChannelOpMode(byte mode, int channel);
    }
}
