/*
 * Builds a read-only status panel for a power module. The constructor builds the current box and
 * two voltage boxes. The DI lamps are added later by InitialDiLed, once the channel count is
 * known. The Set... methods write values and turn them red when a flag is raised, and SetDiStatus
 * lights the lamps by position.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Power module status: the output current and the two input voltages with their over and
    /// under flags (shown in red), and one lamp per DI status bit.
    /// </summary>
    public class SettingAmaxPower : UserControl, ISettingAmaxPower
    {
        private readonly TextBox txtCurrent;
        /// <summary>
        /// Fixed at two inputs; SetVoltageInfo ignores any other channel number.
        /// </summary>
        private readonly TextBox[] txtVoltage = new TextBox[2];
        private readonly GroupBox grpDi;
        /// <summary>
        /// The lamps are kept in DI order, and SetDiStatus indexes them by the same position.
        /// </summary>
        private readonly List<Label> m_diLeds = new List<Label>();
        private readonly SettingLayout m_layout;

        public SettingAmaxPower()
        {
            Dock = DockStyle.Fill;
            m_layout = new SettingLayout(this);
            GroupBox grpPower = m_layout.Group("Power");
            txtCurrent = m_layout.Text(grpPower, "Current", 100);
            txtCurrent.ReadOnly = true;
            m_layout.Break(grpPower);
            for (int i = 0; i < txtVoltage.Length; i++)
            {
                txtVoltage[i] = m_layout.Text(grpPower, string.Format("Voltage {0}", i + 1), 100);
                txtVoltage[i].ReadOnly = true;
                m_layout.Break(grpPower);
            }
            grpDi = m_layout.Group("DI Status");
        }

        private static void ShowValue(TextBox textBox, string value, bool isAbnormal)
        {
            textBox.Text = value;
            textBox.ForeColor = isAbnormal ? Color.Red : SystemColors.WindowText;
        }

        public void InitialDiLed(uint channelCount)
        {
            // Each call appends lamps without removing old ones. Calling it twice with 4 gives 8
            // lamps, labelled DI0 to DI3 twice.
            for (int i = 0; i < channelCount; i++)
            {
                Label led = m_layout.Label(grpDi, string.Format("DI{0}", i));
                led.BorderStyle = BorderStyle.FixedSingle;
                led.BackColor = Color.Gray;
                led.Padding = new Padding(4);
                m_diLeds.Add(led);
            }
        }

        public void SetCurrentInfo(string current, bool overCurrent)
        {
            ShowValue(txtCurrent, current, overCurrent);
        }

        public void SetVoltageInfo(int channel, string volt, bool overVoltage, bool underVoltage)
        {
            // Only channels 0 and 1 are shown; 2 or -1 are dropped silently. Either flag turns the
            // text red.
            if (channel >= 0 && channel < txtVoltage.Length)
                ShowValue(txtVoltage[channel], volt, overVoltage || underVoltage);
        }

        public void SetDiStatus(bool[] status)
        {
            // Stops at the shorter of the two. With 8 status bits and 4 lamps, only the first 4
            // change, and with fewer bits the extra lamps keep their colour. Lime means on and
            // gray means off.
            for (int i = 0; i < status.Length && i < m_diLeds.Count; i++)
                m_diLeds[i].BackColor = status[i] ? Color.Lime : Color.Gray;
        }
    }
}
