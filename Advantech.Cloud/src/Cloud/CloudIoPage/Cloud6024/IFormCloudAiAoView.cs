namespace Advantech.Cloud.CloudIoPage.Cloud6024
{
    /// <summary>
    /// Page of a cloud AI/AO module (ADAM-6024): AI readings, AO outputs and the DI and DO states,
    /// as FormCloudAiAoPres reports them.
    /// </summary>
    public interface IFormCloudAiAoView
    {
        void RefreshAiValue(int channel, ushort range, bool enabled, float value);

        void RefreshAoValue(int channel, ushort range, float value);

        void RefreshDiValue(int channel, bool value);

        void RefreshDoValue(int channel, bool value);
    }
}
