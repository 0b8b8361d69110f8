/*
 * Lets the user pick one alarm point through three dependent lists: the groups come from
 * UpdateSetting, and picking a group or slot raises an event so the presenter can refill the slot
 * or channel list through UpdateSlotSelection and UpdateChannelSelection. The stored IOSettingInfo
 * supplies the input/output kind for those events and is the template that Apply fills in and
 * passes on before closing the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm.ConfigPages.Alarm
{
    /// <summary>
    /// Dialog that picks the group, slot and channel of one alarm input or output point. Choosing
    /// a group or slot asks the presenter for the slots or channel count to offer; Apply passes
    /// the point as "G&lt;group&gt;", the slot name and "CH&lt;channel&gt;".
    /// </summary>
    public class AlarmSettingView : Form
    {
        public delegate void EventHandler_ApplySetting(IOSettingInfo info);
        public delegate void EventHandler_GroupIndexChanged(SettingType type, int groupId);
        public delegate void EventHandler_SlotIndexChanged(SettingType type, string slotName);

        public event EventHandler_ApplySetting ApplySetting;
        public event EventHandler_GroupIndexChanged GroupIndexChanged;
        public event EventHandler_SlotIndexChanged SlotIndexChanged;

        private readonly ComboBox cbxGroup = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly ComboBox cbxSlot = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly ComboBox cbxChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        /// <summary>
        /// Set by UpdateSetting before any list is filled; both selection handlers read its
        /// settingType, so UpdateSetting must run before the dialog is used.
        /// </summary>
        private IOSettingInfo m_info;

        public AlarmSettingView()
        {
            Text = "Alarm I/O Setting";
            Size = new Size(300, 220);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            AddRow(table, "Group", cbxGroup);
            AddRow(table, "Slot", cbxSlot);
            AddRow(table, "Channel", cbxChannel);
            var btnApply = new Button { Text = "Apply" };
            btnApply.Click += btnApply_Click;
            table.Controls.Add(btnApply, 1, 3);
            Controls.Add(table);

            cbxGroup.SelectedIndexChanged += (s, e) =>
            {
                // SelectedItem is null right after a list is cleared, and no event is raised then.
                if (GroupIndexChanged != null && cbxGroup.SelectedItem != null)
                    GroupIndexChanged(m_info.settingType, (int)cbxGroup.SelectedItem);
            };
            cbxSlot.SelectedIndexChanged += (s, e) =>
            {
                if (SlotIndexChanged != null && cbxSlot.SelectedItem != null)
                    SlotIndexChanged(m_info.settingType, (string)cbxSlot.SelectedItem);
            };
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            table.Controls.Add(control);
        }

        /// <summary>
        /// Offers the given groups and preselects the point the cell holds ("G1", "S3: name",
        /// "CH2"), when it is among them.
        /// </summary>
        public void UpdateSetting(IOSettingInfo settingInfo, List<int> groupIdList)
        {
            // Stored first because selecting a group below raises GroupIndexChanged, whose handler
            // reads m_info.
            m_info = settingInfo;
            Text = settingInfo.settingType == SettingType.Output ? "Alarm Output Setting" : "Alarm Input Setting";
            // Clearing resets every selection to none, so the group selection below always counts
            // as a change and raises the event, even for index 0.
            cbxGroup.Items.Clear();
            cbxSlot.Items.Clear();
            cbxChannel.Items.Clear();
            foreach (int groupId in groupIdList)
                cbxGroup.Items.Add(groupId);
            int group;
            // "G2" gives 2. Null, empty or unparseable text gives 0, so group 0 is chosen if it is
            // offered, otherwise the first group, and nothing at all when the list is empty.
            int.TryParse((settingInfo.groupId ?? "").Replace("G", ""), out group);
            int groupIndex = cbxGroup.Items.IndexOf(group);
            cbxGroup.SelectedIndex = groupIndex >= 0 ? groupIndex : (cbxGroup.Items.Count > 0 ? 0 : -1);
            // The slot list holds only what came back through UpdateSlotSelection while the group
            // selection was handled; if nothing came back, the list is empty and the saved slot is
            // not found.
            int slotIndex = cbxSlot.Items.IndexOf(settingInfo.slot ?? "");
            if (slotIndex >= 0)
                cbxSlot.SelectedIndex = slotIndex;
            // Channels work the same way; when the saved channel is not found, whatever the refill
            // selected stays selected.
            int channelIndex = cbxChannel.Items.IndexOf(settingInfo.channel ?? "");
            if (channelIndex >= 0)
                cbxChannel.SelectedIndex = channelIndex;
        }

        public void UpdateSlotSelection(List<string> slotNameList)
        {
            cbxSlot.Items.Clear();
            cbxChannel.Items.Clear();
            // Setting index 0 raises SlotIndexChanged, which gives the presenter the chance to
            // refill the channel list.
            cbxSlot.Items.AddRange(slotNameList.ToArray());
            if (cbxSlot.Items.Count > 0)
                cbxSlot.SelectedIndex = 0;
        }

        public void UpdateChannelSelection(int chCount)
        {
            cbxChannel.Items.Clear();
            // Channels are numbered from zero: a count of 4 gives CH0 to CH3, and zero or less
            // leaves the list empty.
            for (int i = 0; i < chCount; i++)
                cbxChannel.Items.Add("CH" + i);
            if (cbxChannel.Items.Count > 0)
                cbxChannel.SelectedIndex = 0;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Apply with any list unselected does nothing and leaves the dialog open.
            if (cbxGroup.SelectedItem == null || cbxSlot.SelectedItem == null || cbxChannel.SelectedItem == null)
                return;
            IOSettingInfo info = m_info;
            // Group 2 becomes "G2", the same form that UpdateSetting parses.
            info.groupId = "G" + cbxGroup.SelectedItem;
            info.slot = (string)cbxSlot.SelectedItem;
            info.channel = (string)cbxChannel.SelectedItem;
            if (ApplySetting != null)
                ApplySetting(info);
            Close();
        }
    }
}
