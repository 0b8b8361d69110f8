namespace Advantech.Cloud.CloudIoPage.CloudDIO
{
    public partial class FormCloudDoChPres
    {
        /// <summary>
        /// The channel's value and config arrive pushed on the update topics, so a polling tick has
        /// nothing to fetch.
        /// </summary>
        private bool view_OnTimerEvent()
        {
            return true;
        }
    }
}
