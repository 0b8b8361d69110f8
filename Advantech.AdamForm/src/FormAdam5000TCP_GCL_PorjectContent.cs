/*
 * Displays the logic rules it is given as a read-only table, one row per rule, and saves them to
 * or loads them from a binary .gcl project file. The constructor keeps the caller's rule, IP and
 * note arrays and builds empty rows. The Load handler and each successful open fill those rows
 * through RefreshConfiguration, which turns each rule field into text through the GetStr helpers.
 * ProjectSave and ProjectOpen share one layout: a 28-byte header, then the rules, then fixed-size
 * notes, then four bytes per IP. Opening writes into the caller's arrays, and only after that does
 * exiting return DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.IOUserCtl;
using Advantech.AdamForm;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Holds no rule data of its own, only references to the caller's arrays. Every text cell is
    /// recomputed from those arrays on each refresh.
    /// </summary>
    public class FormAdam5000TCP_GCL_PorjectContent : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ToolBar toolBar1;
        /// <summary>
        /// Ten columns in display order, which RefreshConfiguration fills as subitems 0 to 9 of
        /// each row.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ToolBarButton tBarBtnSave;
        private System.Windows.Forms.ToolBarButton tBarBtnOpen;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Hidden in InitializeComponent, so the Exit button is the visible way to reach ProjectOK.
        /// </summary>
        private System.Windows.Forms.ToolBarButton tBarBtnOK;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewProj;
        /// <summary>
        /// Same array object the caller passed. ProjectOpen overwrites its elements from a file,
        /// and its length sets both the row count and the number of notes read back.
        /// </summary>
        private Adam5000TCP_RuleClass[] m_Rules;
        /// <summary>
        /// Indexed by a rule's input slot number to find the module type and per-channel analog
        /// range for AI and AO inputs. A slot number outside this array throws inside the row's
        /// catch in RefreshConfiguration.
        /// </summary>
        private SlotDetail[] m_SlotDetailList;
        /// <summary>
        /// Remote addresses, four bytes each. A rule output whose byIdxIP is anything other than 15
        /// indexes this array.
        /// </summary>
        private byte[][] m_byIPs;
        /// <summary>
        /// One note per rule. Each is shown in the last column and stored as GCL_NoteMaxSize ASCII
        /// bytes in the project file.
        /// </summary>
        private string[] m_strNotes;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        /// <summary>
        /// Set only after a file passes the size and sum checks and has been copied into the
        /// arrays. ProjectOK reads it to choose the dialog result.
        /// </summary>
        private bool m_bIsOpen;
        private System.Windows.Forms.Panel panelTool;
        private System.Windows.Forms.Panel panelUp;
        private System.Windows.Forms.Panel panelBtn;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panelListView;

        /// <summary>
        /// Bytes reserved per note in the project file. Shorter notes are zero-padded on save, and
        /// ProjectOpen reads back exactly this many bytes per note.
        /// </summary>
        const int GCL_NoteMaxSize = 300;

        /// <summary>
        /// The fields hold the same array objects the caller passed, not copies. Elements that
        /// ProjectOpen later overwrites are therefore seen by the caller.
        /// </summary>
        public FormAdam5000TCP_GCL_PorjectContent(ref Adam5000TCP_RuleClass[] i_Rules, ref byte[][] i_byIPs,
                                                  ref string[] i_strNotes, SlotDetail[] i_SlotDetailList)
        {
            // Must run before the row loop below, because listViewProj does not exist until
            // InitializeComponent creates it.
            InitializeComponent();
            m_Rules = i_Rules;
            m_byIPs = i_byIPs;
            m_strNotes = i_strNotes;
            m_SlotDetailList = i_SlotDetailList;
            // Creates one row per rule, with nine empty subitems for the nine columns after
            // "Rule". RefreshConfiguration only sets text on these existing subitems and never
            // adds any.
            for (int i = 0; i < m_Rules.Length; i++)
            {            
                // Items[i] in the next line relies on the list being empty before this loop, so
                // that row i is the one just added.
                listViewProj.Items.Add(Convert.ToString(i + 1));
                for (int j = 0; j < 9; j++) listViewProj.Items[i].SubItems.Add("");
            }
            m_bIsOpen = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is the container the image list was created with, so disposing it
                // also frees the toolbar images.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a top strip holds the toolbar on the left and the Exit button on the
        /// right, and the list view below fills the rest of the client area. The Save and Open
        /// buttons use images 1 and 0 of imageList1, and the OK button is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FormAdam5000TCP_GCL_PorjectContent));
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.tBarBtnSave = new System.Windows.Forms.ToolBarButton();
            this.tBarBtnOpen = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tBarBtnOK = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelTool = new System.Windows.Forms.Panel();
            this.panelUp = new System.Windows.Forms.Panel();
            this.panelBtn = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.listViewProj = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.panelListView = new System.Windows.Forms.Panel();
            this.panelTool.SuspendLayout();
            this.panelUp.SuspendLayout();
            this.panelBtn.SuspendLayout();
            this.panelListView.SuspendLayout();
            this.SuspendLayout();

            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(
                        new System.Windows.Forms.ToolBarButton[] {
                                      this.tBarBtnSave,
                                      this.tBarBtnOpen,
                                      this.toolBarButton1,
                                      this.tBarBtnOK});
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(112, 44);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // tBarBtnSave
            //
            this.tBarBtnSave.ImageIndex = 1;
            this.tBarBtnSave.Name = "tBarBtnSave";
            // 
            // tBarBtnOpen
            // 
            this.tBarBtnOpen.ImageIndex = 0;
            this.tBarBtnOpen.Name = "tBarBtnOpen";
            //
            // toolBarButton1
            //
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tBarBtnOK
            //        
            this.tBarBtnOK.ImageIndex = 2;
            this.tBarBtnOK.Name = "tBarBtnOK";
            this.tBarBtnOK.Visible = false;

            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");         

            //
            // panelTool
            //
            this.panelTool.Controls.Add(this.toolBar1);
            this.panelTool.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTool.Location = new System.Drawing.Point(0, 0);
            this.panelTool.Name = "panelTool";
            this.panelTool.Size = new System.Drawing.Size(112, 48);
            this.panelTool.TabIndex = 3;

            //
            //panelUp
            //
            this.panelUp.Controls.Add(this.panelBtn);
            this.panelUp.Controls.Add(this.panelTool);
            this.panelUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelUp.Location = new System.Drawing.Point(0, 0);
            this.panelUp.Name = "panelUp";
            this.panelUp.Size = new System.Drawing.Size(864, 48);
            this.panelUp.TabIndex = 4;

            //
            //panelBtn
            //
            this.panelBtn.Controls.Add(this.btnOK);
            this.panelBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelBtn.Location = new System.Drawing.Point(776, 0);
            this.panelBtn.Name = "panelBtn";
            this.panelBtn.Size = new System.Drawing.Size(88, 48);
            this.panelBtn.TabIndex = 4;

            //
            //btnOK
            //
            this.btnOK.Location = new System.Drawing.Point(8, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(64, 32);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "Exit";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            // 
            // listViewProj
            // 
            this.listViewProj.BackColor = System.Drawing.Color.LemonChiffon;
            this.listViewProj.Columns.AddRange(
                    new System.Windows.Forms.ColumnHeader[] {
                                       this.columnHeader1,
                                       this.columnHeader2,
                                       this.columnHeader3,
                                       this.columnHeader4,
                                       this.columnHeader5,
                                       this.columnHeader6,
                                       this.columnHeader7,
                                       this.columnHeader8,
                                       this.columnHeader9,
                                       this.columnHeader10});
            this.listViewProj.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewProj.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular,
                                                             System.Drawing.GraphicsUnit.Point,
                                                             ((System.Byte)(136)));
            this.listViewProj.FullRowSelect = true;
            this.listViewProj.GridLines = true;
            this.listViewProj.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewProj.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.listViewProj.Location = new System.Drawing.Point(0, 0); 
            this.listViewProj.Name = "listViewProj";
            this.listViewProj.Size = new System.Drawing.Size(864, 477);
            this.listViewProj.TabIndex = 2;
            this.listViewProj.UseCompatibleStateImageBehavior = false;
            this.listViewProj.View = System.Windows.Forms.View.Details;

            //
            //  columnHeader1
            //
            this.columnHeader1.Text = "Rule";
            this.columnHeader1.Width = 54;
            //
            //  columnHeader2
            //
            this.columnHeader2.Text = "Input1";
            this.columnHeader2.Width = 110;
            //
            //  columnHeader3
            //
            this.columnHeader3.Text = "Input2";
            this.columnHeader3.Width = 110;
            //
            //  columnHeader4
            //
            this.columnHeader4.Text = "Input3";
            this.columnHeader4.Width = 110;
            //
            //  columnHeader5
            //
            this.columnHeader5.Text = "Logic";
            //
            //  columnHeader6
            //
            this.columnHeader6.Text = "Condition";
            this.columnHeader6.Width = 84;
            //
            //  columnHeader7
            //
            this.columnHeader7.Text = "Output1";
            this.columnHeader7.Width = 90;
            //
            //  columnHeader8
            //
            this.columnHeader8.Text = "Output2";
            this.columnHeader8.Width = 90;
            //
            //  columnHeader9
            //
            this.columnHeader9.Text = "Output3";
            this.columnHeader9.Width = 90;
            //
            //  columnHeader10
            //
            this.columnHeader10.Text = "Note";

            //
            //panelListView
            //
            this.panelListView.Controls.Add(this.listViewProj);
            this.panelListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelListView.Location = new System.Drawing.Point(0, 48);
            this.panelListView.Name = "panelListView";
            this.panelListView.Size = new System.Drawing.Size(864, 477);
            this.panelListView.TabIndex = 5;

            //
            //FormAdam5000TCP_GCL_PorjectContent
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.ClientSize = new System.Drawing.Size(864, 525);
            this.Controls.Add(this.panelListView);
            this.Controls.Add(this.panelUp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormAdam5000TCP_GCL_PorjectContent";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.Text = "GCL Project Content";
            this.Load += new System.EventHandler(this.FormAdam5000TCP_GCL_PorjectContent_Load);
            this.panelTool.ResumeLayout(false);
            this.panelTool.PerformLayout();
            this.panelUp.ResumeLayout(false);
            this.panelBtn.ResumeLayout(false);
            this.panelListView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs when the form first loads, so the rows built by the constructor get their text
        /// before the user sees them.
        /// </summary>
        private void FormAdam5000TCP_GCL_PorjectContent_Load(object sender, System.EventArgs e)
        {
            RefreshConfiguration();
            // Column widths are adjusted after the text is filled in, so they match the content.
            ClassBasicFcn.AdjustListViewColumns(ref listViewProj);
        }

        /// <summary>
        /// Rewrites the text of every row from m_Rules, m_strNotes and the helpers below. It
        /// assumes the list holds at least m_Rules.Length rows, as the constructor builds. Subitem
        /// 0 is the rule label, 1 to 3 the inputs, 4 the logic, 5 the condition, 6 to 8 the outputs
        /// and 9 the note. An exception in one row leaves the rest of that row's cells with their
        /// previous text.
        /// </summary>
        private void RefreshConfiguration()
        {
            // ==============================================================================
            //  [Step 1] Refresh configuration
            //  listViewProj
            // ==============================================================================
            for (int i = 0; i < m_Rules.Length; i++)
            {
                // Any exception while building one row leaves that row partly filled and moves on
                // to the next, so one bad rule cannot block the whole list.
                try
                {
                    //  Rule
                    listViewProj.Items[i].SubItems[0].Text = GetStrRuleIdx(i);
                    //  Input & Output
                    int j = 0;
                    // Input j of the rule fills column 1 + j, so inputs 0, 1 and 2 land under
                    // Input1, Input2 and Input3.
                    for (; j < 3; j++)
                    {
                        //  Input    
                        listViewProj.Items[i].SubItems[1 + j].Text = GetStrInput(i, j);
                    }
                    listViewProj.Items[i].SubItems[4].Text = GetStrLogic(i);
                    listViewProj.Items[i].SubItems[5].Text = GetStrCondition(i);
                    j = 0;
                    // Outputs reuse j as the index but start at column 6, after the Logic and
                    // Condition columns.
                    for (; j < 3; j++)
                    {
                        //  Output                        
                        listViewProj.Items[i].SubItems[6 + j].Text = GetStrOutput(i, j);
                    }
                    //  Note
                    listViewProj.Items[i].SubItems[9].Text = m_strNotes[i];
                }
                catch { }
            }
        }

        /// <summary>
        /// For example, rule index 0 with iTimeUnit 5 gives "(O)1", and index 3 with iTimeUnit 0
        /// gives "(X)4".
        /// </summary>
        private string GetStrRuleIdx(int idxRule)
        {
            string strRuleIdx = "";
            // A nonzero iTimeUnit marks the rule "(O)" and zero marks it "(X)"; numbering shown to
            // the user starts at 1.
            if (m_Rules[idxRule].iTimeUnit != 0)
            {
                strRuleIdx = "(O)" + Convert.ToString(idxRule + 1);
            }
            else
            {
                strRuleIdx = "(X)" + Convert.ToString(idxRule + 1);
            }
            return strRuleIdx;
        }

        /// <summary>
        /// Builds the text for one of a rule's three inputs. The text has a slot prefix, then the
        /// source name with its channel, then, for comparable sources, an operator and a threshold.
        /// In every threshold branch the operator comes from byPostOperationType and falls back to
        /// " &gt;= " for unlisted values. Type 0 shows NOP and any unlisted type shows Bypass, both
        /// after the slot prefix.
        /// </summary>
        private string GetStrInput(int idxRule, int idxInput)
        {
            string strInput = "";
            // For example, slot 2 gives the prefix "(S2) ", which every branch below keeps at the
            // front.
            string strSlot = "(S" + m_Rules[idxRule].byInputSlot[idxInput].ToString() + ") ";
            byte byInputType = m_Rules[idxRule].byInputType[idxInput];
            byte byInputIdxCh = m_Rules[idxRule].byInputIdxCh[idxInput];
            byte byInputIdxSlot = m_Rules[idxRule].byInputSlot[idxInput];
            // The details object shares the input's index, so input j reads ruleDetails[j] for its
            // operation type and threshold.
            RuleDetailsClass rdc = m_Rules[idxRule].ruleDetails[idxInput];
            // Default count range for the raw threshold. It is replaced below according to the
            // module type.
            uint iMaxAIScale = 65535;
            // ==============================================================================
            //  [1] Get Input intends
            // ==============================================================================
            if (byInputType == 0)
            {
                strInput = strSlot + "NOP";
            }
            else if ((byInputType == (byte)RuleInputType.DI) ||
                     (byInputType == (byte)RuleInputType.DO) ||
                     (byInputType == (byte)RuleInputType.AuxFlag))
            {
                if (byInputType == (byte)RuleInputType.DI)
                {
                    // For example, slot 2 and channel 3 with EqualZero yield "(S2) DI3 = False".
                    strInput = strSlot + "DI" + byInputIdxCh.ToString();
                }
                else if (byInputType == (byte)RuleInputType.DO)
                {
                    strInput = strSlot + "DO" + byInputIdxCh.ToString();
                }
                else
                {
                    strInput = strSlot + "AuxFlag" + byInputIdxCh.ToString();
                }
                // Any post-operation other than EqualZero is shown as "= True", so NotEqual and
                // unknown values look the same.
                if (rdc.byPostOperationType == (byte)RuleOperationType.NotEqual)
                {
                    strInput += " = True";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.EqualZero)
                {
                    strInput += " = False";
                }
                else
                {
                    strInput += " = True";
                }
            }
            else if ((byInputType == (byte)RuleInputType.DI_Cnt) ||
                     (byInputType == (byte)RuleInputType.DO_Cnt))
            {
                // DI counters and DO counters differ only in their label, DiCnt versus Cnt. The
                // threshold that follows is the raw iScalingResult with no scaling.
                if (byInputType == (byte)RuleInputType.DI_Cnt)
                {
                    strInput = strSlot + "DiCnt" + byInputIdxCh.ToString();
                }
                else
                {
                    strInput = strSlot + "Cnt" + byInputIdxCh.ToString();
                }
                if (rdc.byPostOperationType == (byte)RuleOperationType.GreaterEqual)
                {
                    strInput += " >= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.LessEqual)
                {
                    strInput += " <= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.Equal)
                {
                    strInput += " = ";
                }
                else     // Default Operation-Type
                {
                    strInput += " >= ";
                }
                // For example, channel 0 on slot 1 with LessEqual and a value of 100 gives "(S1)
                // DiCnt0 <= 100".
                strInput += rdc.iScalingResult.ToString();
            }
            else if (byInputType == (byte)RuleInputType.DI_Frq)
            {
                strInput = strSlot + "DiFreq" + byInputIdxCh.ToString();
                if (rdc.byPostOperationType == (byte)RuleOperationType.GreaterEqual)
                {
                    strInput += " >= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.LessEqual)
                {
                    strInput += " <= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.Equal)
                {
                    strInput += " = ";
                }
                else     // Default Operation-Type
                {
                    strInput += " >= ";
                }
                // The stored value is in tenths of a hertz, and integer division drops the
                // fraction; for example 125 shows as 12(Hz).
                strInput += Convert.ToString(rdc.iScalingResult / 10) + "(Hz)";
            }
            else if (byInputType == (byte)RuleInputType.AI)
            {
                //  Input intends
                strInput = strSlot + "AI" + byInputIdxCh.ToString() + " ";
                //  Analog Input Range Scale
                float fHighRange, fLowRange, fValue;
                string strValue = string.Empty;
                bool bIsScale = false;
                // The module range is looked up even when a user scale or a percent is used. The
                // slot must therefore exist in m_SlotDetailList and the channel in its
                // Analog_Range, or this throws and the rest of the row keeps its old text.
                AnalogInput.GetRangeHighLow(this.m_SlotDetailList[byInputIdxSlot].GetAdam5000Type(),
                                 this.m_SlotDetailList[byInputIdxSlot].Analog_Range[byInputIdxCh], out fHighRange, out fLowRange);
                // Index 0 is the low end and index 1 the high end of the user scale, which is how
                // the mapping formula below uses them.
                float fScaleLow = rdc.Get_ScalingsF(0);
                float fScaleHigh = rdc.Get_ScalingsF(1);
                // A scaling range of 0..0 means no user scale. In that case the module's own range
                // limits are used, and "(S)" is not shown.
                if((fScaleHigh == 0) && (fScaleLow == 0))
                {
                    bIsScale = false;
                }
                else
                {
                    bIsScale = true;
                }
                if (rdc.byOperationType == (byte)RuleOperationType.ChangePercent)
                {
                    // For ChangePercent the stored value is shown directly as a whole percent of
                    // full scale range, with no range mapping.
                    fValue = Convert.ToUInt32(rdc.iScalingResult);
                    strValue = fValue.ToString("0") + " % FSR";		//	Percentage of FULL SCALE RANGE
                }
                else
                {
                    // These two module types use a 0-4095 count range; all others use 0-65535.
                    if ((m_SlotDetailList[byInputIdxSlot].GetAdam5000Type() == Adam5000Type.Adam5017H) ||
                        (m_SlotDetailList[byInputIdxSlot].GetAdam5000Type() == Adam5000Type.Adam5017UH))
                    {
                        iMaxAIScale = 4095;
                    }
                    else
                    {
                        iMaxAIScale = 65535;
                    }
                    if (!bIsScale)
                    {
                        // This maps the raw count linearly onto the range. For example, a 0-10
                        // range with count 32767 of 65535 gives about 5.00.
                        fValue = fLowRange + Convert.ToSingle((float)rdc.iScalingResult * (fHighRange - fLowRange) / (float)iMaxAIScale);  
                    }
                    else
                    {
                        // With a user scale the count maps onto that scale instead. For example, a
                        // scale of 0 to 100 with count 65535 of 65535 gives 100.00, and a
                        // 4095-count module at count 2048 on the same scale gives about 50.01.
                        fValue = fScaleLow + Convert.ToSingle((float)rdc.iScalingResult * (fScaleHigh - fScaleLow) / (float)iMaxAIScale); 
                    }
                    // Mapped values always show two decimals, so an exact 5 appears as 5.00.
                    strValue = fValue.ToString("0.00");
                }
                // The "(S)" tag comes after the channel text and its trailing space, giving for
                // example "(S2) AI3 (S) >= 100.00".
                if(bIsScale)
                {
                    strInput += "(S)";
                }
                if (rdc.byPostOperationType == (byte)RuleOperationType.GreaterEqual)
                {
                    strInput += " >= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.LessEqual)
                {
                    strInput += " <= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.Equal)
                {
                    strInput += " = ";
                }
                else     // Default Operation-Type
                {
                    strInput += " >= ";
                }
                strInput += strValue;
            } 
            else if (byInputType == (byte)RuleInputType.AO)
            {
                //  Input intends
                strInput = strSlot + "AO" + byInputIdxCh.ToString() + " ";
                //  Analog Input/Output Range Scale
                float fHighRange, fLowRange, fValue;
                string strValue = string.Empty;
                bool bIsScale = false;
                // Uses the same analog range lookup for the AO channel, so the slot and channel
                // must exist here too.
                AnalogInput.GetRangeHighLow(this.m_SlotDetailList[byInputIdxSlot].GetAdam5000Type(),
                                 this.m_SlotDetailList[byInputIdxSlot].Analog_Range[byInputIdxCh],out fHighRange, out fLowRange);
                // ==============================================================================
                float fScaleLow = rdc.Get_ScalingsF(0);
                float fScaleHigh = rdc.Get_ScalingsF(1);
                // Same unscaled test as the AI branch: both scale ends zero means the module range
                // is used.
                if((fScaleHigh == 0) && (fScaleLow == 0))
                {
                    bIsScale = false;
                }
                else
                {
                    bIsScale = true;
                }
                // ==============================================================================
                if (rdc.byOperationType == (byte)RuleOperationType.ChangePercent)
                {
                    // Same whole-percent display as the AI branch, with no range mapping.
                    fValue = Convert.ToUInt32(rdc.iScalingResult);
                    strValue = fValue.ToString("0") + " % FSR";		//	Percentage of FULL SCALE RANGE
                }
                else
                {
                    // ==============================================================================
                    //	[Correcting Step 1] Checking AI-LSB-Value and Source-Value-Range of GCL-Scale
                    // ==============================================================================
                    if (m_SlotDetailList[byInputIdxSlot].GetAdam5000Type() == Adam5000Type.Adam5024)
                    {
                        // ------------------------------------------------------------------------------
                        //  All channels of 5024 are AO only
                        // ------------------------------------------------------------------------------
                        iMaxAIScale = 4095;
                    }
                    else
                    {
                        iMaxAIScale = 65535;
                    }
                    if (!bIsScale)          //	Not Use Ratio. Use the original decimal.
                    {
                        // Same linear mapping as the AI branch. Only the module type tested above
                        // uses 4095 counts; every other type uses 65535.
                        fValue = fLowRange + Convert.ToSingle((float)rdc.iScalingResult * (fHighRange - fLowRange) / (float)iMaxAIScale);  
                    }
                    else
                    {
                        fValue = fScaleLow + Convert.ToSingle((float)rdc.iScalingResult * (fScaleHigh - fScaleLow) / (float)iMaxAIScale); 
                    }
                    strValue = fValue.ToString("0.00");
                }
                if(bIsScale)
                {
                    strInput += "(S)";
                }
                if (rdc.byPostOperationType == (byte)RuleOperationType.GreaterEqual)
                {
                    strInput += " >= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.LessEqual)
                {
                    strInput += " <= ";
                }
                else if (rdc.byPostOperationType == (byte)RuleOperationType.Equal)
                {
                    strInput += " = ";
                }
                else     // Default Operation-Type
                {
                    strInput += " >= ";
                }
                strInput += strValue;
            }
            else if (byInputType == (byte)RuleInputType.Timer)
            {
                // Timer presets are stored in hundredths of a second, and integer division drops
                // the fraction; for example 250 shows as 2(sec).
                strInput = strSlot + "Timer" + byInputIdxCh.ToString() +  " >= " +
                           Convert.ToString(rdc.iScalingResult/100) + "(sec)";
            }
            else if (byInputType == (byte)RuleInputType.Rule)
            {
                // The text shows idxRule, which is the number shown in the first column for the previous rule.
                strInput = strSlot + "Rule" + Convert.ToString(idxRule);
            }
            else
            {
                // Catches every type value not handled above, including values outside the
                // enumeration.
                strInput = strSlot + "Bypass";
            }
            return strInput;
        }

        /// <summary>
        /// Maps byLogicType to one of four names. Nand and Nor each get their own label.
        /// </summary>
        private string GetStrLogic(int idxRule)
        {
            string strLogic = "";
            byte byLogicType = m_Rules[idxRule].byLogicType;
            if (byLogicType == (byte)RuleLogicType.And)
            {
                strLogic = "AND";
            }
            else if (byLogicType == (byte)RuleLogicType.Or)
            {
                strLogic = "OR";
            }
            else if (byLogicType == (byte)RuleLogicType.Nand)
            {
                strLogic = "NAND";
            }
            else if (byLogicType == (byte)RuleLogicType.Nor)
            {
                strLogic = "NOR";
            }
            else
            {
                // An unknown logic type is shown as "AND".
                strLogic = "AND";
            }
            return strLogic;
        }

        /// <summary>
        /// OnlyOnce shows its parameter as a period in milliseconds; for example, 500 gives
        /// "Ex.Period 500(ms)". Any type other than the two listed shows "???".
        /// </summary>
        private string GetStrCondition(int idxRule)
        {
            string strCondition = "";
            byte byConditionType = m_Rules[idxRule].byConditionType;
            uint iConditionParameter = m_Rules[idxRule].iConditionParameter;
            if (byConditionType == (byte)RuleConditionType.OnlyOnce)
            {
                strCondition = "Ex.Period " + Convert.ToString(iConditionParameter) + "(ms)";
            }
            else if (byConditionType == (byte)RuleConditionType.IfNotMet)
            {
                // Because idxRule is zero-based, idxRule + 1 here is the number of the current
                // rule as shown in the list.
                strCondition = "SendToNextRule" + Convert.ToString(idxRule + 1);
            }
            else
            {
                strCondition = "???";
            }
            return strCondition;
        }

        /// <summary>
        /// Builds the text for one of a rule's three outputs. The text has a target prefix, then
        /// the output name with iOutputMbAddr, then a state or value taken from the details'
        /// byTargetRange[1] or iOutputVal. For most types, a byTargetRange[1] value that matches no
        /// listed case adds nothing after the name.
        /// </summary>
        private string GetStrOutput(int idxRule, int idxOutput)
        {
            string strOutput = "";
            // The slot prefix is used only for local outputs. Remote outputs replace it with an
            // address.
            string strSlot = "(S" + m_Rules[idxRule].byOutputSlot[idxOutput].ToString() + ") ";
            RuleDetailsClass rdc = m_Rules[idxRule].ruleDetails[idxOutput];
            byte byOutputType = m_Rules[idxRule].byOutputType[idxOutput];
            // The cast to byte keeps only the low eight bits of the address for display.
            byte iOutputMbAddr = (byte)m_Rules[idxRule].iOutputMbAddr[idxOutput];
            // ==============================================================================
            // [1] Output IP's IP
            // ==============================================================================
            int idxIP = rdc.byIdxIP;
            // IP index 15 means the output goes to this module and is shown by slot. Any other
            // index selects an entry of m_byIPs, which must then exist.
            if (idxIP == 15)                      // Localhost
            {
                strOutput += strSlot;
            }
            else
            {
                // Remote outputs show the four stored bytes as a dotted address followed by a
                // colon, and the slot number is not shown for them. An idxIP past the end of
                // m_byIPs throws, and RefreshConfiguration then leaves that cell as it was.
                string strIP = string.Format("{0}.{1}.{2}.{3}", m_byIPs[idxIP][0],
                    m_byIPs[idxIP][1], m_byIPs[idxIP][2], m_byIPs[idxIP][3]);
                strOutput = strOutput + strIP + ":";
            }
            // ==============================================================================
            // [2] Output Type
            // ==============================================================================
            if (byOutputType == 0)
            {
                // NOP returns early, so nothing is added after the address prefix.
                strOutput += "NOP";
                return strOutput;
            }
            if ((byOutputType == (byte)RuleOutputType.DO) ||
                (byOutputType == (byte)RuleOutputType.AuxFlag))
            {
                if (byOutputType == (byte)RuleOutputType.DO)
                {
                    // For example, a local DO at address 5 on slot 1 with Set gives "(S1) DO5
                    // True".
                    strOutput = strOutput + "DO" + iOutputMbAddr.ToString();
                }
                else
                {
                    strOutput = strOutput + "AuxFlag" + iOutputMbAddr.ToString();
                }
                //	False or True
                if ((rdc.byTargetRange[1] == (byte)RuleBitSetType.Reset) ||
                    (rdc.byTargetRange[1] == (byte)RuleBitSetType.Off))
                {
                    strOutput += " False";
                }
                else if ((rdc.byTargetRange[1] == (byte)RuleBitSetType.Set) ||
                         (rdc.byTargetRange[1] == (byte)RuleBitSetType.On))
                {
                    strOutput += " True";
                }
            }
            else if (byOutputType == (byte)RuleOutputType.DI_Cnt)
            {
                //	Cnt
                strOutput = strOutput + "DiCnt" + iOutputMbAddr.ToString();
                // Only Stop, Start and R_Reset are shown; any other value leaves just the name.
                if (rdc.byTargetRange[1] == (byte)RuleBitSetType.Stop)
                {
                    strOutput += " Stop";
                }
                else if (rdc.byTargetRange[1] == (byte)RuleBitSetType.Start)
                {
                    strOutput += " Start";
                }
                else if (rdc.byTargetRange[1] == (byte)RuleBitSetType.R_Reset)
                {
                    strOutput += " Reset";
                }
            }
            else if (byOutputType == (byte)RuleOutputType.DO_Cnt)
            {
                //	Cnt
                strOutput = strOutput + "Cnt" + iOutputMbAddr.ToString();
                // Only Set, shown as a positive edge trigger, and R_Reset get text here.
                if (rdc.byTargetRange[1] == (byte)RuleBitSetType.Set)
                {
                    strOutput += " Positive edge trigger";
                }
                else if (rdc.byTargetRange[1] == (byte)RuleBitSetType.R_Reset)
                {
                    strOutput += " Reset";
                }
            }
            else if (byOutputType == (byte)RuleOutputType.DO_Pulse)
            {
                //	Pulse
                strOutput = strOutput + "Pulse" + iOutputMbAddr.ToString();
                // Set shows Continue and Stop shows Stop. Any other value falls through to the
                // pulse count below.
                if (rdc.byTargetRange[1] == (byte)RuleBitSetType.Set)
                {
                    strOutput += " Continue";
                }
                else if (rdc.byTargetRange[1] == (byte)RuleBitSetType.Stop)
                {
                    strOutput += " Stop";
                }
                else
                {
                    // Any value other than Set or Stop shows the pulse count from iOutputVal.
                    strOutput = strOutput + " Output #:" + rdc.iOutputVal.ToString();
                }
            }
            else if (byOutputType == (byte)RuleOutputType.AO)
            {
                // A fixed 4095-count scale for every AO output, whatever the module.
                uint iMaxAORange = 4095;
                // ------------------------------------------------------------------------------
                //	AO
                // ------------------------------------------------------------------------------
                strOutput = strOutput + "AO" + iOutputMbAddr.ToString() + " ";
                // The target ID is read big-endian from two bytes. Only the ID 9216 gets a value;
                // any other AO target shows only the channel.
                if (BitConverter.ToUInt16(new byte[] { rdc.byTargetID[1], rdc.byTargetID[0] }, 0) == 9216)
                {
                    float fHigh, fLow, fValue;
                    string strPostfix = "mA";
                    // The range code in byTargetRange[1] chooses the physical end points and the
                    // unit used to convert the count.
                    if (rdc.byTargetRange[1] == (byte)A_AnalogOutputRange.O_0_20mA)
                    {
                        fHigh = 20;
                        fLow = 0;
                        strPostfix = "mA";
                    }
                    else if (rdc.byTargetRange[1] == (byte)A_AnalogOutputRange.O_4_20mA)
                    {
                        fHigh = 20;
                        fLow = 4;
                        strPostfix = "mA";
                    }
                    else
                    {
                        // Any range other than the two current ranges is shown as 0-10 V.
                        fHigh = 10;
                        fLow = 0;
                        strPostfix = "V";
                    }
                    // The AO value uses a 0-4095 count range. For example, on 4-20 mA a value of
                    // 2048 gives about 12.0mA.
                    fValue = fLow + Convert.ToSingle((float)rdc.iOutputVal * (fHigh - fLow) / (float)iMaxAORange);
                    // One decimal place is shown, so 12.004 appears as 12.0mA.
                    strOutput = strOutput + fValue.ToString("0.0") + strPostfix;
                }
            }
            else if (byOutputType == (byte)RuleOutputType.RemoteMsg)
            {
                //	Remote Msg
                strOutput += "RemoteMsg";
            }
            else if (byOutputType == (byte)RuleOutputType.Timer)
            {
                //	Timer
                strOutput = strOutput + "Timer" + iOutputMbAddr.ToString();
                // Only OffDelay is named; every other value is shown as ON-Delay.
                if (rdc.byTargetRange[1] == (byte)RuleTimerType.OffDelay)
                {
                    strOutput += " OFF-Delay";
                }
                else
                {
                    strOutput += " ON-Delay";
                }
            }
            else
            {
                // Unknown output types replace the whole string, including the address prefix,
                // with "Bypass".
                strOutput = "Bypass";
                return strOutput;
            }

            return strOutput;
        }


        /// <summary>
        /// Dispatches by comparing the clicked button with the three button fields. The separator
        /// matches none of them and does nothing.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button.Equals(tBarBtnSave))
            {
                ProjectSave();
            }
            else if (e.Button.Equals(tBarBtnOpen))
            {
                // The list is redrawn only when ProjectOpen returns true; a cancelled or rejected
                // file leaves the view as it was.
                if(ProjectOpen()) 
                {
                    // ==============================================================================
                    //  [Step 1] Refresh all windows datum
                    // ==============================================================================
                    RefreshConfiguration();
                    // Widths are recomputed because the loaded text can be longer or shorter than
                    // before.
                    ClassBasicFcn.AdjustListViewColumns(ref listViewProj);
                }
            }
            else if (e.Button.Equals(tBarBtnOK))
            {
                // Reached only if tBarBtnOK is made visible. The Exit button calls the same
                // method.
                ProjectOK();             
            }
        }

        /// <summary>
        /// Builds the whole file as one byte array in memory, then writes it in a single call.
        /// After the 28-byte header come every rule's bytes back to back, then GCL_NoteMaxSize
        /// bytes per note, then four bytes per IP. Any exception is caught and shown as a failed
        /// save, including the one raised when m_Rules is empty and m_Rules[0] is read.
        /// </summary>
        private void ProjectSave()
        {
            FileStream fs = null;
            BinaryWriter w = null;
            byte[] bRuleByte;
            byte[] bTemp; 
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "GCL file (*.gcl)|*.gcl";
            dlg.RestoreDirectory = true;
            // Only a suggested name. The dialog's filter supplies the .gcl extension.
            dlg.FileName = "GCL_ADAM-5000 TCP Ethernet IO";
            // Cancelling the dialog writes nothing and shows no message.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // FileMode.Create replaces any existing file of that name.
                    fs = new FileStream(dlg.FileName, FileMode.Create);
                    w = new BinaryWriter(fs);
                    //--> 1. Write File Header
                    string strHeader = "ADAM5000_GCL4.01";
                    // The tag is 16 ASCII characters, which exactly fill bytes 0 to 15 ahead of
                    // the size field.
                    byte[] bHeader = System.Text.Encoding.ASCII.GetBytes(strHeader);
                    // The size is computed from rule 0's byte length, so every rule is expected to
                    // serialize to the same length. For example, 4 rules of 100 bytes, 4 notes and
                    // 8 IPs give 28 + 400 + 1200 + 32 = 1660 bytes.
                    bRuleByte = m_Rules[0].GetAllBytesArray();
                    //--> 2. Calc. file size and Init. Byte Array
                    uint iTotalSize = Convert.ToUInt32((28 + bRuleByte.Length * m_Rules.Length +
                                                            GCL_NoteMaxSize * m_strNotes.Length + m_byIPs.Length * 4));
                    // A new array starts all zero, which supplies the note padding. The size and
                    // sum bytes are set last.
                    byte[] bTotal = new byte[iTotalSize];
                    System.Array.Copy(bHeader, 0, bTotal, 0, bHeader.Length);
                    
                    //--> 4. Calc. Total Sum
                    ulong iTotalSum = 0;
                    //--> 5. Write Rules
                    for (int i = 0; i < m_Rules.Length; i++)
                    {
                        // Each rule is serialized again here, so the content written is the
                        // current state of every rule.
                        bRuleByte = m_Rules[i].GetAllBytesArray();
                        // Rule i begins at 28 + i * rule length; ProjectOpen reads it back at the
                        // same offset.
                        System.Array.Copy(bRuleByte, 0, bTotal, 28 + i * bRuleByte.Length, bRuleByte.Length);
                        //--> 6. Calc. Rule Bytes Sum
                        for (int m = 0; m < bRuleByte.Length; m++) iTotalSum += bRuleByte[m];
                    }
                    //--> 7. Write Notes
                    for (int i = 0; i < m_strNotes.Length; i++)
                    {
                        // Each note is padded to GCL_NoteMaxSize with zero bytes from the array's
                        // initial value. A note longer than that would overflow into the next slot
                        // or past the array, and the catch below would report a failed save.
                        bTemp = System.Text.Encoding.ASCII.GetBytes(m_strNotes[i]);
                        // Notes begin right after the last rule. The offset uses the rule length
                        // left in bRuleByte by the loop above.
                        System.Array.Copy(bTemp, 0, bTotal, 28 + (m_Rules.Length * bRuleByte.Length) + i * GCL_NoteMaxSize,
                                          bTemp.Length);
                        //--> 8. Calc. Note Bytes Sum
                        for (int m = 0; m < bTemp.Length; m++) iTotalSum += bTemp[m];
                    }
                    //--> 9. Write Remote IP Struct
                    for (int i = 0; i < m_byIPs.Length; i++)
                    {
                        // Each IP entry takes exactly 4 bytes, so every m_byIPs[i] must hold at
                        // least four elements.
                        System.Array.Copy(m_byIPs[i], 0, bTotal, 28 + (m_Rules.Length * bRuleByte.Length) +
                                                           m_strNotes.Length * GCL_NoteMaxSize + i * 4, 4);
                        //--> 10. Calc. IP Bytes Sum
                        for (int m = 0; m < 4; m++) iTotalSum += m_byIPs[i][m];
                    }
                    //--> 11. Total File Size and Sum
                    uint FileSize = iTotalSize - 28;
                    // Header layout: bytes 0-15 hold the ASCII tag, 16-19 the payload size
                    // big-endian, 20-27 the byte sum big-endian. ProjectOpen reads the size from
                    // the same four bytes and checks it against the file length.
                    bTotal[16] = (byte)(FileSize>>24);
                    // In the 1660-byte example, FileSize is 1632, so bytes 16 to 19 become 0, 0, 6
                    // and 96.
                    bTotal[17] = (byte)(FileSize>>16);
                    bTotal[18] = (byte)(FileSize>>8);
                    bTotal[19] = (byte)FileSize;
                    bTotal[20] = (byte)(iTotalSum>>56);
                    bTotal[21] = (byte)(iTotalSum>>48);
                    bTotal[22] = (byte)(iTotalSum>>40);
                    bTotal[23] = (byte)(iTotalSum>>32);
                    bTotal[24] = (byte)(iTotalSum>>24);
                    bTotal[25] = (byte)(iTotalSum>>16);
                    bTotal[26] = (byte)(iTotalSum>>8);
                    bTotal[27] = (byte)iTotalSum;
                    // The whole file goes out in one write, after every offset and every header
                    // byte has been set.
                    w.Write(bTotal);
                    // The writer is closed before the stream, which flushes the buffered data to
                    // disk.
                    if (w != null)
                    {
                        w.Close();
                        w = null;
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                    }
                    MessageBox.Show("Save GCL project successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1);
                }
                catch (Exception error)
                {
                    // Closing in the catch releases the file handle even when the write failed
                    // partway.
                    if (w != null)
                    {
                        w.Close();
                        w = null;
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                    }
                    MessageBox.Show("Failed to save project.\n" + error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Returns true only when a chosen file passes the length and sum checks and its bytes have
        /// been copied into m_Rules, m_strNotes and m_byIPs. The file carries no rule or IP count,
        /// so it is parsed using the lengths of the arrays this form was given. Every outcome other
        /// than a cancelled dialog shows one message box.
        /// </summary>
        private bool ProjectOpen()
        {
            byte[] bByteProj;
            int iFileLength = 0;
            bool bIsLegal = false;
            int i = 0;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "GCL file (*.gcl)|*.gcl";
            dlg.RestoreDirectory = true;
            FileStream fs = null;
            BinaryReader r = null;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Opened read-only; the file itself is never changed.
                    fs = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read);
                    r = new BinaryReader(fs);
                    //--> 1. Read File, convert to byte array
                    FileInfo fi = new FileInfo(dlg.FileName);
                    // Convert.ToInt32 throws for files longer than int.MaxValue bytes, and the
                    // catch reports that as a failed open.
                    iFileLength = Convert.ToInt32(fi.Length);		//  Get Project File Length
                    bByteProj = new byte[iFileLength];
                    // A file of 28 bytes or fewer skips every check below and is reported as
                    // illegal, because bIsLegal stays false.
                    bByteProj = r.ReadBytes(iFileLength);			//  Read file to byte array
                    //--> 2. Get Total File Size
                    if (iFileLength > 28)				// header + total size + total sum = 28
                    {
                        //-->	Get Total file Size
                        uint iTotalSize = (Convert.ToUInt32(bByteProj[16] << 24) | Convert.ToUInt32(bByteProj[17] << 16)
                                         | Convert.ToUInt32(bByteProj[18] << 8) | Convert.ToUInt32(bByteProj[19]));
                        //--> 4. Check File Size
                        byte[] bRuleByte = new byte[(iTotalSize - m_Rules.Length * GCL_NoteMaxSize - m_byIPs.Length * 4)/m_Rules.Length];
                        // The header stores only the payload size, so a file is accepted only when
                        // that size plus the 28 header bytes equals the real file length.
                        // Truncated or padded files fail here and are reported as illegal.
                        if (iTotalSize + 28 == iFileLength)
                        {
                            //--> 5. Cal file's byte sum
                            ulong iTotalSum = 0;
                            // The sum covers every byte after the 28-byte header, just as
                            // ProjectSave summed rules, notes and IPs. Zero padding in notes adds
                            // nothing, so the sums match.
                            for (i = 28; i < iFileLength; i++) iTotalSum += (bByteProj[i]);
                            //--> 6. check file's byte sum for GCL format
                            if ((Convert.ToUInt64(bByteProj[20] << 24) | Convert.ToUInt64(bByteProj[21] << 16)
                               | Convert.ToUInt64(bByteProj[22] << 8) | Convert.ToUInt64(bByteProj[23])
							   | Convert.ToUInt64(bByteProj[24] << 24) | Convert.ToUInt64(bByteProj[25] << 16)
                               | Convert.ToUInt64(bByteProj[26] << 8) | Convert.ToUInt64(bByteProj[27])) ==
                                 iTotalSum)
                            {
                                //-->	Set Rule(Byte to .NET structure)
                                for (i = 0; i < m_Rules.Length; i++)
                                {
                                    // The rule length is the payload minus the notes and IPs,
                                    // divided by the rule count. For a 1632-byte payload with 4
                                    // rules and 8 IPs that is (1632 - 1200 - 32) / 4 = 100. Rule i
                                    // is then copied from 28 + i * 100, the same offset
                                    // ProjectSave used.
                                    System.Array.Copy(bByteProj, 28 + i * bRuleByte.Length,
                                                      bRuleByte, 0, bRuleByte.Length);
                                    // The same buffer is reused for every rule and is overwritten
                                    // by the next iteration's copy.
                                    m_Rules[i].SetAllBytesArray(ref bRuleByte);
                                }
                                //-->	Set Note
                                byte[] bTemp = new byte[GCL_NoteMaxSize];
                                // Reads m_Rules.Length notes, each GCL_NoteMaxSize bytes, starting
                                // right after the last rule.
                                for (i = 0; i < m_Rules.Length; i++)
                                {
                                    System.Array.Copy(bByteProj, 28 + (m_Rules.Length * bRuleByte.Length) +
                                                                      i * GCL_NoteMaxSize, bTemp, 0, GCL_NoteMaxSize);
                                    // The whole 300-byte slot is decoded, so trailing zero padding
                                    // stays in the note string.
                                    m_strNotes[i] = System.Text.Encoding.ASCII.GetString(bTemp);
                                }
                                //-->	Set GCL Info
                                for (i = 0; i < m_byIPs.Length; i++)
                                {
                                    // Each IP is copied into the existing inner array of m_byIPs,
                                    // so those arrays must already hold at least four bytes.
                                    System.Array.Copy(bByteProj, 28 + (m_Rules.Length * bRuleByte.Length) + (m_Rules.Length * GCL_NoteMaxSize) +
                                                      i * 4, m_byIPs[i], 0, 4);
                                }
                                // Marks the data as changed, so closing the dialog returns
                                // DialogResult.OK and the caller knows the rule arrays were
                                // replaced.
                                m_bIsOpen = true;
                                bIsLegal = true;
                            }
                        }
                    }
                    // The reader and stream are closed before any message box, so the file is not
                    // held open while the user reads the message.
                    if (r != null)
                    {
                        r.Close();
                        r = null;
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                    }
                    // A file that was read but failed the size or sum check gets here without an
                    // exception and returns false.
                    if (!bIsLegal)
                    {
                        MessageBox.Show("The file format is illegal GCL project file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    MessageBox.Show("Open GCL project successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1);
                    return true;
                }
                catch (Exception error)
                {
                    if (r != null)
                    {
                        r.Close();
                        r = null;
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                    }
                    MessageBox.Show("Failed to open project.\n" + error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            // Cancelling the dialog returns false with no message.
            return false;
        }

        private void ProjectOK()
        {
            // DialogResult is set only after a successful open. A plain exit otherwise closes with
            // the default result, so the caller keeps its own state.
            if (m_bIsOpen)
            {
                // Setting DialogResult on a form shown as a dialog also ends the dialog, and the
                // Close below then covers the case where it was not shown that way.
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        /// <summary>
        /// The visible Exit button. It goes through ProjectOK so that a successful open is reported
        /// to the caller.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ProjectOK();
        }

    }
}
