using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Page of a device configured through its own web pages: what the search learnt about it
    /// and a link that opens the device's page in the browser, and its network settings.
    /// </summary>
    public class FormAdamRESTfulEmbedHtml : NetworkDeviceForm
    {
        private LinkLabel linkWebPage;
        private ArrayList m_adamNetList;
        private bool m_bUnderFavoriteGroup;

        public FormAdamRESTfulEmbedHtml(ref StatusStrip statusBarMain, ref TreeView tree, ref ArrayList adamList, ref ArrayList adamNetList, int i_iIndex, bool i_bUnderFavoriteGroup)
        {
            AddNetworkSettings();
            m_adamNetList = adamNetList;
            m_bUnderFavoriteGroup = i_bUnderFavoriteGroup;
            ReInitialize(ref statusBarMain, ref tree, i_iIndex, ref adamList, null);
            linkWebPage = new LinkLabel();
            linkWebPage.SetBounds(12, 312, 480, 24);
            AdamInformation info = (adamList != null && i_iIndex >= 0 && i_iIndex < adamList.Count) ? adamList[i_iIndex] as AdamInformation : null;
            if (info != null && info.IP != null && info.IP.Length >= 4)
                linkWebPage.Text = string.Format("http://{0}.{1}.{2}.{3}/", info.IP[0], info.IP[1], info.IP[2], info.IP[3]);
            linkWebPage.LinkClicked += new LinkLabelLinkClickedEventHandler(linkWebPage_LinkClicked);
            Controls.Add(linkWebPage);
        }

        private void linkWebPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Tool.OpenPage(linkWebPage.Text);
            }
            catch
            {
                MessageBox.Show("Unable to open link that was clicked.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }

    /// <summary>Page of a WISE wireless module found outside the local subnet, and its network settings.</summary>
    public class FormWiseUDPOther : NetworkDeviceForm
    {
        public FormWiseUDPOther(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, int[] i_iTimeout)
        {
            AddNetworkSettings();
            ReInitialize(ref statusBarMain, ref tree, i_iIndex, ref adamList, i_iTimeout);
        }
    }

    /// <summary>AMAX RFID (5169) device page.</summary>
    public class Form5169 : NetworkDeviceForm
    {
        public Form5169(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, int[] i_iTimeout)
        {
            ReInitialize(ref statusBarMain, ref tree, i_iIndex, ref adamList, ref adamUDP, i_iTimeout);
        }
    }

    /// <summary>Page of the serial root: what the serial branch of the tree holds and how to search it.</summary>
    public class Form4k5k : Form
    {
        public Form4k5k()
        {
            BackColor = SystemColors.Control;
            Label label = new Label();
            label.SetBounds(12, 12, 600, 120);
            label.Text = "Serial (RS-485) modules: ADAM-4000, ADAM-5000 and ADAM-500 series." + Environment.NewLine + Environment.NewLine +
                "Select a COM port below to set its baud rate, data format and scan time, then search it for modules " +
                "(right click - Search Device). Found modules are listed under the port by address.";
            Controls.Add(label);
        }
    }
}
