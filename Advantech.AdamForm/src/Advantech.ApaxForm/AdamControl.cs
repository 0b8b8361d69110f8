using Advantech.Adam;

namespace Advantech.ApaxForm
{
    /// <summary>
    /// Access to the I/O backplane of the controller the utility runs on (ADAM-5550, APAX-5000
    /// local system) through the controller's own device driver. A PC that is not such a
    /// controller has no driver: OpenDevice then fails, and the callers report that the driver
    /// could not be opened. Here the driver is the library's Backplane (set by ADAM_BACKPLANE).
    /// </summary>
    public class AdamControl
    {
        private readonly AdamType m_type;
        private readonly AdamControlConfiguration m_config;
        private Backplane m_backplane;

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
            get { return m_backplane != null; }
        }

        /// <summary>Opens the local backplane driver; false where the machine has none.</summary>
        public bool OpenDevice()
        {
            m_backplane = Backplane.Open(m_type);
            return Opened;
        }

        public void CloseDevice()
        {
            m_backplane = null;
        }

        /// <summary>The channel values of the module in a slot (analog in engineering units, digital 0/1).</summary>
        public bool GetValues(int slot, out float[] values)
        {
            values = Opened ? m_backplane.GetValues(slot) : null;
            return values != null;
        }

        public bool SetValue(int slot, int channel, float value)
        {
            return Opened && m_backplane.SetValue(slot, channel, value);
        }

        /// <summary>The range (engineering units) of an analog output channel of a slot.</summary>
        public bool GetRange(int slot, int channel, out float low, out float high)
        {
            low = high = 0f;
            return Opened && m_backplane.GetRange(slot, channel, out low, out high);
        }

        /// <summary>The range code of an analog input channel of a slot.</summary>
        public bool GetInputRange(int slot, int channel, out byte code)
        {
            code = 0;
            return Opened && m_backplane.GetInputRange(slot, channel, out code);
        }

        public bool SetInputRange(int slot, int channel, byte code)
        {
            return Opened && m_backplane.SetInputRange(slot, channel, code);
        }

        internal Backplane Backplane
        {
            get { return m_backplane; }
        }

        public AdamControlConfiguration Configuration()
        {
            return m_config;
        }
    }

    /// <summary>System settings of the local controller; every call but the driver's version fails while the device is not open.</summary>
    public class AdamControlConfiguration
    {
        private readonly AdamControl m_owner;

        internal AdamControlConfiguration(AdamControl owner)
        {
            m_owner = owner;
        }

        public bool SYS_GetVersion(out uint version)
        {
            bool installed = Backplane.Open(m_owner.Type) != null;
            version = installed ? Backplane.Version : 0;
            return installed;
        }

        public bool SYS_SetDspChannelFlag(bool showChannelName)
        {
            return m_owner.Opened;
        }

        public bool GetSlotInfo(out string[] slots)
        {
            slots = m_owner.Opened ? (string[])m_owner.Backplane.Slots.Clone() : null;
            return slots != null;
        }
    }
}
