using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The graphic condition logic (GCL) window of an ADAM-6000/6200/500 module: the module's 16
    /// rules (three inputs, a logic, a condition, three outputs each), uploaded from and
    /// downloaded to the module with the "$01VR"/"#01VR" commands, the logic run/stop state
    /// ("VD") and, while monitoring, the live progress of each rule ("VP") with its input values
    /// read over Modbus.
    /// </summary>
    public partial class FormGCL
    {
        protected const int RuleTotal = 16;

        private StatusStrip m_statusBarMain;
        protected AdamSocket adamUDP;
        private AdamSocket adamModbus;
        private ArrayList adamList;
        private int m_iIndex;
        private Adam6000Type m_Adam6000Type;
        private Adam500Type m_Adam500Type;
        private int m_iScanInterval = 1000;
        private string m_szXmlContent;

        protected RuleClass[] m_Rules;
        protected int m_IdxRule;
        protected string[] m_strRuleNoteAll;

        private int m_iDiStart = 1, m_iDiTotal;
        private int m_iDoStart = 17, m_iDoTotal;
        private int m_iAiStart = 1, m_iAiTotal;
        private int m_iAoStart = 1, m_iAoTotal;
        private int m_iCntTotal;
        private int m_iCounterFrequencyStart = 1;
        private ushort[] m_usAiRange;
        private ushort[] m_usAoRange;
        private bool[] m_bChEnabled;
        private byte[] m_byDiMode;
        private double[] m_fFrequencyPrecise = new double[] { 0.1, 0.1, 0.1 };

        private bool[][] m_bStatus;
        private byte[] m_byStatusChangeNum;
        private int[] m_iStatusChange;

        private ImageList imgList_Rule;
        private ImageList imgList_IO;
        protected Panel panelTop;
        private Button btnUpload, btnDownload, btnRun, btnStop;
        private CheckBox chbxMonitor;
        protected Label labLogicStatus;
        private Panel panelRules;
        private PictureBox[] pBoxRuleAll;
        private Label[] labRule_All;
        private PictureBox[][] pBoxRL_All;
        private GroupBox gbxRuleSetting;
        private CheckBox chbxEnable;
        private Label labTimeUnit;
        private NumericUpDown numUD_TimeUnit;
        private CheckBox chbxReverseDigitalVal;
        private Label[] pBoxInputAll;
        private PictureBox[] pBoxNotAll;
        private Label[] labInput_All;
        private Label[] labInputS_All;
        private Label pBoxLogic;
        private Label pBoxCondition;
        private Label[] pBoxOutputAll;
        private PictureBox[] pBoxSLight_All;
        private Label labNote;
        private TextBox txtRuleNote;
        private System.Windows.Forms.Timer timerMonitor;

        /// <summary>Only for the logic status commands (GetLogicStatus/SetLogicStatus).</summary>
        public FormGCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP)
        {
            InitializeComponent();
            m_statusBarMain = statusBarMain;
            this.adamUDP = adamUDP;
        }

        public FormGCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type,
                       int i_iIndex, ref ArrayList i_adamList, int[] i_iTimeout)
            : this(ref statusBarMain, ref adamUDP, ref adamModbus, i_Adam6000Type, i_iIndex, ref i_adamList, i_iTimeout, null)
        {
        }

        public FormGCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type,
                       int i_iIndex, ref ArrayList i_adamList, int[] i_iTimeout, string i_szXmlContent)
            : this(ref statusBarMain, ref adamUDP)
        {
            this.adamModbus = adamModbus;
            m_Adam6000Type = i_Adam6000Type;
            InitModule(i_iIndex, ref i_adamList, i_iTimeout, i_szXmlContent,
                       DigitalInput.GetChannelTotal(i_Adam6000Type), DigitalOutput.GetChannelTotal(i_Adam6000Type),
                       AnalogInput.GetChannelTotal(i_Adam6000Type), AnalogOutput.GetChannelTotal(i_Adam6000Type),
                       Counter.GetChannelTotal(i_Adam6000Type));
        }

        public FormGCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam500Type i_Adam500Type,
                       int i_iIndex, ref ArrayList i_adamList, int[] i_iTimeout)
            : this(ref statusBarMain, ref adamUDP)
        {
            this.adamModbus = adamModbus;
            m_Adam500Type = i_Adam500Type;
            // ADAM-518 is shown as ADAM-6018 (RefreshPicBoxInput), so it has the same analog inputs.
            InitModule(i_iIndex, ref i_adamList, i_iTimeout, null, 0, 0,
                       (int)i_Adam500Type == 518 ? AnalogInput.GetChannelTotal(Adam6000Type.Adam6018) : 0, 0, 0);
        }

        /// <summary>A module whose window sets its rules itself (the ADAM-5000/TCP, whose inputs and
        /// outputs are in the I/O modules of its slots).</summary>
        protected FormGCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iIndex, ref ArrayList i_adamList, int[] i_iTimeout)
            : this(ref statusBarMain, ref adamUDP)
        {
            this.adamModbus = adamModbus;
            InitModule(i_iIndex, ref i_adamList, i_iTimeout, null, 0, 0, 0, 0, 0);
        }

        private void InitModule(int i_iIndex, ref ArrayList i_adamList, int[] i_iTimeout, string i_szXmlContent,
                                int i_iDi, int i_iDo, int i_iAi, int i_iAo, int i_iCnt)
        {
            m_iIndex = i_iIndex;
            adamList = i_adamList;
            if (i_iTimeout != null && i_iTimeout.Length > 3 && i_iTimeout[3] > 0)
                m_iScanInterval = i_iTimeout[3];
            m_iDiTotal = i_iDi;
            m_iDoTotal = i_iDo;
            m_iAiTotal = i_iAi;
            m_iAoTotal = i_iAo;
            m_iCntTotal = i_iCnt;
            m_usAiRange = new ushort[m_iAiTotal];
            m_usAoRange = new ushort[m_iAoTotal];
            m_bChEnabled = new bool[m_iAiTotal];
            m_byDiMode = new byte[m_iDiTotal + m_iCntTotal];
            m_szXmlContent = i_szXmlContent;
            if (!string.IsNullOrEmpty(m_szXmlContent))
            {
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DI status", FlexibleModbusAddr_QueryType.Base, out m_iDiStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref0x", "DO status", FlexibleModbusAddr_QueryType.Base, out m_iDoStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AI value", FlexibleModbusAddr_QueryType.Base, out m_iAiStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "AO value", FlexibleModbusAddr_QueryType.Base, out m_iAoStart);
                UtClass.GetFlexibleModbusAddressInfo(m_szXmlContent, "ref4x", "Counter frequency", FlexibleModbusAddr_QueryType.Base, out m_iCounterFrequencyStart);
            }
            m_statusBarMain.Items[0].Text = "GCL";
            this.Load += new EventHandler(FormGCL_Load);
        }

        private void FormGCL_Load(object sender, EventArgs e)
        {
            ReadChannelSettings();
            UploadRules();
            RefreshPanelSingle(0);
            ShowAllMonitorInfo(false);
            RefreshLogicStatus();
        }

        private void InitializeComponent()
        {
            int i, j;
            this.SuspendLayout();
            m_Rules = new RuleClass[RuleTotal];
            m_strRuleNoteAll = new string[RuleTotal];
            for (i = 0; i < RuleTotal; i++)
            {
                m_Rules[i] = new RuleClass();
                m_strRuleNoteAll[i] = "";
            }

            imgList_Rule = new ImageList();
            imgList_Rule.ImageSize = new Size(16, 16);
            foreach (Color c in new Color[] { Color.SeaGreen, Color.SeaGreen, Color.Gray, Color.Gray })
                imgList_Rule.Images.Add(MakeImage(c, 16, imgList_Rule.Images.Count % 2 == 1));
            imgList_IO = new ImageList();
            imgList_IO.ImageSize = new Size(16, 16);
            foreach (GCL_ImageIdx_IO io in Enum.GetValues(typeof(GCL_ImageIdx_IO)))
                imgList_IO.Images.Add(MakeImage(Color.FromArgb(80 + 10 * (int)io, 120, 200 - 8 * (int)io), 16, false));

            // tool buttons
            panelTop = new Panel();
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 36;
            btnUpload = NewButton("Upload", 4);
            btnDownload = NewButton("Download", 88);
            btnRun = NewButton("Run", 172);
            btnStop = NewButton("Stop", 256);
            chbxMonitor = new CheckBox();
            chbxMonitor.Text = "Monitor";
            chbxMonitor.Location = new Point(344, 8);
            chbxMonitor.Size = new Size(80, 22);
            labLogicStatus = new Label();
            labLogicStatus.Location = new Point(430, 10);
            labLogicStatus.Size = new Size(240, 20);
            panelTop.Controls.AddRange(new Control[] { btnUpload, btnDownload, btnRun, btnStop, chbxMonitor, labLogicStatus });

            // rule list: icon, name and three progress lights (input, condition, output)
            panelRules = new Panel();
            panelRules.Dock = DockStyle.Left;
            panelRules.Width = 170;
            panelRules.AutoScroll = true;
            pBoxRuleAll = new PictureBox[RuleTotal];
            labRule_All = new Label[RuleTotal];
            pBoxRL_All = new PictureBox[RuleTotal][];
            for (i = 0; i < RuleTotal; i++)
            {
                pBoxRuleAll[i] = new PictureBox();
                pBoxRuleAll[i].Location = new Point(4, 6 + i * 26);
                pBoxRuleAll[i].Size = new Size(16, 16);
                labRule_All[i] = new Label();
                labRule_All[i].Text = "Rule " + Convert.ToString(i + 1);
                labRule_All[i].Location = new Point(24, 4 + i * 26);
                labRule_All[i].Size = new Size(70, 20);
                labRule_All[i].TextAlign = ContentAlignment.MiddleLeft;
                labRule_All[i].Tag = i;
                labRule_All[i].Click += new EventHandler(labRule_Click);
                panelRules.Controls.Add(pBoxRuleAll[i]);
                panelRules.Controls.Add(labRule_All[i]);
                pBoxRL_All[i] = new PictureBox[3];
                for (j = 0; j < 3; j++)
                {
                    pBoxRL_All[i][j] = NewLight(new Point(100 + j * 18, 8 + i * 26));
                    panelRules.Controls.Add(pBoxRL_All[i][j]);
                }
            }

            // the selected rule
            gbxRuleSetting = new GroupBox();
            gbxRuleSetting.Dock = DockStyle.Fill;
            chbxEnable = new CheckBox();
            chbxEnable.Text = "Enable";
            chbxEnable.Location = new Point(12, 22);
            chbxEnable.Size = new Size(80, 22);
            labTimeUnit = new Label();
            labTimeUnit.Text = "Time unit (0.1 s):";
            labTimeUnit.Location = new Point(100, 25);
            labTimeUnit.Size = new Size(110, 20);
            numUD_TimeUnit = new NumericUpDown();
            numUD_TimeUnit.Maximum = ushort.MaxValue;
            numUD_TimeUnit.Location = new Point(212, 22);
            numUD_TimeUnit.Size = new Size(80, 22);
            chbxReverseDigitalVal = new CheckBox();
            chbxReverseDigitalVal.Text = "Reverse digital output";
            chbxReverseDigitalVal.Location = new Point(310, 22);
            chbxReverseDigitalVal.Size = new Size(180, 22);
            gbxRuleSetting.Controls.AddRange(new Control[] { chbxEnable, labTimeUnit, numUD_TimeUnit, chbxReverseDigitalVal });

            pBoxInputAll = new Label[3];
            pBoxNotAll = new PictureBox[3];
            labInput_All = new Label[3];
            labInputS_All = new Label[3];
            pBoxOutputAll = new Label[3];
            pBoxSLight_All = new PictureBox[7];
            for (i = 0; i < 3; i++)
            {
                int y = 60 + i * 90;
                pBoxInputAll[i] = NewBlock(new Point(12, y));
                pBoxNotAll[i] = new PictureBox();
                pBoxNotAll[i].Image = MakeNotImage();
                pBoxNotAll[i].Location = new Point(134, y + 12);
                pBoxNotAll[i].Size = new Size(16, 16);
                labInput_All[i] = new Label();
                labInput_All[i].Location = new Point(12, y + 42);
                labInput_All[i].Size = new Size(120, 18);
                labInputS_All[i] = new Label();
                labInputS_All[i].Location = new Point(12, y + 60);
                labInputS_All[i].Size = new Size(120, 18);
                pBoxOutputAll[i] = NewBlock(new Point(420, y));
                pBoxSLight_All[(int)GCL_IdxLight.Input1 + i] = NewLight(new Point(154, y + 12));
                pBoxSLight_All[(int)GCL_IdxLight.Output1 + i] = NewLight(new Point(400, y + 12));
                gbxRuleSetting.Controls.AddRange(new Control[] { pBoxInputAll[i], pBoxNotAll[i], labInput_All[i], labInputS_All[i], pBoxOutputAll[i],
                    pBoxSLight_All[(int)GCL_IdxLight.Input1 + i], pBoxSLight_All[(int)GCL_IdxLight.Output1 + i] });
            }
            pBoxLogic = NewBlock(new Point(180, 150));
            pBoxCondition = NewBlock(new Point(180, 240));
            pBoxSLight_All[(int)GCL_IdxLight.Condition] = NewLight(new Point(310, 252));
            gbxRuleSetting.Controls.AddRange(new Control[] { pBoxLogic, pBoxCondition, pBoxSLight_All[(int)GCL_IdxLight.Condition] });

            labNote = new Label();
            labNote.Text = "Note:";
            labNote.Location = new Point(12, 334);
            labNote.Size = new Size(60, 20);
            txtRuleNote = new TextBox();
            txtRuleNote.Multiline = true;
            txtRuleNote.MaxLength = 300;
            txtRuleNote.Location = new Point(12, 356);
            txtRuleNote.Size = new Size(528, 60);
            gbxRuleSetting.Controls.AddRange(new Control[] { labNote, txtRuleNote });

            timerMonitor = new System.Windows.Forms.Timer();

            btnUpload.Click += new EventHandler(btnUpload_Click);
            btnDownload.Click += new EventHandler(btnDownload_Click);
            btnRun.Click += new EventHandler(btnRun_Click);
            btnStop.Click += new EventHandler(btnStop_Click);
            chbxMonitor.CheckedChanged += new EventHandler(chbxMonitor_CheckedChanged);
            chbxEnable.CheckedChanged += new EventHandler(chbxEnable_CheckedChanged);
            numUD_TimeUnit.ValueChanged += new EventHandler(numUD_TimeUnit_ValueChanged);
            chbxReverseDigitalVal.CheckedChanged += new EventHandler(chbxReverseDigitalVal_CheckedChanged);
            txtRuleNote.TextChanged += new EventHandler(txtRuleNote_TextChanged);
            timerMonitor.Tick += new EventHandler(timerMonitor_Tick);

            this.ClientSize = new Size(740, 470);
            this.Controls.Add(gbxRuleSetting);
            this.Controls.Add(panelRules);
            this.Controls.Add(panelTop);
            this.Name = "FormGCL";
            this.Text = "GCL";
            this.FormClosing += new FormClosingEventHandler(FormGCL_FormClosing);
            this.ResumeLayout(false);
        }

        protected Button NewButton(string i_strText, int i_iX)
        {
            Button btn = new Button();
            btn.Text = i_strText;
            btn.Location = new Point(i_iX, 6);
            btn.Size = new Size(80, 24);
            return btn;
        }

        private Label NewBlock(Point i_pt)
        {
            Label lab = new Label();
            lab.BorderStyle = BorderStyle.FixedSingle;
            lab.BackColor = Color.White;
            lab.ImageList = imgList_IO;
            lab.ImageAlign = ContentAlignment.MiddleLeft;
            lab.TextAlign = ContentAlignment.MiddleRight;
            lab.Location = i_pt;
            lab.Size = new Size(120, 40);
            return lab;
        }

        private static PictureBox NewLight(Point i_pt)
        {
            PictureBox pBox = new PictureBox();
            pBox.BackColor = Color.DarkGray;
            pBox.Location = i_pt;
            pBox.Size = new Size(12, 12);
            return pBox;
        }

        private static Bitmap MakeImage(Color i_color, int i_iSize, bool i_bArrow)
        {
            Bitmap bmp = new Bitmap(i_iSize, i_iSize);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Transparent);
                using (Brush br = new SolidBrush(i_color))
                    g.FillRectangle(br, 1, 1, i_iSize - 3, i_iSize - 3);
                if (i_bArrow)
                    g.FillPolygon(Brushes.White, new Point[] { new Point(4, 4), new Point(12, 8), new Point(4, 12) });
            }
            return bmp;
        }

        private static Bitmap MakeNotImage()
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Transparent);
                g.DrawEllipse(Pens.Red, 2, 2, 11, 11);
                g.DrawLine(Pens.Red, 4, 12, 12, 4);
            }
            return bmp;
        }

        private void RefreshPicBoxOutput(int i_IdxOutput, byte i_OutputType)
        {
            int iAddr = m_Rules[m_IdxRule].iOutputMbAddr[i_IdxOutput];
            string strText;
            GCL_ImageIdx_IO img;
            switch ((GCL_OutputType)i_OutputType)
            {
                case GCL_OutputType.NoOperation: strText = "NOP"; img = GCL_ImageIdx_IO.NoOperation; break;
                case GCL_OutputType.DO: strText = "DO" + iAddr; img = GCL_ImageIdx_IO.DO; break;
                case GCL_OutputType.AO: strText = "AO" + iAddr; img = GCL_ImageIdx_IO.AO; break;
                case GCL_OutputType.DI_Counter: strText = "DiCtr" + iAddr; img = GCL_ImageIdx_IO.DiCtr; break;
                case GCL_OutputType.DO_Pulse: strText = "Pulse" + iAddr; img = GCL_ImageIdx_IO.DoPls; break;
                case GCL_OutputType.RemoteMessage: strText = "RemoteMsg"; img = GCL_ImageIdx_IO.Msg; break;
                case GCL_OutputType.Timer: strText = "Time" + iAddr; img = GCL_ImageIdx_IO.Timer; break;
                case GCL_OutputType.AuxFlag: strText = "AuxFlag" + iAddr; img = GCL_ImageIdx_IO.AuxFlag; break;
                case GCL_OutputType.Counter: strText = "Ctr" + iAddr; img = GCL_ImageIdx_IO.Ctr; break;
                default: strText = "*****"; img = GCL_ImageIdx_IO.Unknown; break;
            }
            pBoxOutputAll[i_IdxOutput].Text = strText;
            pBoxOutputAll[i_IdxOutput].ImageIndex = (int)img;
        }

        private void RefreshPicBoxLogic(byte i_LogicType)
        {
            GCL_LogicType logic = (GCL_LogicType)i_LogicType;
            pBoxLogic.Text = Enum.IsDefined(typeof(GCL_LogicType), logic) && logic != GCL_LogicType.Unknown ? logic.ToString() : "*****";
        }

        private void RefreshPicBoxCondition(byte i_ConditionType, uint i_iConditionParameter)
        {
            switch ((GCL_ConditionType)i_ConditionType)
            {
                case GCL_ConditionType.Execution_Period: pBoxCondition.Text = "Ex.Period " + i_iConditionParameter + "(ms)"; break;
                case GCL_ConditionType.RepeatTimes: pBoxCondition.Text = "Repeat " + i_iConditionParameter; break;
                case GCL_ConditionType.Bigger: pBoxCondition.Text = ">= " + i_iConditionParameter; break;
                case GCL_ConditionType.Smaller: pBoxCondition.Text = "<= " + i_iConditionParameter; break;
                case GCL_ConditionType.SendToNextRule: pBoxCondition.Text = "SendToNextRule"; break;
                default: pBoxCondition.Text = "???"; break;
            }
        }

        private void RefreshAiSingleChannel(int i_iCh, ref Label o_lab, float i_fValue)
        {
            o_lab.Text = i_fValue.ToString(AnalogInput.GetFloatFormat(m_Adam6000Type, (byte)m_usAiRange[i_iCh])) + " " +
                         AnalogInput.GetUnitName(m_Adam6000Type, (byte)m_usAiRange[i_iCh]);
        }

        private void RefreshAoSingleChannel(int i_iCh, ref Label o_lab, float i_fValue)
        {
            o_lab.Text = i_fValue.ToString(AnalogOutput.GetFloatFormat(m_Adam6000Type, (byte)m_usAoRange[i_iCh])) + " " +
                         AnalogOutput.GetUnitName(m_Adam6000Type, (byte)m_usAoRange[i_iCh]);
        }

        /// <summary>Reads the AI/AO ranges, the AI channel enables and the DI modes the input values need.</summary>
        private void ReadChannelSettings()
        {
            int i;
            ushort usRange;
            byte byRange;
            for (i = 0; i < m_iAiTotal; i++)
            {
                if (adamUDP.AnalogInput().GetInputRange(i, out usRange))
                    m_usAiRange[i] = usRange;
            }
            for (i = 0; i < m_iAoTotal; i++)
            {
                if (adamUDP.AnalogOutput().GetConfiguration(i, out byRange))
                    m_usAoRange[i] = byRange;
            }
            if (m_iAiTotal > 0)
            {
                bool[] bEnabled;
                if (adamUDP.AnalogInput().GetChannelEnabled(m_iAiTotal, out bEnabled))
                    Array.Copy(bEnabled, m_bChEnabled, Math.Min(bEnabled.Length, m_iAiTotal));
            }
            if (m_byDiMode.Length > 0)
            {
                byte[] byConfig;
                if (adamUDP.DigitalInput().GetIOConfig(out byConfig))
                {
                    bool bRecord, bFilter, bInvert;
                    for (i = 0; i < m_byDiMode.Length && i < byConfig.Length; i++)
                        DigitalInput.ParseIOConfig(byConfig[i], out m_byDiMode[i], out bRecord, out bFilter, out bInvert);
                }
            }
        }

        /// <summary>"$01VRnn" returns rule nn as hex digits after ">01".</summary>
        private bool GetRule(int i_iIdx, RuleClass o_rule)
        {
            int iLen = o_rule.GetAllBytesArray().Length;
            string strReply;
            if (Transaction("$01VR" + i_iIdx.ToString("X02") + "\r", out strReply) && strReply.Length >= 3 + iLen * 2)
            {
                byte[] byData = new byte[iLen];
                for (int i = 0; i < iLen; i++)
                    byData[i] = Convert.ToByte(strReply.Substring(3 + i * 2, 2), 16);
                o_rule.SetAllBytesArray(ref byData);
                return true;
            }
            return false;
        }

        /// <summary>"#01VRnn" followed by the rule as hex digits writes rule nn.</summary>
        private bool SetRule(int i_iIdx, RuleClass i_rule)
        {
            StringBuilder sb = new StringBuilder("#01VR" + i_iIdx.ToString("X02"));
            foreach (byte by in i_rule.GetAllBytesArray())
                sb.Append(by.ToString("X02"));
            string strReply;
            return Transaction(sb.ToString() + "\r", out strReply);
        }

        private bool Transaction(string i_strCmd, out string o_strReply)
        {
            o_strReply = null;
            byte[] btIn = Encoding.ASCII.GetBytes(i_strCmd);
            if (adamUDP.Send(btIn, btIn.Length))
            {
                byte[] Buffer = new byte[1200];
                if (adamUDP.Receive(Buffer, out int iRead) && iRead > 0 && Buffer[0] == 0x3E)
                {
                    o_strReply = Encoding.ASCII.GetString(Buffer, 0, iRead).TrimEnd('\r');
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        private void UploadRules()
        {
            Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; i < RuleTotal; i++)
            {
                if (!GetRule(i, m_Rules[i]))
                {
                    m_statusBarMain.Items[2].Text = "Upload rule " + Convert.ToString(i + 1) + " failed";
                    break;
                }
                m_statusBarMain.Items[2].Text = "Upload rules done";
            }
            Cursor.Current = Cursors.Default;
        }

        private void DownloadRules()
        {
            Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; i < RuleTotal; i++)
            {
                if (!SetRule(i, m_Rules[i]))
                {
                    m_statusBarMain.Items[2].Text = "Download rule " + Convert.ToString(i + 1) + " failed";
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }
            m_statusBarMain.Items[2].Text = "Download rules done";
            Cursor.Current = Cursors.Default;
        }

        private void RefreshLogicStatus()
        {
            byte byStatus;
            if (GetLogicStatus(out byStatus))
                labLogicStatus.Text = "Logic status: " + ((GCL_LogicStatus)byStatus).ToString();
            else
                labLogicStatus.Text = "Logic status: unknown";
        }

        /// <summary>Lights of the selected rule's stages and of each rule's input/condition/output.</summary>
        private void RefreshMonitoringLights()
        {
            if (m_bStatus == null)
                return;
            for (int i = 0; i < m_bStatus.Length && i < RuleTotal; i++)
            {
                bool[] b = m_bStatus[i];
                pBoxRL_All[i][0].BackColor = (b[0] || b[1] || b[2]) ? Color.Lime : Color.DarkGray;
                pBoxRL_All[i][1].BackColor = b[3] ? Color.Lime : Color.DarkGray;
                pBoxRL_All[i][2].BackColor = (b[4] || b[5] || b[6]) ? Color.Lime : Color.DarkGray;
            }
            for (int k = 0; k < pBoxSLight_All.Length; k++)
                pBoxSLight_All[k].BackColor = m_bStatus[m_IdxRule][k] ? Color.Lime : Color.DarkGray;
        }

        private void labRule_Click(object sender, EventArgs e)
        {
            RefreshPanelSingle((int)((Label)sender).Tag);
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            UploadRules();
            RefreshPanelSingle(m_IdxRule);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            DownloadRules();
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            if (!SetLogicStatus((byte)GCL_LogicStatus.Run))
                m_statusBarMain.Items[2].Text = "SetLogicStatus(Run) failed";
            RefreshLogicStatus();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            if (!SetLogicStatus((byte)GCL_LogicStatus.Stop))
                m_statusBarMain.Items[2].Text = "SetLogicStatus(Stop) failed";
            RefreshLogicStatus();
        }

        private void chbxMonitor_CheckedChanged(object sender, EventArgs e)
        {
            ShowAllMonitorInfo(chbxMonitor.Checked);
            timerMonitor.Interval = m_iScanInterval;
            timerMonitor.Enabled = chbxMonitor.Checked;
            m_statusBarMain.Items[1].Text = chbxMonitor.Checked ? "Monitoring" : "";
        }

        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            timerMonitor.Enabled = false;
            if (RefreshMonitoring_Polling())
                RefreshMonitoringLights();
            timerMonitor.Enabled = chbxMonitor.Checked;
        }

        private void chbxEnable_CheckedChanged(object sender, EventArgs e)
        {
            // A disabled rule has time unit 0; enabling gives it the smallest one.
            if (!chbxEnable.Checked)
                numUD_TimeUnit.Value = 0;
            else if (numUD_TimeUnit.Value == 0)
                numUD_TimeUnit.Value = 1;
        }

        private void numUD_TimeUnit_ValueChanged(object sender, EventArgs e)
        {
            if (m_Rules[m_IdxRule].iTimeUnit == (ushort)numUD_TimeUnit.Value)
                return;
            m_Rules[m_IdxRule].iTimeUnit = (ushort)numUD_TimeUnit.Value;
            RefreshPanelSingle(m_IdxRule);
        }

        private void chbxReverseDigitalVal_CheckedChanged(object sender, EventArgs e)
        {
            m_Rules[m_IdxRule].byReverseDigitalVal = (byte)(chbxReverseDigitalVal.Checked ? 1 : 0);
        }

        private void txtRuleNote_TextChanged(object sender, EventArgs e)
        {
            m_strRuleNoteAll[m_IdxRule] = txtRuleNote.Text;
        }

        private void FormGCL_FormClosing(object sender, FormClosingEventArgs e)
        {
            timerMonitor.Enabled = false;
        }
    }
}
