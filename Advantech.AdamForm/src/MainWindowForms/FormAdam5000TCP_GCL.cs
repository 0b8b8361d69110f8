using System;
using System.Collections;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The graphic condition logic (GCL) window of an ADAM-5000/TCP: the GCL window with rules
    /// whose inputs and outputs also name the slot of their I/O module, and the project content
    /// (the rules, their notes and the remote IP table, saved to and opened from a project file).
    /// </summary>
    public class FormAdam5000TCP_GCL : FormGCL
    {
        /// <summary>Remote output targets: a rule's IP index 0-14 (15 is the module itself).</summary>
        private const int RemoteIpTotal = 15;

        private Adam5000TCP_RuleClass[] m_Rules5000;
        private byte[][] m_byIPs;
        private Adam5000Type[] m_modules;

        /// <summary>Only for the logic status commands (GetLogicStatus/SetLogicStatus).</summary>
        public FormAdam5000TCP_GCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP)
            : base(ref statusBarMain, ref adamUDP)
        {
        }

        public FormAdam5000TCP_GCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam5000Type[] i_modules, string[] i_szModuleNames, int i_iIndex, ref ArrayList i_adamList, int[] i_iTimeout)
            : base(ref statusBarMain, ref adamUDP, ref adamModbus, i_iIndex, ref i_adamList, i_iTimeout)
        {
            m_modules = i_modules ?? new Adam5000Type[0];
            m_Rules5000 = new Adam5000TCP_RuleClass[RuleTotal];
            for (int i = 0; i < RuleTotal; i++)
                m_Rules[i] = m_Rules5000[i] = new Adam5000TCP_RuleClass();
            m_byIPs = new byte[RemoteIpTotal][];
            for (int i = 0; i < RemoteIpTotal; i++)
                m_byIPs[i] = new byte[4];
            Button btnProject = NewButton("Project", labLogicStatus.Left);
            btnProject.Click += new EventHandler(btnProject_Click);
            panelTop.Controls.Add(btnProject);
            labLogicStatus.Left += 84;
            Text = "GCL (ADAM-5000/TCP)";
        }

        /// <summary>The module of each slot, with the range of its analog inputs.</summary>
        private SlotDetail[] GetSlotDetails()
        {
            SlotDetail[] details = new SlotDetail[m_modules.Length];
            for (int i = 0; i < m_modules.Length; i++)
            {
                byte[] byRanges = new byte[AnalogInput.GetChannelTotal(m_modules[i])];
                byte byRange, byIntegration;
                if (byRanges.Length > 0 && adamUDP.AnalogInput().GetRangeIntegration(i, out byRange, out byIntegration))
                {
                    for (int j = 0; j < byRanges.Length; j++)
                        byRanges[j] = byRange;
                }
                details[i] = new SlotDetail(m_modules[i], byRanges);
            }
            return details;
        }

        private void btnProject_Click(object sender, EventArgs e)
        {
            FormAdam5000TCP_GCL_PorjectContent frmProject = new FormAdam5000TCP_GCL_PorjectContent(ref m_Rules5000, ref m_byIPs, ref m_strRuleNoteAll, GetSlotDetails());
            // A project opened from a file replaces the rules; they go to the module with Download.
            if (frmProject.ShowDialog() == DialogResult.OK)
                RefreshPanelSingle(m_IdxRule);
            frmProject.Dispose();
        }
    }
}
