/*
 * Lays out the setting views. The constructor docks a top-down, scrolling column into the owner.
 * Group adds a group box holding one flow panel of rows. The Label, Combo, Text, Check and Button
 * helpers append controls to that panel in call order, and they flow across a row until Break ends
 * it after the last control added. Fill and Select are static helpers that change a combo's items
 * and its selection within range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Lays out the setting views built in code: a scrolling column of group boxes, each holding
    /// its labels, boxes and buttons in rows.
    /// </summary>
    internal class SettingLayout
    {
        private readonly FlowLayoutPanel m_column;

        public SettingLayout(Control owner)
        {
            // WrapContents false keeps the groups in a single column, and AutoScroll adds a
            // scrollbar when they overflow.
            m_column = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true
            };
            owner.Controls.Add(m_column);
        }

        public GroupBox Group(string title)
        {
            // Groups start 320 wide, and the resize handler never lets them shrink below that.
            var group = new GroupBox { Text = title, Size = new Size(320, 40) };
            // A maximum width of 460 makes rows wrap past that width, while height 0 leaves height
            // unbounded. Through the handler, rows of 400 by 60 give a box of 412 by 84, and rows
            // 200 wide still give a box 320 wide.
            var rows = new FlowLayoutPanel { Location = new Point(6, 18), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, MaximumSize = new Size(460, 0) };
            // The box follows the size its rows take.
            rows.SizeChanged += (s, e) => group.Size = new Size(Math.Max(320, rows.Width + 12), rows.Height + 24);
            group.Controls.Add(rows);
            m_column.Controls.Add(group);
            return group;
        }

        private static FlowLayoutPanel Rows(GroupBox group)
        {
            // Relies on the rows panel being the group's first control, which Group ensures; any
            // other group would fail the cast.
            return (FlowLayoutPanel)group.Controls[0];
        }

        private static T Add<T>(GroupBox group, T control) where T : Control
        {
            Rows(group).Controls.Add(control);
            return control;
        }

        /// <summary>Ends the current row after the last added control.</summary>
        public void Break(GroupBox group)
        {
            FlowLayoutPanel rows = Rows(group);
            // An empty group has nothing to break after, so the call does nothing.
            if (rows.Controls.Count > 0)
                rows.SetFlowBreak(rows.Controls[rows.Controls.Count - 1], true);
        }

        public Label Label(GroupBox group, string text)
        {
            // The larger top margin moves the caption down next to the boxes beside it.
            return Add(group, new Label { Text = text, AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
        }

        public ComboBox Combo(GroupBox group, string label, int width = 150)
        {
            if (label != null)
                Label(group, label);
            // DropDownList allows only listed items, so SelectedItem is one of them or null.
            return Add(group, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = width });
        }

        public TextBox Text(GroupBox group, string label, int width = 100)
        {
            if (label != null)
                Label(group, label);
            return Add(group, new TextBox { Width = width });
        }

        public CheckBox Check(GroupBox group, string text)
        {
            return Add(group, new CheckBox { Text = text, AutoSize = true, Margin = new Padding(3, 5, 3, 3) });
        }

        public Button Button(GroupBox group, string text, EventHandler click)
        {
            var button = Add(group, new Button { Text = text, AutoSize = true });
            button.Click += click;
            return button;
        }

        public static void Fill(ComboBox comboBox, string[] items)
        {
            // Clears first, so a null list empties the combo. Item 0 is selected whenever any
            // items remain.
            comboBox.Items.Clear();
            if (items != null)
                comboBox.Items.AddRange(items);
            if (comboBox.Items.Count > 0)
                comboBox.SelectedIndex = 0;
        }

        public static void Select(ComboBox comboBox, int index)
        {
            // Out-of-range indices, including -1 from a failed lookup, are ignored, and the
            // current selection stays.
            if (index >= 0 && index < comboBox.Items.Count)
                comboBox.SelectedIndex = index;
        }
    }
}
