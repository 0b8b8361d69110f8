namespace Advantech.AdamForm.AdamMqttTopics
{
    /// <summary>
    /// Which groups of MQTT topics a module serves, for publishing or for subscribing.
    /// </summary>
    public class AdamMqttTopicGroups
    {
        public bool Profile { get; set; }
        public bool CloudIo { get; set; }
        public bool AiGenConfig { get; set; }
        public bool AiChannelTopic { get; set; }
        public bool AoGenConfig { get; set; }
        public bool AoChannelTopic { get; set; }
        public bool DiChannelTopic { get; set; }
        public bool DoGenConfig { get; set; }
        public bool DoChannelTopic { get; set; }
    }

    /// <summary>
    /// The MQTT topics a module family supports with the firmware it runs. Each family sets the
    /// groups of its channel kinds; the profile and cloud I/O topics come with every supported one.
    /// </summary>
    public abstract class AdamMqttSupportList
    {
        protected readonly AdamMqttTopicGroups m_publicTopics = new AdamMqttTopicGroups();
        protected readonly AdamMqttTopicGroups m_subscribeTopics = new AdamMqttTopicGroups();

        public string ModuleVersion { get; private set; }

        protected AdamMqttSupportList(string szModuleVersion)
        {
            ModuleVersion = szModuleVersion;
        }

        public AdamMqttTopicGroups GetPublicTopics()
        {
            return m_publicTopics;
        }

        public AdamMqttTopicGroups GetSubscribeTopics()
        {
            return m_subscribeTopics;
        }

        protected void SupportCommon()
        {
            m_publicTopics.Profile = true;
            m_publicTopics.CloudIo = true;
            m_subscribeTopics.CloudIo = true;
        }

        protected void SupportAi()
        {
            m_publicTopics.AiGenConfig = m_publicTopics.AiChannelTopic = true;
            m_subscribeTopics.AiGenConfig = m_subscribeTopics.AiChannelTopic = true;
        }

        protected void SupportAo()
        {
            m_publicTopics.AoGenConfig = m_publicTopics.AoChannelTopic = true;
            m_subscribeTopics.AoGenConfig = m_subscribeTopics.AoChannelTopic = true;
        }

        protected void SupportDi()
        {
            m_publicTopics.DiChannelTopic = true;
            m_subscribeTopics.DiChannelTopic = true;
        }

        protected void SupportDo()
        {
            m_publicTopics.DoGenConfig = m_publicTopics.DoChannelTopic = true;
            m_subscribeTopics.DoGenConfig = m_subscribeTopics.DoChannelTopic = true;
        }
    }

    /// <summary>ADAM-6024: AI, AO, DI and DO.</summary>
    public class Adam6024AdamMqttSupportList : AdamMqttSupportList
    {
        public Adam6024AdamMqttSupportList(string szModuleVersion) : base(szModuleVersion)
        {
            SupportCommon(); SupportAi(); SupportAo(); SupportDi(); SupportDo();
        }
    }

    /// <summary>ADAM-6224: AO and DI.</summary>
    public class Adam6224AdamMqttSupportList : AdamMqttSupportList
    {
        public Adam6224AdamMqttSupportList(string szModuleVersion) : base(szModuleVersion)
        {
            SupportCommon(); SupportAo(); SupportDi();
        }
    }

    /// <summary>ADAM-6017/6217: AI and DO.</summary>
    public class Adam6017AdamMqttSupportList : AdamMqttSupportList
    {
        public Adam6017AdamMqttSupportList(string szModuleVersion) : base(szModuleVersion)
        {
            SupportCommon(); SupportAi(); SupportDo();
        }
    }

    /// <summary>ADAM-6018+: AI and DO.</summary>
    public class Adam6018pAdamMqttSupportList : AdamMqttSupportList
    {
        public Adam6018pAdamMqttSupportList(string szModuleVersion) : base(szModuleVersion)
        {
            SupportCommon(); SupportAi(); SupportDo();
        }
    }

    /// <summary>Digital I/O modules with DI and DO.</summary>
    public class AdamCommonDioAdamMqttSupportList : AdamMqttSupportList
    {
        public AdamCommonDioAdamMqttSupportList(string szModuleVersion) : base(szModuleVersion)
        {
            SupportCommon(); SupportDi(); SupportDo();
        }
    }

    /// <summary>Digital output modules.</summary>
    public class AdamCommonDoAmaxMqttSupportList : AdamMqttSupportList
    {
        public AdamCommonDoAmaxMqttSupportList(string szModuleVersion) : base(szModuleVersion)
        {
            SupportCommon(); SupportDo();
        }
    }

    /// <summary>Digital input modules.</summary>
    public class AdamCommonDiAdamMqttSupportList : AdamMqttSupportList
    {
        public AdamCommonDiAdamMqttSupportList(string szModuleVersion) : base(szModuleVersion)
        {
            SupportCommon(); SupportDi();
        }
    }

    /// <summary>Modules without these topics: every group is off.</summary>
    public class AdamMqttNotSupport : AdamMqttSupportList
    {
        public AdamMqttNotSupport() : base("")
        {
        }
    }
}
