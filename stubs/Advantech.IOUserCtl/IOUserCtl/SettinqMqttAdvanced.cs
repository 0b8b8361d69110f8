// Stand-in for Advantech.IOUserCtl.SettinqMqttAdvanced of the outside user-control library: the
// "Advanced" MQTT page of a cloud-capable module. It shows the user-defined publish settings (will,
// connect message, publish topic, a message/status/topic per channel) and subscribe settings (topics
// per channel), lets the user edit them, and hands them back in MqttAdvPubParam / MqttAdvSubParam
// when Apply is pressed. The form that hosts it reads and writes the module.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.IOUserCtl
{
    /// <summary>Whether a module's firmware has a per-channel publish status field.</summary>
    public enum MqttFieldSupported
    {
        SupportUnknown,
        IsSupported,
        NotSupported
    }

    public class SettinqMqttAdvanced : UserControl
    {
        /// <summary>User-defined publish settings as edited on the page.</summary>
        public class MqttAdvPubParam
        {
            public bool UserPublishEnable;
            public string UserWillName;
            public string UserWillMsg;
            public string UserConnectMsg;
            public string UserPubTopName;
            public string[] DiPublishMsg;
            /// <summary>Empty when the module has no DI status field.</summary>
            public string[] DiPublishStatus;
            public string[] DoPublishMsg;
            public string[] DoPublishStatus;
            public string UserAiTypeCodeMsg;
            public string[] AiPublishMsg;
            public string[] AiPublishStatus;
            public string[] AiPublishTopicTypeCode;
            public string UserAoTypeCodeMsg;
            public string[] AoPublishMsg;
            public string[] AoPublishStatus;
            public string[] AoPublishTopicTypeCode;
        }

        /// <summary>User-defined subscribe settings as edited on the page.</summary>
        public class MqttAdvSubParam
        {
            public bool UserSubscribeEnable;
            public string SubMsgAITypeCode;
            public string[] SubscribeAiTypeCode;
            public string DoMessageControl;
            public string[] SubscribeDoTopic;
            public string SubMsgAoTypeCode;
            public string[] SubscribeAoTypeCode;
            public string AoMessageControl;
            public string[] SubscribeAoTopic;
        }

        public delegate void EventHandler_ApplyAdvPubSettingsClick(MqttAdvPubParam param);
        public delegate void EventHandler_ApplyAdvSubSettingsClick(MqttAdvSubParam param);

        public event EventHandler_ApplyAdvPubSettingsClick ApplyAdvPubSettingsClick;
        public event EventHandler_ApplyAdvSubSettingsClick ApplyAdvSubSettingsClick;

        private const string AzurePublishPrefix = "devices/{0}/messages/events/";
        private const string AzureSubscribeStart = "devices/";
        private const string AzureSubscribePart = "/messages/devicebound/";

        // Publish grid columns
        private const int ColPubChannel = 0, ColPubMsg = 1, ColPubStatus = 2, ColPubTopic = 3;
        // Subscribe grid columns
        private const int ColSubChannel = 0, ColSubTypeCode = 1, ColSubControl = 2;

        private readonly CheckBox m_chkPublish = new CheckBox();
        private readonly TextBox m_txtWillName = new TextBox();
        private readonly TextBox m_txtWillMsg = new TextBox();
        private readonly TextBox m_txtConnectMsg = new TextBox();
        private readonly TextBox m_txtPubTopic = new TextBox();
        private readonly TextBox m_txtAiTypeCodeMsg = new TextBox();
        private readonly TextBox m_txtAoTypeCodeMsg = new TextBox();
        private readonly DataGridView m_gridPub = new DataGridView();
        private readonly Button m_btnApplyPub = new Button();

        private readonly CheckBox m_chkSubscribe = new CheckBox();
        private readonly TextBox m_txtSubAiTypeCode = new TextBox();
        private readonly TextBox m_txtDoControl = new TextBox();
        private readonly TextBox m_txtSubAoTypeCode = new TextBox();
        private readonly TextBox m_txtAoControl = new TextBox();
        private readonly DataGridView m_gridSub = new DataGridView();
        private readonly Button m_btnApplySub = new Button();

        private readonly Label m_lblAnnotation = new Label();

        private int m_aiCount, m_aoCount, m_diCount, m_doCount;
        private MqttFieldSupported m_diStatus, m_doStatus, m_aiStatus, m_aoStatus;

        public SettinqMqttAdvanced()
        {
            Size = new Size(620, 470);
            // The form's tab page is lower than the page: it fills the page and scrolls to the Apply buttons.
            Dock = DockStyle.Fill;
            AutoScroll = true;
            TabControl tabs = new TabControl();
            tabs.SetBounds(0, 0, 620, 430);
            TabPage pagePub = new TabPage("Publish");
            TabPage pageSub = new TabPage("Subscribe");
            tabs.TabPages.Add(pagePub);
            tabs.TabPages.Add(pageSub);

            m_chkPublish.Text = "Enable user defined publish";
            m_chkPublish.SetBounds(8, 6, 300, 20);
            pagePub.Controls.Add(m_chkPublish);
            AddField(pagePub, "Will Topic", m_txtWillName, 30);
            AddField(pagePub, "Will Message", m_txtWillMsg, 56);
            AddField(pagePub, "Connect Message", m_txtConnectMsg, 82);
            AddField(pagePub, "Publish Topic", m_txtPubTopic, 108);
            AddField(pagePub, "AI Type Code Message", m_txtAiTypeCodeMsg, 134);
            AddField(pagePub, "AO Type Code Message", m_txtAoTypeCodeMsg, 160);
            SetUpGrid(m_gridPub, new[] { "Channel", "Message", "Status", "Topic (Type Code)" });
            m_gridPub.SetBounds(8, 188, 596, 180);
            pagePub.Controls.Add(m_gridPub);
            m_btnApplyPub.Text = "Apply";
            m_btnApplyPub.SetBounds(520, 372, 84, 26);
            m_btnApplyPub.Click += (s, e) => { if (ApplyAdvPubSettingsClick != null) ApplyAdvPubSettingsClick(GetPubParam()); };
            pagePub.Controls.Add(m_btnApplyPub);

            m_chkSubscribe.Text = "Enable user defined subscribe";
            m_chkSubscribe.SetBounds(8, 6, 300, 20);
            pageSub.Controls.Add(m_chkSubscribe);
            AddField(pageSub, "AI Type Code Message", m_txtSubAiTypeCode, 30);
            AddField(pageSub, "DO Control Message", m_txtDoControl, 56);
            AddField(pageSub, "AO Type Code Message", m_txtSubAoTypeCode, 82);
            AddField(pageSub, "AO Control Message", m_txtAoControl, 108);
            SetUpGrid(m_gridSub, new[] { "Channel", "Type Code Topic", "Control Topic" });
            m_gridSub.SetBounds(8, 136, 596, 232);
            pageSub.Controls.Add(m_gridSub);
            m_btnApplySub.Text = "Apply";
            m_btnApplySub.SetBounds(520, 372, 84, 26);
            m_btnApplySub.Click += (s, e) => { if (ApplyAdvSubSettingsClick != null) ApplyAdvSubSettingsClick(GetSubParam()); };
            pageSub.Controls.Add(m_btnApplySub);

            m_lblAnnotation.SetBounds(4, 434, 612, 32);
            Controls.Add(tabs);
            Controls.Add(m_lblAnnotation);
        }

        private static void AddField(TabPage page, string caption, TextBox box, int y)
        {
            Label label = new Label();
            label.Text = caption;
            label.SetBounds(8, y + 3, 160, 20);
            box.SetBounds(172, y, 432, 22);
            page.Controls.Add(label);
            page.Controls.Add(box);
        }

        private static void SetUpGrid(DataGridView grid, string[] columns)
        {
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            foreach (string c in columns)
                grid.Columns.Add(c.Replace(" ", ""), c);
            grid.Columns[0].ReadOnly = true;
        }

        /// <summary>Builds one row per channel: the AI channels first, then AO, DI and DO.</summary>
        public void SetChannelAmoung(int aiAmount, int aoAmount, int diAmount, int doAmount)
        {
            m_aiCount = aiAmount; m_aoCount = aoAmount; m_diCount = diAmount; m_doCount = doAmount;
            m_gridPub.Rows.Clear();
            m_gridSub.Rows.Clear();
            for (int i = 0; i < aiAmount; i++) { m_gridPub.Rows.Add("AI " + i, "", "", ""); m_gridSub.Rows.Add("AI " + i, "", ""); }
            for (int i = 0; i < aoAmount; i++) { m_gridPub.Rows.Add("AO " + i, "", "", ""); m_gridSub.Rows.Add("AO " + i, "", ""); }
            for (int i = 0; i < diAmount; i++) m_gridPub.Rows.Add("DI " + i, "", "", "");
            for (int i = 0; i < doAmount; i++) { m_gridPub.Rows.Add("DO " + i, "", "", ""); m_gridSub.Rows.Add("DO " + i, "", ""); }

            // Only AI and AO publish a type code topic; only AI has no control topic; only DO has no type code topic.
            for (int i = 0; i < aiAmount + aoAmount + diAmount + doAmount; i++)
                SetReadOnly(m_gridPub.Rows[i].Cells[ColPubTopic], i >= aiAmount + aoAmount);
            for (int i = 0; i < aiAmount; i++)
                SetReadOnly(m_gridSub.Rows[i].Cells[ColSubControl], true);
            for (int i = 0; i < doAmount; i++)
                SetReadOnly(m_gridSub.Rows[aiAmount + aoAmount + i].Cells[ColSubTypeCode], true);
            ApplyStatusSupport();
        }

        private static void SetReadOnly(DataGridViewCell cell, bool readOnly)
        {
            cell.ReadOnly = readOnly;
            cell.Style.BackColor = readOnly ? SystemColors.Control : SystemColors.Window;
        }

        private int PubRow(string kind, int ch)
        {
            switch (kind)
            {
                case "AI": return ch;
                case "AO": return m_aiCount + ch;
                case "DI": return m_aiCount + m_aoCount + ch;
                default: return m_aiCount + m_aoCount + m_diCount + ch;
            }
        }

        private int SubRow(string kind, int ch)
        {
            switch (kind)
            {
                case "AI": return ch;
                case "AO": return m_aiCount + ch;
                default: return m_aiCount + m_aoCount + ch;
            }
        }

        private void SetPubCell(string kind, int ch, int col, string value)
        {
            m_gridPub.Rows[PubRow(kind, ch)].Cells[col].Value = value ?? "";
        }

        private void SetSubCell(string kind, int ch, int col, string value)
        {
            m_gridSub.Rows[SubRow(kind, ch)].Cells[col].Value = value ?? "";
        }

        private string[] ReadPub(string kind, int count, int col)
        {
            string[] values = new string[count];
            for (int i = 0; i < count; i++)
                values[i] = Convert.ToString(m_gridPub.Rows[PubRow(kind, i)].Cells[col].Value);
            return values;
        }

        private string[] ReadSub(string kind, int count, int col)
        {
            string[] values = new string[count];
            for (int i = 0; i < count; i++)
                values[i] = Convert.ToString(m_gridSub.Rows[SubRow(kind, i)].Cells[col].Value);
            return values;
        }

        private void ApplyStatusSupport()
        {
            MarkStatus("AI", m_aiCount, m_aiStatus);
            MarkStatus("AO", m_aoCount, m_aoStatus);
            MarkStatus("DI", m_diCount, m_diStatus);
            MarkStatus("DO", m_doCount, m_doStatus);
        }

        private void MarkStatus(string kind, int count, MqttFieldSupported support)
        {
            for (int i = 0; i < count; i++)
                SetReadOnly(m_gridPub.Rows[PubRow(kind, i)].Cells[ColPubStatus], support != MqttFieldSupported.IsSupported);
        }

        private MqttAdvPubParam GetPubParam()
        {
            MqttAdvPubParam p = new MqttAdvPubParam();
            p.UserPublishEnable = m_chkPublish.Checked;
            p.UserWillName = m_txtWillName.Text;
            p.UserWillMsg = m_txtWillMsg.Text;
            p.UserConnectMsg = m_txtConnectMsg.Text;
            p.UserPubTopName = m_txtPubTopic.Text;
            p.UserAiTypeCodeMsg = m_txtAiTypeCodeMsg.Text;
            p.UserAoTypeCodeMsg = m_txtAoTypeCodeMsg.Text;
            p.DiPublishMsg = ReadPub("DI", m_diCount, ColPubMsg);
            p.DoPublishMsg = ReadPub("DO", m_doCount, ColPubMsg);
            p.AiPublishMsg = ReadPub("AI", m_aiCount, ColPubMsg);
            p.AoPublishMsg = ReadPub("AO", m_aoCount, ColPubMsg);
            // A status array is empty when the module has no such field.
            p.DiPublishStatus = m_diStatus == MqttFieldSupported.IsSupported ? ReadPub("DI", m_diCount, ColPubStatus) : new string[0];
            p.DoPublishStatus = m_doStatus == MqttFieldSupported.IsSupported ? ReadPub("DO", m_doCount, ColPubStatus) : new string[0];
            p.AiPublishStatus = m_aiStatus == MqttFieldSupported.IsSupported ? ReadPub("AI", m_aiCount, ColPubStatus) : new string[0];
            p.AoPublishStatus = m_aoStatus == MqttFieldSupported.IsSupported ? ReadPub("AO", m_aoCount, ColPubStatus) : new string[0];
            p.AiPublishTopicTypeCode = ReadPub("AI", m_aiCount, ColPubTopic);
            p.AoPublishTopicTypeCode = ReadPub("AO", m_aoCount, ColPubTopic);
            return p;
        }

        private MqttAdvSubParam GetSubParam()
        {
            MqttAdvSubParam p = new MqttAdvSubParam();
            p.UserSubscribeEnable = m_chkSubscribe.Checked;
            p.SubMsgAITypeCode = m_txtSubAiTypeCode.Text;
            p.DoMessageControl = m_txtDoControl.Text;
            p.SubMsgAoTypeCode = m_txtSubAoTypeCode.Text;
            p.AoMessageControl = m_txtAoControl.Text;
            p.SubscribeAiTypeCode = ReadSub("AI", m_aiCount, ColSubTypeCode);
            p.SubscribeDoTopic = ReadSub("DO", m_doCount, ColSubControl);
            p.SubscribeAoTypeCode = ReadSub("AO", m_aoCount, ColSubTypeCode);
            p.SubscribeAoTopic = ReadSub("AO", m_aoCount, ColSubControl);
            return p;
        }

        #region Publish setters

        public void SetMqttUserPublishEnable(bool enable) { m_chkPublish.Checked = enable; }
        public bool GetMqttUserPublishEnable() { return m_chkPublish.Checked; }
        public void SetMqttUserWillName(string value) { m_txtWillName.Text = value; }
        public void SetMqttUserWillMsg(string value) { m_txtWillMsg.Text = value; }
        public void SetMqttUserConnectMsg(string value) { m_txtConnectMsg.Text = value; }
        public void SetMqttUserPubTopName(string value) { m_txtPubTopic.Text = value; }
        public void SetMqttUserAITypeCodeMsg(string value) { m_txtAiTypeCodeMsg.Text = value; }
        public void SetMqttUserAoTypeCodeMsg(string value) { m_txtAoTypeCodeMsg.Text = value; }

        public void SetMqttDiPublishMsg(int ch, string value) { SetPubCell("DI", ch, ColPubMsg, value); }
        public void SetMqttDoPublishMsg(int ch, string value) { SetPubCell("DO", ch, ColPubMsg, value); }
        public void SetMqttAiPublishMsg(int ch, string value) { SetPubCell("AI", ch, ColPubMsg, value); }
        public void SetMqttAoPublishMsg(int ch, string value) { SetPubCell("AO", ch, ColPubMsg, value); }

        public void SetMqttDiPublishStatus(int ch, string value) { SetPubCell("DI", ch, ColPubStatus, value); }
        public void SetMqttDoPublishStatus(int ch, string value) { SetPubCell("DO", ch, ColPubStatus, value); }
        public void SetMqttAiPublishStatus(int ch, string value) { SetPubCell("AI", ch, ColPubStatus, value); }
        public void SetMqttAoPublishStatus(int ch, string value) { SetPubCell("AO", ch, ColPubStatus, value); }

        public void SetMqttAiPublishTopicTypeCode(int ch, string value) { SetPubCell("AI", ch, ColPubTopic, value); }
        public void SetMqttAoPublishTopicTypeCode(int ch, string value) { SetPubCell("AO", ch, ColPubTopic, value); }

        public MqttFieldSupported IsMqttDiPublishStatusSupported() { return m_diStatus; }
        public MqttFieldSupported IsMqttDoPublishStatusSupported() { return m_doStatus; }
        public MqttFieldSupported IsMqttAiPublishStatusSupported() { return m_aiStatus; }
        public MqttFieldSupported IsMqttAoPublishStatusSupported() { return m_aoStatus; }

        public void SetMqttDiPublishStatusSupport(MqttFieldSupported support) { m_diStatus = support; ApplyStatusSupport(); }
        public void SetMqttDoPublishStatusSupport(MqttFieldSupported support) { m_doStatus = support; ApplyStatusSupport(); }
        public void SetMqttAiPublishStatusSupport(MqttFieldSupported support) { m_aiStatus = support; ApplyStatusSupport(); }
        public void SetMqttAoPublishStatusSupport(MqttFieldSupported support) { m_aoStatus = support; ApplyStatusSupport(); }

        #endregion

        #region Subscribe setters

        public void SetMqttUserSubscribeEnable(bool enable) { m_chkSubscribe.Checked = enable; }
        public bool GetMqttUserSubscribeEnable() { return m_chkSubscribe.Checked; }
        public void SetSubMsgAITypeCode(string value) { m_txtSubAiTypeCode.Text = value; }
        public void SetSubMsgAoTypeCode(string value) { m_txtSubAoTypeCode.Text = value; }
        public void SetMqttDoMessageControl(string value) { m_txtDoControl.Text = value; }
        public void SetMqttAoMessageControl(string value) { m_txtAoControl.Text = value; }

        /// <summary>Fills the AI type code topics of the subscribe page.</summary>
        public void InitMqttAdvAiSubscribe(ref string[] aiTypeCodeTopics)
        {
            for (int i = 0; i < aiTypeCodeTopics.Length && i < m_aiCount; i++)
                SetSubCell("AI", i, ColSubTypeCode, aiTypeCodeTopics[i]);
        }

        /// <summary>Fills the DO control topics of the subscribe page.</summary>
        public void initMqttAdvDoSubscribe(ref string[] doControlTopics)
        {
            for (int i = 0; i < doControlTopics.Length && i < m_doCount; i++)
                SetSubCell("DO", i, ColSubControl, doControlTopics[i]);
        }

        /// <summary>Fills the AO type code and control topics of the subscribe page.</summary>
        public void InitMqttAdvAoSubscribe(ref string[] aoTypeCodeTopics, ref string[] aoControlTopics)
        {
            for (int i = 0; i < aoTypeCodeTopics.Length && i < m_aoCount; i++)
                SetSubCell("AO", i, ColSubTypeCode, aoTypeCodeTopics[i]);
            for (int i = 0; i < aoControlTopics.Length && i < m_aoCount; i++)
                SetSubCell("AO", i, ColSubControl, aoControlTopics[i]);
        }

        #endregion

        /// <summary>Shows the topic rules of Azure IoT Hub (true) or of a plain MQTT broker (false).</summary>
        public void SetAnnotationText(bool isAzure)
        {
            m_lblAnnotation.Text = isAzure
                ? "Azure IoT Hub: a publish topic starts with devices/{device id}/messages/events/, a subscribe topic with devices/{device id}/messages/devicebound/."
                : "Topics are sent to the MQTT broker as entered; leave a field empty to use the module's default.";
        }

        /// <summary>Enables or disables both Apply buttons.</summary>
        public void SetSettingAppliable(bool appliable)
        {
            m_btnApplyPub.Enabled = appliable;
            m_btnApplySub.Enabled = appliable;
        }

        /// <summary>True when the user publish topic is empty or follows the Azure IoT Hub event topic of the device.</summary>
        public bool VerifyAzurePublishTopicNameFormat(string deviceId)
        {
            string topic = m_txtPubTopic.Text.Trim();
            return topic.Length == 0 || topic.StartsWith(string.Format(AzurePublishPrefix, deviceId), StringComparison.Ordinal);
        }

        /// <summary>True when every subscribe topic entered follows the Azure IoT Hub cloud-to-device topic.</summary>
        public bool VerifyAzureSubscribeTopicNameFormat()
        {
            foreach (DataGridViewRow row in m_gridSub.Rows)
            {
                foreach (int col in new[] { ColSubTypeCode, ColSubControl })
                {
                    string topic = Convert.ToString(row.Cells[col].Value).Trim();
                    if (topic.Length == 0) continue;
                    if (!topic.StartsWith(AzureSubscribeStart, StringComparison.Ordinal) || topic.IndexOf(AzureSubscribePart, StringComparison.Ordinal) < 0)
                        return false;
                }
            }
            return true;
        }
    }
}
