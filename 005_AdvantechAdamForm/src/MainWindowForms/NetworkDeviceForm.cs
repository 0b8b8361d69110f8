using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Page of an Ethernet device found by the search that has no page of its own (outside the
    /// local subnet, another product, reached by web page only): what the search learnt about it
    /// (address, MAC, name, firmware) and, when a UDP socket is given, its module name and
    /// firmware read from the device. NetworkSettingChanged tells the main window, with the
    /// device's MAC, to search again after the device's network settings changed.
    /// </summary>
    public class NetworkDeviceForm : Form
    {
        public delegate void EventHandler_NetworkSettingChanged(byte[] byMac);
        public event EventHandler_NetworkSettingChanged NetworkSettingChanged;

        protected StatusStrip m_statusBarMain;
        protected TreeView m_tree;
        protected ArrayList m_adamList;
        protected AdamSocket adamUDP;
        protected int m_iIndex;
        protected int[] m_iTimeout;
        protected Label lblTitle;
        protected ListView listViewInfo;

        public NetworkDeviceForm()
        {
            BackColor = SystemColors.Control;
            ClientSize = new Size(640, 480);
            lblTitle = new Label();
            lblTitle.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            lblTitle.SetBounds(12, 8, 600, 30);
            listViewInfo = new ListView();
            listViewInfo.View = View.Details;
            listViewInfo.FullRowSelect = true;
            listViewInfo.GridLines = true;
            listViewInfo.Columns.Add("Item", 160);
            listViewInfo.Columns.Add("Value", 300);
            listViewInfo.SetBounds(12, 44, 480, 260);
            Controls.AddRange(new Control[] { lblTitle, listViewInfo });
        }

        public void ReInitialize(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket i_adamUDP, int[] i_iTimeout)
        {
            adamUDP = i_adamUDP;
            ReInitialize(ref statusBarMain, ref tree, i_iIndex, ref adamList, i_iTimeout);
        }

        public void ReInitialize(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, int[] i_iTimeout)
        {
            m_statusBarMain = statusBarMain;
            m_tree = tree;
            m_iIndex = i_iIndex;
            m_adamList = adamList;
            m_iTimeout = i_iTimeout;
            ShowInformation();
        }

        /// <summary>Rows of what is known about the device, the search's answer first.</summary>
        protected void ShowInformation()
        {
            listViewInfo.Items.Clear();
            AdamInformation info = (m_adamList != null && m_iIndex >= 0 && m_iIndex < m_adamList.Count) ? m_adamList[m_iIndex] as AdamInformation : null;
            if (info != null)
            {
                AddRow("IP address", info.IP != null && info.IP.Length >= 4 ? string.Format("{0}.{1}.{2}.{3}", info.IP[0], info.IP[1], info.IP[2], info.IP[3]) : "");
                AddRow("MAC address", info.Mac != null ? BitConverter.ToString(info.Mac) : "");
                AddRow("Device name", Convert.ToString(info.DeviceName));
                AddRow("Firmware", VersionText(info.FwVer));
                AddRow("Type", info.Type.ToString());
                lblTitle.Text = Convert.ToString(info.DeviceName);
            }
            string value;
            if (adamUDP != null && adamUDP.Configuration().GetModuleName(out value))
                AddRow("Module name", value);
            if (adamUDP != null && adamUDP.Configuration().GetFirmwareVer(out value))
                AddRow("Module firmware", value);
            if (m_statusBarMain != null && m_statusBarMain.Items.Count > 0)
                m_statusBarMain.Items[0].Text = lblTitle.Text + ":";
        }

        /// <summary>A version kept as bytes { major, minor } reads "major.minor"; anything else as its text.</summary>
        public static string VersionText(object version)
        {
            byte[] bytes = version as byte[];
            if (bytes != null)
                return bytes.Length >= 2 ? bytes[1].ToString("X") + "." + bytes[0].ToString("X2") : BitConverter.ToString(bytes);   // [minor, major], as the program reads FwVer[1]
            return Convert.ToString(version);
        }

        protected void AddRow(string item, string value)
        {
            listViewInfo.Items.Add(new ListViewItem(new string[] { item, value }));
        }

        /// <summary>Tells the main window the device's network settings changed.</summary>
        protected void OnNetworkSettingChanged(byte[] byMac)
        {
            if (NetworkSettingChanged != null)
                NetworkSettingChanged(byMac);
        }
    }

    public class FormAdamTCPOther : NetworkDeviceForm
    {
    }

    public class FormAdamTCPOther2 : NetworkDeviceForm
    {
    }

    public class FormAdamTCPOther3 : NetworkDeviceForm
    {
    }

    public class FormAdamTCPLocalSimple : NetworkDeviceForm
    {
    }
}
