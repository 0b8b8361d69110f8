/*
 * Builds one grid row per AO channel showing its scale name and range, an enable box and the
 * safety value formatted with that channel's format string, and on Apply hands all rows back as
 * text together with the "Apply to module" choice. The value column is not parsed here, so
 * conversion and range checks rest with the ApplySafetyValueClick subscriber. The form stays open
 * after Apply.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Edits the safety (fail-safe) value, in scaled units, and its enable flag of each AO
    /// channel of one module. Apply raises ApplySafetyValueClick with the values as text.
    /// </summary>
    public class FormAmaxAoSafetySetting : Form
    {
        /// <summary>Scaled range of one channel.</summary>
        public struct Boundary
        {
            public float fMax;
            public float fMin;
        }

        /// <summary>
        /// szVal and bEnable hold one entry per channel in row order; bApplyToModuleFsv is the
        /// state of the "Apply to module" box.
        /// </summary>
        public delegate void EventHandler_ApplySafetyValueClick(int subDeviceId, string[] szVal, bool[] bEnable, bool bApplyToModuleFsv);
        public event EventHandler_ApplySafetyValueClick ApplySafetyValueClick;

        private readonly int m_subDeviceId;
        private readonly int m_channelCount;
        private readonly DataGridView gridSafety = new DataGridView();
        private readonly CheckBox chbxApplyToModule = new CheckBox();

        /// <summary>True once Apply has been pressed.</summary>
        public bool IsModified { get; private set; }

        /// <summary>
        /// Each of the five arrays must have at least channelCount entries; entry i describes
        /// channel i.
        /// </summary>
        public FormAmaxAoSafetySetting(int subDeviceId, int channelCount, bool[] bEnable, float[] sScaleData, string[] szScaleName,
            Boundary[] scaleDataBoundary, string[] szScaleValueFormat)
        {
            m_subDeviceId = subDeviceId;
            m_channelCount = channelCount;
            Text = "AO Safety Value Setting";
            Size = new Size(520, 400);
            StartPosition = FormStartPosition.CenterParent;

            gridSafety.Dock = DockStyle.Fill;
            gridSafety.AllowUserToAddRows = false;
            gridSafety.RowHeadersVisible = false;
            gridSafety.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridSafety.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Channel", ReadOnly = true });
            gridSafety.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Range", ReadOnly = true });
            gridSafety.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Enable" });
            gridSafety.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Safety Value" });
            for (int i = 0; i < channelCount; i++)
            {
                // A null format falls back to three decimals; e.g. name "V" with bounds -10 and 10
                // gives "V [-10.000 ~ 10.000]".
                string format = szScaleValueFormat[i] ?? "0.000";
                string range = string.Format("{0} [{1} ~ {2}]", szScaleName[i], scaleDataBoundary[i].fMin.ToString(format), scaleDataBoundary[i].fMax.ToString(format));
                // Rows are named AO0, AO1 and so on, and the enable column takes the bool as
                // given.
                gridSafety.Rows.Add("AO" + i, range, bEnable[i], sScaleData[i].ToString(format));
            }

            var panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            var btnClose = new Button { Text = "Close" };
            btnClose.Click += (s, e) => Close();
            var btnApply = new Button { Text = "Apply" };
            btnApply.Click += btnApply_Click;
            chbxApplyToModule.Text = "Apply to module";
            chbxApplyToModule.AutoSize = true;
            panelButtons.Controls.Add(btnClose);
            panelButtons.Controls.Add(btnApply);
            panelButtons.Controls.Add(chbxApplyToModule);

            Controls.Add(gridSafety);
            Controls.Add(panelButtons);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Commits the cell being edited so its text is read below.
            gridSafety.EndEdit();
            string[] szVal = new string[m_channelCount];
            bool[] bEnable = new bool[m_channelCount];
            for (int i = 0; i < m_channelCount; i++)
            {
                // An empty check cell converts to false and an empty text cell to an empty string.
                bEnable[i] = Convert.ToBoolean(gridSafety.Rows[i].Cells[2].Value);
                szVal[i] = Convert.ToString(gridSafety.Rows[i].Cells[3].Value);
            }
            // Set even when no handler is attached.
            IsModified = true;
            if (ApplySafetyValueClick != null)
                ApplySafetyValueClick(m_subDeviceId, szVal, bEnable, chbxApplyToModule.Checked);
        }
    }
}
