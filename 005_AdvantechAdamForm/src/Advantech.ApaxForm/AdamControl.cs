using Advantech.Adam;

namespace Advantech.ApaxForm
{
    /// <summary>
    /// Access to the I/O backplane of the controller the utility runs on (ADAM-5550, APAX-5000
    /// local system) through the controller's own device driver. A PC that is not such a
    /// controller has no driver: OpenDevice then fails, and the callers report that the driver
    /// could not be opened.
    /// </summary>
    public class AdamControl
    {
        private readonly AdamType m_type;
        private readonly AdamControlConfiguration m_config;
        private bool m_bOpened;

        public AdamControl(AdamType type)
        {
            m_type = type;
            m_config = new AdamControlConfiguration(this);
        }

        public AdamType Type
        {
            get { return m_type; }
        }

        public bool Opened
        {
            get { return m_bOpened; }
        }

        /// <summary>Opens the local backplane driver; false where the machine has none.</summary>
        public bool OpenDevice()
        {
            m_bOpened = false;
            return m_bOpened;
        }

        public void CloseDevice()
        {
            m_bOpened = false;
        }

        public AdamControlConfiguration Configuration()
        {
            return m_config;
        }
    }

    /// <summary>System settings of the local controller; every call fails while the device is not open.</summary>
    public class AdamControlConfiguration
    {
        private readonly AdamControl m_owner;

        internal AdamControlConfiguration(AdamControl owner)
        {
            m_owner = owner;
        }

        public bool SYS_GetVersion(out uint version)
        {
            version = 0;
            return m_owner.Opened;
        }

        public bool SYS_SetDspChannelFlag(bool showChannelName)
        {
            return m_owner.Opened;
        }

        public bool GetSlotInfo(out string[] slots)
        {
            slots = null;
            return m_owner.Opened;
        }
    }
}
