namespace Advantech.AdamForm
{
    public partial class FormCloudDiagnosis
    {
        /// <summary>
        /// The two-bit MQTT connection state of the heartbeat diagnosis, as shown in the dialog.
        /// </summary>
        public enum ConnnectionStateEnum
        {
            disconnected = 0,
            connecting = 1,
            connected = 2,
            reconnecting = 3,
        }
    }
}
