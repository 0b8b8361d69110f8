/*
 * Builds the alarm page of one AI channel and sends every change through a FormCloudAlarmChPres
 * made for that channel. An AlarmPanel supplies the same set of controls for the high alarm and
 * for the low alarm, and their handlers differ only in which presenter setters they call. The
 * presenter sends back readings, range, alarm states, modes, limits and DO mappings through the
 * public Refresh methods, which update labels and editors inside OnUi. Each DO combo keeps
 * NoDoMapping at index 0, so an item index and its DO channel differ by one throughout.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamMqttClientHelper;

namespace Advantech.Cloud.CloudIoPage.Cloud6x17Series
{
    /// <summary>
    /// Alarm page of one AI channel of a cloud AI module: the reading, and for the high and the low
    /// alarm its state, enable, mode, limit, latch clear and the DO channel it drives. The
    /// presenter is made here and disposed when the page closes.
    /// </summary>
    public class FormCloudAlarmChView : CloudIoViewForm, IFormCloudAlarmChView
    {
        /// <summary>
        /// Always the first item of each DO combo, so index 0 means no DO drives the alarm.
        /// </summary>
        private const string NoDoMapping = "None";

        private StatusStrip m_statusBarMain;
        private FormCloudAlarmChPres m_presenter;

        private Label labelValue;
        private Label labelRange;
        private AlarmPanel m_high;
        private AlarmPanel m_low;

        /// <summary>
        /// The controls of one alarm (high or low).
        /// </summary>
        private class AlarmPanel
        {
            public Label State = new Label { AutoSize = true, Text = "----" };
            public CheckBox Enable = new CheckBox { Text = "Enabled", AutoSize = true };
            public ComboBox Mode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
            public TextBox Limit = new TextBox { Width = 70 };
            public Button Apply = new Button { Text = "Apply", AutoSize = true };
            public Button ClearLatch = new Button { Text = "Clear latch", AutoSize = true };
            public ComboBox Do = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 70 };
            public Button ApplyDo = new Button { Text = "Apply DO mapping", AutoSize = true };

            /// <summary>
            /// Must run before the Mode and Do combos are read, because it fills them. Mode gets
            /// Momentary then Latch, and ApplyAlarm casts the combo index straight to AlarmMode,
            /// which matches only when those members are 0 and 1. Do lists "None" and then DO 0 to
            /// doCount - 1; for example, doCount 2 gives None, DO 0, DO 1.
            /// </summary>
            public FlowLayoutPanel Build(string title, int doCount)
            {
                Mode.Items.Add(AlarmMode.Momentary.ToString());
                Mode.Items.Add(AlarmMode.Latch.ToString());
                Mode.SelectedIndex = 0;
                Do.Items.Add(NoDoMapping);
                for (int i = 0; i < doCount; i++)
                {
                    Do.Items.Add("DO " + i);
                }
                Do.SelectedIndex = 0;
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70 };
                panel.Controls.AddRange(new Control[] { new Label { Text = title, AutoSize = true }, State, Enable, Mode,
                    new Label { Text = "Limit:", AutoSize = true }, Limit, Apply, ClearLatch, Do, ApplyDo });
                return panel;
            }
        }

        public FormCloudAlarmChView(MqttDeviceInfo deviceInfo, ref StatusStrip statusBarMain, int iCh)
        {
            m_statusBarMain = statusBarMain;
            InitializeComponent(deviceInfo, iCh);
            m_presenter = new FormCloudAlarmChPres(this, deviceInfo, iCh);
            FormClosed += (sender, e) => m_presenter.Dispose();
        }

        /// <summary>
        /// Top-docked controls added later sit higher, so from the top the page reads value, range,
        /// high alarm, low alarm.
        /// </summary>
        private void InitializeComponent(MqttDeviceInfo deviceInfo, int iCh)
        {
            Text = deviceInfo.UserDefinedName + " AI[" + iCh + "] alarm setting";
            Size = new Size(720, 300);
            labelValue = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(Font.FontFamily, 14f), Text = "----" };
            labelRange = new Label { Dock = DockStyle.Top, Height = 24 };
            m_high = new AlarmPanel();
            m_low = new AlarmPanel();
            m_high.Apply.Click += (sender, e) => ApplyAlarm(m_high, true);
            m_low.Apply.Click += (sender, e) => ApplyAlarm(m_low, false);
            m_high.ClearLatch.Click += (sender, e) => Report(m_presenter.SetHighAlarmLatchClear(), "Clear high alarm latch failed!");
            m_low.ClearLatch.Click += (sender, e) => Report(m_presenter.SetLowAlarmLatchClear(), "Clear low alarm latch failed!");
            m_high.ApplyDo.Click += (sender, e) => ApplyDoMapping(m_high, AlarmFunction.HighAlarm);
            m_low.ApplyDo.Click += (sender, e) => ApplyDoMapping(m_low, AlarmFunction.LowAlarm);

            Controls.Add(m_low.Build("Low alarm:", deviceInfo.Profile.DOn));
            Controls.Add(m_high.Build("High alarm:", deviceInfo.Profile.DOn));
            Controls.Add(labelRange);
            Controls.Add(labelValue);
        }

        private void ApplyAlarm(AlarmPanel alarm, bool isHigh)
        {
            float limit;
            // Parsed with the current culture, as the limit Refresh methods format it, so a shown
            // limit parses back unchanged.
            if (!float.TryParse(alarm.Limit.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out limit))
            {
                ShowMessage(true, "Invalid alarm limit!");
                return;
            }
            AlarmMode mode = (AlarmMode)alarm.Mode.SelectedIndex;
            if (isHigh)
            {
                // Because of &&, the limit is written only after the mode write succeeds, and a
                // failure in either gives the same message.
                Report(m_presenter.SetHighAlarmMode(alarm.Enable.Checked, mode) && m_presenter.SetHighAlarmLimit(limit), "Set high alarm failed!");
            }
            else
            {
                Report(m_presenter.SetLowAlarmMode(alarm.Enable.Checked, mode) && m_presenter.SetLowAlarmLimit(limit), "Set low alarm failed!");
            }
        }

        /// <summary>
        /// "None" releases the DO that drives this alarm.
        /// </summary>
        private void ApplyDoMapping(AlarmPanel alarm, AlarmFunction alarmFunction)
        {
            // "None" at index 0 gives -1, which is sent with the enable flag false; DO 1, at index
            // 2, gives 1.
            int doChannel = alarm.Do.SelectedIndex - 1;
            bool isConflict = false;
            bool result = m_presenter.SetDoMapping(doChannel, alarmFunction, doChannel >= 0, ref isConflict);
            // A conflict replaces the generic failure message, so the result is not reported in
            // that case.
            if (isConflict)
            {
                ShowMessage(true, "DO " + doChannel + " is already driven by another alarm!");
                return;
            }
            Report(result, "Set DO mapping failed!");
        }

        private void Report(bool result, string failMessage)
        {
            if (!result)
            {
                ShowMessage(true, failMessage);
            }
        }

        public void RefreshChannelValue(ushort range, float value)
        {
            OnUi(() => labelValue.Text = value.ToString("0.000"));
        }

        public void RefreshChannelValue(ushort range, ushort rawValue)
        {
            // Scales the raw register for the range, then shows it like a float reading.
            RefreshChannelValue(range, AnalogInput.GetScaledValue(range, rawValue));
        }

        public void RefreshRange(ushort range)
        {
            OnUi(() => labelRange.Text = "Range: " + AnalogInput.GetRangeName(range));
        }

        public void RefreshHighAlarmLimit(float limit)
        {
            OnUi(() => m_high.Limit.Text = limit.ToString());
        }

        public void RefreshLowAlarmLimit(float limit)
        {
            OnUi(() => m_low.Limit.Text = limit.ToString());
        }

        public void RefreshHighAlarmMode(bool enabled, int alarmMode)
        {
            RefreshAlarmMode(m_high, enabled, alarmMode);
        }

        public void RefreshLowAlarmMode(bool enabled, int alarmMode)
        {
            RefreshAlarmMode(m_low, enabled, alarmMode);
        }

        private void RefreshAlarmMode(AlarmPanel alarm, bool enabled, int alarmMode)
        {
            OnUi(() =>
            {
                alarm.Enable.Checked = enabled;
                // A mode outside the two listed items leaves the selection unchanged, while the
                // enable box is still updated.
                if (alarmMode >= 0 && alarmMode < alarm.Mode.Items.Count)
                {
                    alarm.Mode.SelectedIndex = alarmMode;
                }
            });
        }

        public void RefreshChannelEnabled(bool enabled)
        {
            // A disabled channel keeps its last reading, shown in gray.
            OnUi(() => labelValue.ForeColor = enabled ? SystemColors.ControlText : SystemColors.GrayText);
        }

        public void RefreshHighAlarmMapping(bool mapped, int doChannel)
        {
            RefreshAlarmMapping(m_high, mapped, doChannel);
        }

        public void RefreshLowAlarmMapping(bool mapped, int doChannel)
        {
            RefreshAlarmMapping(m_low, mapped, doChannel);
        }

        /// <summary>
        /// An unmapped report clears the selection only when it names the DO that is shown.
        /// </summary>
        private void RefreshAlarmMapping(AlarmPanel alarm, bool mapped, int doChannel)
        {
            OnUi(() =>
            {
                if (mapped)
                {
                    // The DO sits one item below its number, so DO 2 is item 3.
                    alarm.Do.SelectedIndex = doChannel + 1;
                }
                else if (alarm.Do.SelectedIndex == doChannel + 1)
                {
                    alarm.Do.SelectedIndex = 0;
                }
            });
        }

        public void SetAiChannelNotUpdatedState(int channel)
        {
            // Stays until the next RefreshChannelValue replaces it.
            OnUi(() => labelValue.Text = "Updating...");
        }

        public void RefreshHighAlarmStatus(bool alarmOn)
        {
            OnUi(() => m_high.State.Text = alarmOn ? "ON" : "OFF");
        }

        public void RefreshLowAlarmStatus(bool alarmOn)
        {
            OnUi(() => m_low.State.Text = alarmOn ? "ON" : "OFF");
        }
    }
}
