using System;
using System.Data;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;

namespace Advantech.ApaxForm
{
    /// <summary>
    /// Base of the APAX/ADAM-5550 windows: the slots of a coupler or local controller and their
    /// modules; a slot window (m_iSlot set) shows the channels of its slot's module instead. A
    /// coupler's slot is read with its "Values" query and its channels are set as the holding
    /// registers from slot x 32 + 1 (raw counts); a local slot is read and set through the
    /// controller's driver (AdamControl).
    /// </summary>
    public class ApaxFormBase : ModuleFormBase
    {
        public const int SlotRegisters = 32;
        // Modules with outputs (analog or digital), by model number.
        private static readonly string[] s_outputModules = { "5024", "5028", "5045", "5046", "5050", "5055", "5056", "5060", "5068", "5069" };
        protected AdamSocket adamModbus;
        protected AdamControl adamCtl;
        protected string[] m_szSlots;
        protected string m_szIP = string.Empty;
        protected int m_iSlot = -1;

        public ApaxFormBase()
        {
        }

        protected ApaxFormBase(StatusStrip statusBar, string model, int interval)
            : base(statusBar, model, interval)
        {
            listViewChannel.Columns[0].Text = "Slot";
            listViewChannel.Columns[1].Text = "Module";
        }

        protected static string IpOf(AdamInformation info)
        {
            return info == null || info.IP == null || info.IP.Length < 4 ? string.Empty : string.Format("{0:D}.{1:D}.{2:D}.{3:D}", info.IP[0], info.IP[1], info.IP[2], info.IP[3]);
        }

        protected void ShowSlots(string[] slots)
        {
            m_szSlots = slots;
            if (slots != null && m_iSlot < 0)
                SetChannels(ChannelNames("Slot ", slots.Length), false);
        }

        private string SlotModel()
        {
            string module = m_szSlots != null && m_iSlot < m_szSlots.Length ? m_szSlots[m_iSlot] : string.Empty;
            return module.Length > 4 ? module.Substring(0, 4) : module;
        }

        private bool SlotHasOutputs()
        {
            return Array.IndexOf(s_outputModules, SlotModel()) >= 0;
        }

        private string[] ReadSlot()
        {
            float[] values;
            bool ok = adamModbus != null ? adamModbus.AnalogInput().GetValues(m_iSlot, SlotRegisters, out values) : adamCtl.GetValues(m_iSlot, out values);
            if (!ok || values == null)
                return null;
            if (values.Length != m_iChTotal)
            {
                listViewChannel.Columns[0].Text = "Channel";
                listViewChannel.Columns[1].Text = "Value";
                SetChannels(ChannelNames("Ch", values.Length), SlotHasOutputs());
            }
            return Array.ConvertAll(values, v => v.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A digital output takes on/off only; an analog output (5024, 5028) a value inside its
        /// channel's range: the coupler's 16-bit register, or the local controller's channel range.
        /// </summary>
        protected override bool WriteValue(int channel, string value)
        {
            float v, low = 0f, high = ushort.MaxValue;
            bool on;
            if (m_iSlot < 0)
                return false;
            if (SlotModel() == "5024" || SlotModel() == "5028")
            {
                if (!float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v)
                    || (adamModbus == null && (adamCtl == null || !adamCtl.GetRange(m_iSlot, channel, out low, out high))) || v < low || v > high)
                    return false;
            }
            else if (SerialModuleForm.TryParseOnOff(value, out on))
                v = on ? 1f : 0f;
            else
                return false;
            if (adamModbus != null)
                return adamModbus.Modbus().PresetSingleReg(m_iSlot * SlotRegisters + channel + 1, (int)v);
            return adamCtl != null && adamCtl.SetValue(m_iSlot, channel, v);
        }

        /// <summary>Reads the slot list again from the coupler or the local controller.</summary>
        public bool RefreshConfiguration(bool i_bRefresh)
        {
            string[] slots = null;
            bool ok = adamModbus != null ? adamModbus.Configuration().GetSlotInfo(out slots) : (adamCtl != null && adamCtl.Configuration().GetSlotInfo(out slots));
            if (!ok)
                return false;
            ShowSlots(slots);
            return true;
        }

        protected override string ReadInfo()
        {
            return m_szIP.Length > 0 ? "IP: " + m_szIP : (adamCtl != null ? "Local system" : string.Empty);
        }

        protected override string[] ReadValues()
        {
            if (m_iSlot >= 0)
                return ReadSlot();
            return m_szSlots ?? new string[0];
        }
    }

    /// <summary>APAX-5070 Modbus/TCP coupler: its slots (ModuleSlotInfo) and address (ModuleIpAddrInfo).</summary>
    public class FormApax5070 : ApaxFormBase
    {
        private TreeNode m_node;
        private TreeView m_tree;
        public string ModuleIpAddrInfo;
        public string[] ModuleSlotInfo;

