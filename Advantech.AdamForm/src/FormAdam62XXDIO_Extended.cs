using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Graph;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The AMAT-6268-18 (18 DI, 18 relays): the 62XX digital I/O window, whose channel page holds
    /// 18 channels (here the inputs), extended by a page of the relay outputs, each switched at its
    /// coil from the "DO status" base of the module's address table.
    /// </summary>
    public class FormAdam62XXDIO_Extended : FormAdam62XXDIO
    {
        private readonly AdamSocket m_modbus;
        private readonly int m_iDiTotal, m_iDoStart;
        private readonly AdamLight[] m_lights;
        private readonly TabControl m_tabs;
        private readonly Timer m_timer = new Timer();

        public FormAdam62XXDIO_Extended(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szXmlContent, TlsServer tlsServer)
            : base(ref statusBarMain, ref tree, i_iIndex, ref adamList, ref adamUDP, ref adamModbus, i_Adam6000Type, i_iTimeout, i_szXmlContent, tlsServer)
        {
            m_modbus = adamModbus;
            m_iDiTotal = DigitalInput.GetChannelTotal(i_Adam6000Type);
            UtClass.GetFlexibleModbusAddressInfo(i_szXmlContent, "ref0x", "DO status", FlexibleModbusAddr_QueryType.Base, out m_iDoStart);
            m_lights = new AdamLight[DigitalOutput.GetChannelTotal(i_Adam6000Type)];
            TabPage page = new TabPage("Relay");
            page.Name = "tabPageRelay";
            for (int i = 0; i < m_lights.Length; i++)
            {
                // the channel page's grid: six rows of three columns
                Panel panel = new Panel();
                panel.BackColor = Color.SkyBlue;
                panel.SetBounds(8 + 176 * (i / 6), 8 + 40 * (i % 6), 176, 40);
                Button button = new Button();
                button.BackColor = SystemColors.Control;
                button.SetBounds(8, 8, 56, 24);
                button.Text = "Relay " + i.ToString();
                int ch = i;
                button.Click += (s, e) => SwitchRelay(ch);
                m_lights[i] = new AdamLight();
                m_lights[i].SetBounds(72, 8, 24, 24);
                m_lights[i].LightOnColor = Color.Yellow;
                m_lights[i].LightOffColor = Color.LightGray;
                panel.Controls.AddRange(new Control[] { button, m_lights[i] });
                page.Controls.Add(panel);
            }
            m_tabs = (TabControl)Controls.Find("tabControlChannel", true)[0];
            m_tabs.TabPages.Insert(1, page);
            ListView modbus = (ListView)Controls.Find("listViewModbus", true)[0];
            for (int i = 0; i < m_lights.Length && m_iDiTotal + i < modbus.Items.Count; i++)
                modbus.Items[m_iDiTotal + i].SubItems[3].Text = "Relay " + i.ToString();
            m_timer.Interval = SocketModuleForm.ScanInterval(i_iTimeout);
            m_timer.Tick += (s, e) => RefreshRelays();
        }

        /// <summary>Lays the inputs out on the channel page before the window's own Load handler reads them.</summary>
        protected override void OnLoad(EventArgs e)
        {
            InitAdam60XX();
            base.OnLoad(e);
            RefreshRelays();
            m_timer.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            m_timer.Stop();
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_timer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Reads the relays while their page shows.</summary>
        private void RefreshRelays()
        {
            bool[] values;
            if (m_tabs.SelectedIndex == 1 && m_modbus.Modbus().ReadCoilStatus(m_iDoStart, m_lights.Length, out values))
                for (int i = 0; i < m_lights.Length; i++)
                    m_lights[i].Value = values[i];
        }

        /// <summary>Switches one relay to the other state, as the channel page's buttons do.</summary>
        private void SwitchRelay(int ch)
        {
            if (m_modbus.Modbus().ForceSingleCoil(m_iDoStart + ch, !m_lights[ch].Value))
                m_lights[ch].Value = !m_lights[ch].Value;
            else
                MessageBox.Show("Set digital output failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
