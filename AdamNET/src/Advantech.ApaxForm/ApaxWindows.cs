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
        protected AdamSocket adamModbus;
        protected AdamControl adamCtl;
        protected string[] m_szSlots;
        protected string m_szIP = string.Empty;
        protected string m_szDspFw;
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

        protected virtual void ShowSlots(string[] slots)
        {
            m_szSlots = slots;
            if (slots != null && m_iSlot < 0)
                SetChannels(ChannelNames("Slot ", slots.Length), false);
        }

        protected string SlotModel()
        {
            string module = m_szSlots != null && m_iSlot < m_szSlots.Length ? m_szSlots[m_iSlot] : string.Empty;
            return module.Length > 4 ? module.Substring(0, 4) : module;
        }

        private bool SlotHasOutputs()
        {
            return SlotModuleForm.HasOutputs(SlotModel());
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
            string[] texts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                texts[i] = ValueText(i, values[i]);
            return texts;
        }

        /// <summary>A channel's value as the slot window shows it (a local analog input slot adds its range's unit).</summary>
        protected virtual string ValueText(int channel, float value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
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
            return (m_szIP.Length > 0 ? "IP: " + m_szIP : (adamCtl != null ? "Local system" : string.Empty))
                + (string.IsNullOrEmpty(m_szDspFw) ? "" : ", DSP firmware: " + m_szDspFw);
        }

        protected override string[] ReadValues()
        {
            if (m_iSlot >= 0)
                return ReadSlot();
            return m_szSlots ?? new string[0];
        }
    }

    /// <summary>
    /// APAX-5070 Modbus/TCP coupler: its slots (ModuleSlotInfo) and address (ModuleIpAddrInfo) on
    /// one page, its network settings (address mode, IP address, subnet mask, gateway, set through
    /// the search port as a module's network page does) on the other.
    /// </summary>
    public class FormApax5070 : ApaxFormBase
    {
        private TreeNode m_node;
        private TreeView m_tree;
        private TabPage m_networkPage;
        public string ModuleIpAddrInfo;
        public string[] ModuleSlotInfo;

        public FormApax5070(string i_szDspFw, ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref TreeNode node, ref string[] slotInfo, ref TreeView tree)
            : this(ref statusBarMain, ref adamInfo, ref node, ref tree)
        {
            ModuleSlotInfo = slotInfo;
            ShowSlots(slotInfo);
            m_szDspFw = i_szDspFw;
        }

        public FormApax5070(ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref TreeNode node, ref TreeView tree)
            : base(statusBarMain, "APAX-5070", 5000)
        {
            m_node = node;
            m_tree = tree;
            m_szIP = IpOf(adamInfo);
            ModuleIpAddrInfo = m_szIP;
            lblInfo.Text = ReadInfo();
            TabControl tabs = new TabControl();
            tabs.SetBounds(12, 66, 620, 450);
            listViewChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            TabPage slotPage = new TabPage("Slots");
            Controls.Remove(listViewChannel);
            listViewChannel.Location = new Point(4, 4);
            slotPage.Controls.Add(listViewChannel);
            m_networkPage = new TabPage("Network");
            m_networkPage.Name = "tabPageNetwork";
            FormAdamTCPOther2 network = new FormAdamTCPOther2();
            network.TopLevel = false;
            network.FormBorderStyle = FormBorderStyle.None;
            network.Dock = DockStyle.Fill;
            network.AutoScroll = true;
            System.Collections.ArrayList list = new System.Collections.ArrayList { adamInfo };
            StatusStrip noStatus = null;
            network.ReInitialize(ref noStatus, ref tree, 0, ref list, null);
            m_networkPage.Controls.Add(network);
            network.Show();
            tabs.TabPages.AddRange(new TabPage[] { slotPage, m_networkPage });
            Controls.Add(tabs);
            ClientSize = new Size(640, 520);
        }

        /// <summary>A coupler found outside the local subnet: its network settings are shown only.</summary>
        public void DisableButtonsOnNetworkTab()
        {
            DisableButtons(m_networkPage);
        }

        private static void DisableButtons(Control parent)
        {
            foreach (Control ctl in parent.Controls)
            {
                if (ctl is ButtonBase)
                    ctl.Enabled = false;
                DisableButtons(ctl);
            }
        }
    }

    /// <summary>
    /// An APAX-5071/5072 coupler or an ADAM EtherNet/IP ("ADAM-6150EI") or PROFINET ("ADAM-6150PN")
    /// device, named from its device ID and hardware type as the search tree tells them apart.
    /// </summary>
    public class FormApax5072 : ApaxFormBase
    {
        public FormApax5072(string i_szDspFw, ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref TreeNode node, ref string[] slotInfo, ref TreeView tree, int[] i_iTimeout)
            : base(statusBarMain, (adamInfo.DeviceID[0] == 0x50 ? "APAX-" : "ADAM-") + adamInfo.DeviceID[0].ToString("X02") + adamInfo.DeviceID[1].ToString("X02")
                + (adamInfo.DeviceID[0] == 0x50 ? "" : adamInfo.HardwareType[0] == 0x45 && adamInfo.HardwareType[1] == 0x49 ? "EI" : "PN"), SocketModuleForm.ScanInterval(i_iTimeout))
        {
            m_szIP = IpOf(adamInfo);
            m_szDspFw = i_szDspFw;
            ShowSlots(slotInfo);
        }
    }

    /// <summary>
    /// One slot of an APAX coupler or local system, named after its module once the slot list is
    /// read ("APAX-5017 slot 0"); an analog input module's channels are shown in their range's
    /// format and unit (the coupler gives raw counts, scaled over the range; the local controller
    /// its values).
    /// </summary>
    public class ApaxSlotForm : ApaxFormBase
    {
        // Analog input modules, by model number.
        private static readonly string[] s_analogInputModules = { "5013", "5017", "5018" };

        public ApaxSlotForm()
        {
        }

        protected ApaxSlotForm(StatusStrip statusBar, string model, int slot, int interval)
            : base(statusBar, model, interval)
        {
            m_iSlot = slot;
        }

        protected override void ShowSlots(string[] slots)
        {
            base.ShowSlots(slots);
            if (slots == null || m_iSlot >= slots.Length || string.IsNullOrEmpty(slots[m_iSlot]))
                return;
            m_szModel = Text = lblTitle.Text = "APAX-" + slots[m_iSlot] + " slot " + m_iSlot.ToString();
            if (m_statusBarMain != null && m_statusBarMain.Items.Count > 0)
                m_statusBarMain.Items[0].Text = m_szModel + ":";
        }

        protected override string ValueText(int channel, float value)
        {
            byte code;
            if (Array.IndexOf(s_analogInputModules, SlotModel()) < 0 || !ReadRange(channel, out code))
                return base.ValueText(channel, value);
            if (adamModbus != null)
                value = AnalogInput.GetScaledValue(code, (ushort)value);
            return value.ToString(AnalogInput.GetFloatFormat(code), System.Globalization.CultureInfo.InvariantCulture) + " " + AnalogInput.GetUnitName(code);
        }

        protected override bool ReadRange(int channel, out byte code)
        {
            return adamModbus != null ? adamModbus.AnalogInput().GetInputRange(m_iSlot, channel, out code) : adamCtl.GetInputRange(m_iSlot, channel, out code);
        }
    }

    /// <summary>One I/O module behind a coupler (slot) read through the coupler's socket.</summary>
    public class FormApax5070IOModule : ApaxSlotForm
    {
        public FormApax5070IOModule(ref StatusStrip statusBarMain, ref AdamInformation adamInfo, ref AdamSocket adamSocket, byte i_bySlot, ref DataSet dsInfo, AdamType i_AdamType, int[] i_iTimeout)
            : base(statusBarMain, SerialModuleForm.ModelName(i_AdamType) + " slot " + i_bySlot.ToString(), i_bySlot, SocketModuleForm.ScanInterval(i_iTimeout))
        {
            adamModbus = adamSocket;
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

    public class FormApaxIOModule : ApaxSlotForm
    {
        public FormApaxIOModule(ref StatusStrip statusBarMain, int i_iInterval, ref AdamControl adamControl, byte i_bySlot, ref DataSet dsInfo)
            : base(statusBarMain, "APAX I/O slot " + i_bySlot.ToString(), i_bySlot, i_iInterval)
        {
            adamCtl = adamControl;
        }
    }

    /// <summary>Dialog showing the values of every slot of a local system or a coupler, refreshed every scan.</summary>
    public class FormApaxMonitor : ApaxFormBase
    {
        public FormApaxMonitor(ref AdamControl adamControl, int i_iInterval)
            : base(null, "APAX Monitor", i_iInterval)
        {
            adamCtl = adamControl;
            Init();
        }

        public FormApaxMonitor(ref AdamSocket adamSocket, int i_iInterval, ref AdamInformation adamInfo)
            : base(null, "APAX Monitor", i_iInterval)
        {
            adamModbus = adamSocket;
            m_szIP = IpOf(adamInfo);
            Init();
        }

        private string m_szNames;

        private void Init()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            listViewChannel.Columns[1].Text = "Values";
            listViewChannel.Columns[1].Width = 480;
            listViewChannel.Width = 616;
        }

        /// <summary>Each slot's module and its channels' values (empty slots left out), the slot list read anew.</summary>
        protected override string[] ReadValues()
        {
            if (!RefreshConfiguration(true))
                return null;
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>(), values = new System.Collections.Generic.List<string>();
            for (int slot = 0; slot < m_szSlots.Length; slot++)
            {
                float[] v;
                if (m_szSlots[slot] == null)
                    continue;
                if (!(adamModbus != null ? adamModbus.AnalogInput().GetValues(slot, SlotRegisters, out v) : adamCtl.GetValues(slot, out v)) || v == null)
                    return null;
                names.Add("Slot " + slot.ToString() + ": " + m_szSlots[slot]);
                values.Add(string.Join(" ", Array.ConvertAll(v, f => f.ToString(System.Globalization.CultureInfo.InvariantCulture))));
            }
            if (string.Join("|", names) != m_szNames)
                SetChannels(names.ToArray(), false);
            m_szNames = string.Join("|", names);
            return values.ToArray();
        }
    }

    /// <summary>
    /// Group configuration of a coupler: its slots' modules, each to be checked; Apply sends the
    /// chosen firmware file to every checked module through the coupler (the download readied with
    /// "$01DS" and the slot, the file sent as the module group configuration sends it, FormDownload2),
    /// and shows each module's result.
    /// </summary>
    public class FormApaxGroupConfig : Form
    {
        private readonly string m_szIP;
        private readonly ListView m_list = new ListView();
        private readonly TextBox m_txtFile = new TextBox();

        public FormApaxGroupConfig(string i_szIP, string[] i_szSlots)
        {
            m_szIP = i_szIP;
            Text = "Group Configuration - " + i_szIP;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 340);
            m_list.View = View.Details;
            m_list.CheckBoxes = true;
            m_list.FullRowSelect = true;
            m_list.Columns.Add("Slot", 60);
            m_list.Columns.Add("Module", 120);
            m_list.Columns.Add("Status", 200);
            m_list.SetBounds(12, 12, 396, 220);
            if (i_szSlots != null)
                for (int i = 0; i < i_szSlots.Length; i++)
                    if (i_szSlots[i] != null)
                        m_list.Items.Add(new ListViewItem(new[] { i.ToString(), i_szSlots[i], "" }) { Tag = i });
            Label lblFile = new Label();
            lblFile.Text = "Firmware file";
            lblFile.SetBounds(12, 246, 90, 20);
            m_txtFile.SetBounds(104, 242, 224, 24);
            Button btnBrowse = new Button();
            btnBrowse.Text = "Browse...";
            btnBrowse.SetBounds(334, 240, 74, 28);
            btnBrowse.Click += delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        m_txtFile.Text = dlg.FileName;
            };
            Button btnApply = new Button();
            btnApply.Text = "Apply";
            btnApply.SetBounds(224, 296, 90, 30);
            btnApply.Click += delegate { Apply(); };
            Button btnClose = new Button();
            btnClose.Text = "Close";
            btnClose.SetBounds(318, 296, 90, 30);
            btnClose.DialogResult = DialogResult.Cancel;
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { m_list, lblFile, m_txtFile, btnBrowse, btnApply, btnClose });
        }

        /// <summary>Sends the file to each checked module in turn, showing each one's result.</summary>
        private void Apply()
        {
            if (m_list.CheckedItems.Count == 0 || !System.IO.File.Exists(m_txtFile.Text))
            {
                MessageBox.Show("Please check a module and choose a firmware file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (ListViewItem item in m_list.CheckedItems)
            {
                bool done = false;
                string reply;
                AdamSocket socket = new AdamSocket(AdamType.Apax5070);
                if (socket.Connect(m_szIP, ProtocolType.Tcp, 502) && socket.AdamTransaction("$01DS" + item.Tag.ToString() + "\r", out reply))
                {
                    using (FormDownload2 download = new FormDownload2(m_szIP, true, m_txtFile.Text, 0))
                        download.UpgradeInfoToDevice(ref done, TransferMode.FileStream);
                }
                socket.Disconnect();
                item.SubItems[2].Text = done ? "Done" : "Failed";
                Application.DoEvents();
            }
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
