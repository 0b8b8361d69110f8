/*
 * Shows a fixed-size table of alarms and passes every user action to the presenter as an event:
 * the point buttons raise InputDevice or OutputDevice, edits of value cells raise InputValue or
 * OutputValue, Reset and the top buttons raise their own events, and the timer raises TimerTick.
 * The presenter fills the table through InitialAlarmTable, UpdateAlarmTable and
 * UpdateIOButtonInfo, and reads it back with GetAllAlarmSetting, which parses the point texts this
 * class writes. A number format stored beside the grid for each value cell decides how each
 * trigger and action value is shown, and it is applied again whenever a value is rewritten.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Advantech.AmaxLib;

namespace Advantech.AmaxForm.ConfigPages.Alarm
{
    /// <summary>
    /// The alarm table: one row per alarm with its enable flag, condition, input point ("G1 / S3:
    /// name / CH0") and trigger value, output point and action value, status lamp and reset
    /// button; plus the topology status, the update/record/save/load buttons and the poll timer.
    /// </summary>
    public class AlarmView : UserControl, IAlarmView
    {
        public delegate void EventHandler_InputDevice(string info, int rowIndex, int columnIndex);
        public delegate void EventHandler_OutputDevice(string info, int rowIndex, int columnIndex);
        public delegate void EventHandler_InputValue(string info, string value, int rowIndex, int columnIndex);
        public delegate void EventHandler_OutputValue(string info, string value, int rowIndex, int columnIndex);

        public event EventHandler_InputDevice InputDevice;
        public event EventHandler_OutputDevice OutputDevice;
        public event EventHandler_InputValue InputValue;
        public event EventHandler_OutputValue OutputValue;
        public event EventHandler<int> ResetSingleAlarm;
        public event EventHandler UpdateTopology;
        public event EventHandler ShowDevicesRecord;
        public event EventHandler SaveAlarmSetting;
        public event EventHandler LoadAlarmSetting;
        public event EventHandler TimerTick;

        /// <summary>
        /// Column indexes follow the order in which the constructor adds the columns. Each value
        /// column must sit right after its point column because UpdateIOButtonInfo adds one to
        /// reach it.
        /// </summary>
        private const int ColEnable = 1, ColType = 2, ColInput = 3, ColInputValue = 4, ColOutput = 5, ColOutputValue = 6, ColStatus = 7, ColReset = 8;
        /// <summary>
        /// A condition's index is its position here: 0 is Low and 1 is High.
        /// </summary>
        private static readonly string[] AlarmTypes = { "Low", "High" };

        private readonly DataGridView gridAlarm = new DataGridView();
        private readonly Label lblTopology = new Label();
        private readonly Label lblMessage = new Label();
        private readonly Timer timerAlarm = new Timer();
        /// <summary>
        /// Number format for each value cell, keyed by Point(column, row); cells without an entry
        /// use "0".
        /// </summary>
        private readonly Dictionary<Point, string> m_valueFormats = new Dictionary<Point, string>();

        public AlarmView()
        {
            Dock = DockStyle.Fill;
            var panelTop = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            // The lambda reads the event only when the button is clicked, so handlers subscribed
            // after construction are still called.
            AddButton(panelTop, "Update Topology", () => UpdateTopology);
            AddButton(panelTop, "Device Record", () => ShowDevicesRecord);
            AddButton(panelTop, "Save", () => SaveAlarmSetting);
            AddButton(panelTop, "Load", () => LoadAlarmSetting);
            lblTopology.AutoSize = true;
            lblTopology.Margin = new Padding(10, 8, 3, 3);
            panelTop.Controls.Add(lblTopology);
            lblMessage.Dock = DockStyle.Bottom;

            gridAlarm.Dock = DockStyle.Fill;
            gridAlarm.AllowUserToAddRows = false;
            gridAlarm.RowHeadersVisible = false;
            gridAlarm.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridAlarm.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "No.", ReadOnly = true, FillWeight = 30 });
            gridAlarm.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Enable", FillWeight = 40 });
            var typeColumn = new DataGridViewComboBoxColumn { HeaderText = "Condition", FillWeight = 50 };
            typeColumn.Items.AddRange(AlarmTypes);
            gridAlarm.Columns.Add(typeColumn);
            gridAlarm.Columns.Add(new DataGridViewButtonColumn { HeaderText = "Input" });
            gridAlarm.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Trigger Value", FillWeight = 60 });
            gridAlarm.Columns.Add(new DataGridViewButtonColumn { HeaderText = "Output" });
            gridAlarm.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Action Value", FillWeight = 60 });
            gridAlarm.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Status", ReadOnly = true, FillWeight = 40 });
            gridAlarm.Columns.Add(new DataGridViewButtonColumn { HeaderText = "Reset", Text = "Reset", UseColumnTextForButtonValue = true, FillWeight = 40 });
            gridAlarm.CellContentClick += gridAlarm_CellContentClick;
            gridAlarm.CellEndEdit += gridAlarm_CellEndEdit;

            timerAlarm.Tick += (s, e) => { if (TimerTick != null) TimerTick(this, e); };

            // The Fill grid is added before the docked panel and label, so WinForms docks those
            // first and the grid takes the space that is left.
            Controls.Add(gridAlarm);
            Controls.Add(panelTop);
            Controls.Add(lblMessage);
        }

        private void AddButton(FlowLayoutPanel panel, string text, Func<EventHandler> handler)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => { EventHandler h = handler(); if (h != null) h(this, EventArgs.Empty); };
            panel.Controls.Add(button);
        }

        private void gridAlarm_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with row -1.
            if (e.RowIndex < 0)
                return;
            // For the point columns, the button text is the point shown, e.g. "G1 / S3: name /
            // CH0", so the presenter gets the current choice.
            string info = Convert.ToString(gridAlarm[e.ColumnIndex, e.RowIndex].Value);
            if (e.ColumnIndex == ColInput && InputDevice != null)
                InputDevice(info, e.RowIndex, e.ColumnIndex);
            else if (e.ColumnIndex == ColOutput && OutputDevice != null)
                OutputDevice(info, e.RowIndex, e.ColumnIndex);
            else if (e.ColumnIndex == ColReset && ResetSingleAlarm != null)
                ResetSingleAlarm(this, e.RowIndex);
        }

        private void gridAlarm_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The point text of the same row goes along with the edited value, so the handler
            // knows which point the value belongs to.
            string value = Convert.ToString(gridAlarm[e.ColumnIndex, e.RowIndex].Value);
            if (e.ColumnIndex == ColInputValue && InputValue != null)
                InputValue(Convert.ToString(gridAlarm[ColInput, e.RowIndex].Value), value, e.RowIndex, e.ColumnIndex);
            else if (e.ColumnIndex == ColOutputValue && OutputValue != null)
                OutputValue(Convert.ToString(gridAlarm[ColOutput, e.RowIndex].Value), value, e.RowIndex, e.ColumnIndex);
        }

        private static string PointText(object deviceInfo)
        {
            if (deviceInfo == null)
                return "";
            // The channel is always shown as CH0, and the slot name is written as given.
            var info = (AlarmDeviceInfo)deviceInfo;
            return string.Format("G{0} / {1} / CH0", info.groupId, info.slotName);
        }

        private static string PointText(int groupId, int slot, string slotName, int channel)
        {
            // An empty slot name is replaced by "S<slot>:", e.g. (2, 3, "", 1) gives "G2 / S3: /
            // CH1", which ParsePoint still reads as slot 3.
            return string.Format("G{0} / {1} / CH{2}", groupId, string.IsNullOrEmpty(slotName) ? "S" + slot + ":" : slotName, channel);
        }

        private void SetFormat(int rowIndex, int valueColumn, string valueFormat)
        {
            // An empty or null format becomes "0", which shows 12.7 as "13".
            m_valueFormats[new Point(valueColumn, rowIndex)] = string.IsNullOrEmpty(valueFormat) ? "0" : valueFormat;
        }

        private string GetFormat(int rowIndex, int valueColumn)
        {
            string format;
            return m_valueFormats.TryGetValue(new Point(valueColumn, rowIndex), out format) ? format : "0";
        }

        private void ResetRow(int row, object inputInfo, object outputInfo)
        {
            // The number column shows the zero-based row index.
            gridAlarm[0, row].Value = row;
            gridAlarm[ColEnable, row].Value = false;
            gridAlarm[ColType, row].Value = AlarmTypes[0];
            gridAlarm[ColInput, row].Value = PointText(inputInfo);
            gridAlarm[ColOutput, row].Value = PointText(outputInfo);
            // Formats are stored before the value cells are written, because those cells are
            // formatted with them.
            SetFormat(row, ColInputValue, inputInfo == null ? "0" : ((AlarmDeviceInfo)inputInfo).valueFormat);
            SetFormat(row, ColOutputValue, outputInfo == null ? "0" : ((AlarmDeviceInfo)outputInfo).valueFormat);
            gridAlarm[ColInputValue, row].Value = 0.0.ToString(GetFormat(row, ColInputValue));
            gridAlarm[ColOutputValue, row].Value = 0.0.ToString(GetFormat(row, ColOutputValue));
            gridAlarm[ColStatus, row].Value = "";
            gridAlarm[ColStatus, row].Style.BackColor = SystemColors.Window;
        }

        public void InitialAlarmTable(int alarmCount, object inputInfo, object outputInfo)
        {
            gridAlarm.Rows.Clear();
            // Formats are cleared together with the rows, so no entries remain for rows that no
            // longer exist; an alarm count of zero leaves an empty table.
            m_valueFormats.Clear();
            for (int i = 0; i < alarmCount; i++)
            {
                gridAlarm.Rows.Add();
                ResetRow(i, inputInfo, outputInfo);
            }
        }

        public void ResetAlarmTable(object inputInfo, object outputInfo)
        {
            // Keeps the row count, and ResetRow overwrites each row's formats.
            for (int i = 0; i < gridAlarm.Rows.Count; i++)
                ResetRow(i, inputInfo, outputInfo);
        }

        public void UpdateAlarmTable(List<AlarmSettingInfo> settings)
        {
            foreach (AlarmSettingInfo setting in settings)
            {
                int row = setting.index;
                // Settings whose index falls outside the table are skipped. Rows with no matching
                // setting keep their content, and the status column is never touched here.
                if (row < 0 || row >= gridAlarm.Rows.Count)
                    continue;
                gridAlarm[ColEnable, row].Value = setting.isEnable;
                // An alarm type outside 0..1 is shown as Low.
                gridAlarm[ColType, row].Value = AlarmTypes[setting.alarmType >= 0 && setting.alarmType < AlarmTypes.Length ? setting.alarmType : 0];
                gridAlarm[ColInput, row].Value = PointText(setting.inputGroupId, setting.inputSlot, setting.inputSlotName, setting.inputChannel);
                gridAlarm[ColOutput, row].Value = PointText(setting.outputGroupId, setting.outputSlot, setting.outputSlotName, setting.outputChannel);
                SetFormat(row, ColInputValue, setting.inputValueFormat);
                SetFormat(row, ColOutputValue, setting.outputValueFormat);
                gridAlarm[ColInputValue, row].Value = setting.inputValue.ToString(GetFormat(row, ColInputValue));
                gridAlarm[ColOutputValue, row].Value = setting.outputValue.ToString(GetFormat(row, ColOutputValue));
            }
        }

        public void UpdateIOButtonInfo(int rowIndex, int columnIndex, string info, string valueFormat)
        {
            gridAlarm[columnIndex, rowIndex].Value = info;
            // Moves to the value column right of the point column (3 → 4, 5 → 6) and resets its
            // value to zero in the new point's format.
            int valueColumn = columnIndex + 1;
            SetFormat(rowIndex, valueColumn, valueFormat);
            gridAlarm[valueColumn, rowIndex].Value = 0.0.ToString(GetFormat(rowIndex, valueColumn));
        }

        public void ResetSeletedCell(int rowIndex, int columnIndex)
        {
            // Expects a value column; any other cell gets "0" through the default format.
            gridAlarm[columnIndex, rowIndex].Value = 0.0.ToString(GetFormat(rowIndex, columnIndex));
        }

        public void UpdateAlarmStatus(List<bool> listStatus)
        {
            // Stops at the shorter of the list and the table; rows beyond the list keep their last
            // status.
            for (int i = 0; i < listStatus.Count && i < gridAlarm.Rows.Count; i++)
            {
                gridAlarm[ColStatus, i].Value = listStatus[i] ? "Alarm" : "Normal";
                gridAlarm[ColStatus, i].Style.BackColor = listStatus[i] ? Color.Red : Color.LightGreen;
            }
        }

        public void ResetSingleAlarmStatus(int alarmIndex)
        {
            if (alarmIndex < 0 || alarmIndex >= gridAlarm.Rows.Count)
                return;
            gridAlarm[ColStatus, alarmIndex].Value = "Normal";
            gridAlarm[ColStatus, alarmIndex].Style.BackColor = Color.LightGreen;
        }

        /// <summary>
        /// Reads every row back. The point texts are parsed as "G&lt;group&gt; / S&lt;slot&gt;:
        /// name / CH&lt;channel&gt;"; a part that does not parse gives 0.
        /// </summary>
        public List<AlarmSettingInfo> GetAllAlarmSetting()
        {
            var list = new List<AlarmSettingInfo>();
            for (int row = 0; row < gridAlarm.Rows.Count; row++)
            {
                // Convert.ToBoolean gives false for an empty Enable cell. Condition text that is
                // not in AlarmTypes makes IndexOf return -1, which is clamped to 0, i.e. Low.
                var setting = new AlarmSettingInfo
                {
                    index = row,
                    isEnable = Convert.ToBoolean(gridAlarm[ColEnable, row].Value),
                    alarmType = Math.Max(0, Array.IndexOf(AlarmTypes, Convert.ToString(gridAlarm[ColType, row].Value))),
                    inputValueFormat = GetFormat(row, ColInputValue),
                    outputValueFormat = GetFormat(row, ColOutputValue)
                };
                ParsePoint(Convert.ToString(gridAlarm[ColInput, row].Value), out setting.inputGroupId, out setting.inputSlot, out setting.inputSlotName, out setting.inputChannel);
                ParsePoint(Convert.ToString(gridAlarm[ColOutput, row].Value), out setting.outputGroupId, out setting.outputSlot, out setting.outputSlotName, out setting.outputChannel);
                // Parsing uses the current culture, and text that does not parse leaves the value
                // at 0.
                double.TryParse(Convert.ToString(gridAlarm[ColInputValue, row].Value), out setting.inputValue);
                double.TryParse(Convert.ToString(gridAlarm[ColOutputValue, row].Value), out setting.outputValue);
                list.Add(setting);
            }
            return list;
        }

        private static void ParsePoint(string text, out int groupId, out int slot, out string slotName, out int channel)
        {
            groupId = slot = channel = 0;
            slotName = "";
            // Text that does not split into exactly three parts, including empty text or a slot
            // name that contains " / ", leaves every number at 0 and the slot name empty.
            string[] parts = text.Split(new[] { " / " }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3)
                return;
            int.TryParse(parts[0].Replace("G", ""), out groupId);
            slotName = parts[1];
            int colon = parts[1].IndexOf(':');
            // In "S3: name" the colon is at 2, so Substring(1, 1) gives slot 3, and "G1 / S3: name
            // / CH2" yields group 1, slot 3, channel 2. A name with no colon, or with the colon
            // right after its first character, leaves the slot at 0 while slotName keeps the text.
            if (colon > 1)
                int.TryParse(parts[1].Substring(1, colon - 1), out slot);
            int.TryParse(parts[2].Replace("CH", ""), out channel);
        }

        public void ShowMessage(bool isError, string message)
        {
            lblMessage.ForeColor = isError ? Color.Red : SystemColors.ControlText;
            lblMessage.Text = message;
        }

        public void UpdateTopologyStatus(string status)
        {
            lblTopology.Text = "Topology: " + status;
            // Green only when the text exactly equals the name of Matched; any other state is
            // shown in red.
            lblTopology.ForeColor = status == AlarmTopologyState.Matched.ToString() ? Color.Green : Color.Red;
        }

        public void SetTimerInterval(int interval)
        {
            // The interval is in milliseconds, and the Windows Forms timer rejects values below 1.
            timerAlarm.Interval = interval;
        }

        public void SetTimerStatus(bool enable)
        {
            // The Windows Forms timer ticks on the UI thread, so TimerTick handlers can update the
            // grid directly.
            timerAlarm.Enabled = enable;
        }
    }
}