        public FormApax5070(string i_szDspFw, ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref TreeNode node, ref string[] slotInfo, ref TreeView tree)
            : this(ref statusBarMain, ref adamInfo, ref node, ref tree)
        {
            ModuleSlotInfo = slotInfo;
            ShowSlots(slotInfo);
            m_szDspFw = i_szDspFw;
        }

        private string m_szDspFw;

        protected override string ReadInfo()
        {
            return base.ReadInfo() + (string.IsNullOrEmpty(m_szDspFw) ? "" : ", DSP firmware: " + m_szDspFw);
        }

        public FormApax5070(ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref TreeNode node, ref TreeView tree)
            : base(statusBarMain, "APAX-5070", 5000)
        {
            m_node = node;
            m_tree = tree;
            m_szIP = IpOf(adamInfo);
            ModuleIpAddrInfo = m_szIP;
            lblInfo.Text = ReadInfo();
        }

        /// <summary>True for a coupler found outside the local subnet: its network settings are shown only.</summary>
        public bool NetworkSettingsReadOnly { get; private set; }

        public void DisableButtonsOnNetworkTab()
        {
            NetworkSettingsReadOnly = true;
        }
    }

    public class FormApax5072 : ApaxFormBase
    {
        public FormApax5072(string i_szDspFw, ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref TreeNode node, ref string[] slotInfo, ref TreeView tree, int[] i_iTimeout)
            : base(statusBarMain, "APAX-5072", SocketModuleForm.ScanInterval(i_iTimeout))
        {
            m_szIP = IpOf(adamInfo);
            ShowSlots(slotInfo);
        }
    }

    /// <summary>One I/O module behind a coupler (slot) read through the coupler's socket.</summary>
    public class FormApax5070IOModule : ApaxFormBase
    {
        public FormApax5070IOModule(ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref AdamSocket adamSocket, byte i_bySlot, ref DataSet dsInfo, AdamType i_AdamType, int[] i_iTimeout)
            : base(statusBarMain, SerialModuleForm.ModelName(i_AdamType) + " slot " + i_bySlot.ToString(), SocketModuleForm.ScanInterval(i_iTimeout))
        {
            adamModbus = adamSocket;
            m_iSlot = i_bySlot;
            m_szIP = IpOf(adamInfo);
        }
    }

    /// <summary>APAX-5000 local system (the controller's own backplane).</summary>
    public class FormApax5000 : ApaxFormBase
    {
        public FormApax5000(ref StatusStrip statusBarMain, ref int[] i_iScanTime, ref AdamControl adamControl, ref DataSet dsInfo)
            : base(statusBarMain, "APAX-5000", i_iScanTime != null && i_iScanTime.Length > 0 ? i_iScanTime[0] : 1000)
        {
            adamCtl = adamControl;
            RefreshConfiguration(true);
        }
    }

    public class FormApaxIOModule : ApaxFormBase
    {
        public FormApaxIOModule(ref StatusStrip statusBarMain, int i_iInterval, ref AdamControl adamControl, byte i_bySlot, ref DataSet dsInfo)
            : base(statusBarMain, "APAX I/O slot " + i_bySlot.ToString(), i_iInterval)
        {
            adamCtl = adamControl;
            m_iSlot = i_bySlot;
        }
    }

    /// <summary>Dialog listing the slots of a local system or a coupler, refreshed every scan.</summary>
    public class FormApaxMonitor : ApaxFormBase
    {
        public FormApaxMonitor(ref AdamControl adamControl, int i_iInterval)
            : base(null, "APAX Monitor", i_iInterval)
        {
            adamCtl = adamControl;
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
        }

        public FormApaxMonitor(ref AdamSocket adamSocket, int i_iInterval, ref AdamInformation adamInfo)
            : base(null, "APAX Monitor", i_iInterval)
        {
            adamModbus = adamSocket;
            m_szIP = IpOf(adamInfo);
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
        }

        protected override string[] ReadValues()
        {
            return RefreshConfiguration(true) ? m_szSlots : null;
        }
    }

    /// <summary>Group configuration of a coupler: its address and the modules in its slots.</summary>
    public class FormApaxGroupConfig : Form
    {
        public FormApaxGroupConfig(string i_szIP, string[] i_szSlots)
        {
            Text = "Group Configuration - " + i_szIP;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 300);
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            if (i_szSlots != null)
                for (int i = 0; i < i_szSlots.Length; i++)
                    list.Items.Add("Slot " + i.ToString() + ": " + i_szSlots[i]);
            Controls.Add(list);
        }
    }

    /// <summary>Shows the UDP messages an APAX/ADAM device at the given address sends to this PC.</summary>
    public class FormApaxUdpServer : UdpMonitorForm
    {
        public FormApaxUdpServer(string i_szIP)
            : base("UDP Monitor - " + i_szIP, i_szIP, 5168)
        {
        }
    }
}
