using System;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The alarm of one channel, shown in the channel alarm windows beside the channel's value: its
    /// state ("HighOn", "LowOn", "HighOn &amp; LowOn" or "*****", as the slot windows show it, read every
    /// scan), and the mode and limit of its high and low alarm, read when the window opens and set
    /// with Apply; Clear latch resets a latched alarm. All through the module's alarm commands
    /// (slot 0 on a module without slots).
    /// </summary>
    public class ChannelAlarmPanel : Panel
    {
        private readonly Alarm m_alarm;
        private readonly int m_iSlot, m_iCh;
        private readonly Action<string> m_status;
        private Label lblState;
        private ComboBox cbxHighMode, cbxLowMode;
        private TextBox txtHighLimit, txtLowLimit;

        public ChannelAlarmPanel(Alarm alarm, int slot, int channel, Action<string> status)
        {
            m_alarm = alarm;
            m_iSlot = slot;
            m_iCh = channel;
            m_status = status;
            lblState = new Label();
            lblState.UseMnemonic = false;   // shows the "&" of "HighOn & LowOn"
            cbxHighMode = ModeBox();
            cbxLowMode = ModeBox();
            txtHighLimit = new TextBox();
            txtLowLimit = new TextBox();
            Button btnApply = new Button();
            btnApply.Text = "Apply alarm";
            btnApply.Click += new EventHandler(btnApply_Click);
            Button btnClearLatch = new Button();
            btnClearLatch.Text = "Clear latch";
            btnClearLatch.Click += new EventHandler(btnClearLatch_Click);
            Control[] rows = { lblState, cbxHighMode, txtHighLimit, cbxLowMode, txtLowLimit, btnApply, btnClearLatch };
            string[] names = { "Alarm", "High mode", "High limit", "Low mode", "Low limit", "", "" };
            ModuleFormBase.AddRows(this, rows, names);
        }

        private static ComboBox ModeBox()
        {
            ComboBox box = ModuleFormBase.DropDownList();
            box.Items.AddRange(Enum.GetNames(typeof(Adam_AlarmMode)));
            return box;
        }

        /// <summary>Reads the modes and limits from the module.</summary>
        public bool RefreshSettings()
        {
            Adam_AlarmMode high, low;
            float highLimit, lowLimit;
            if (!m_alarm.GetMode(m_iSlot, m_iCh, out high, out low) || !m_alarm.GetLimit(m_iSlot, m_iCh, out highLimit, out lowLimit))
                return false;
            cbxHighMode.SelectedIndex = (int)high;
            cbxLowMode.SelectedIndex = (int)low;
            txtHighLimit.Text = highLimit.ToString(CultureInfo.InvariantCulture);
            txtLowLimit.Text = lowLimit.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>Reads the alarm state from the module.</summary>
        public bool RefreshState()
        {
            bool high, low;
            if (!m_alarm.GetStatus(m_iSlot, m_iCh, out high, out low))
                return false;
            lblState.Text = high && low ? "HighOn & LowOn" : high ? "HighOn" : low ? "LowOn" : "*****";
            return true;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            float high, low;
            bool ok = float.TryParse(txtHighLimit.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out high)
                && float.TryParse(txtLowLimit.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out low)
                && cbxHighMode.SelectedIndex >= 0 && cbxLowMode.SelectedIndex >= 0
                && m_alarm.SetLimit(m_iSlot, m_iCh, high, low)
                && m_alarm.SetMode(m_iSlot, m_iCh, (Adam_AlarmMode)cbxHighMode.SelectedIndex, (Adam_AlarmMode)cbxLowMode.SelectedIndex);
            m_status(ok && RefreshSettings() && RefreshState() ? "Set alarm done" : "Set alarm failed");
        }

        private void btnClearLatch_Click(object sender, EventArgs e)
        {
            m_status(m_alarm.SetLatchClear(m_iSlot * 8 + m_iCh) && RefreshState() ? "Clear latch done" : "SetLatchClear() failed");
        }
    }
}
