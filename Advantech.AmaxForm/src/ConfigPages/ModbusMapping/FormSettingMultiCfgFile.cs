/*
 * Manages seven numbered configuration-file slots for one group and hands every real operation to
 * the owner through events, so it shows only the results those handlers return. The constructor
 * runs InitializeComponent, then fills four parallel control lists whose positions 0 to 6 match
 * the slots. Each shared click handler finds its slot number with IndexOf on the sending button.
 * Status boxes are refreshed from GetMappingConfigFileStatus for one slot or
 * GetMappingConfigFilesStatus for all slots: on load, after a successful file update and after a
 * successful topology update.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Advantech.IOUserCtl;
using System.Drawing;
using Advantech.AmaxLib.Core;
using System.Diagnostics;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping
{
    public partial class FormSettingMultiCfgFile : Form
    {
        #region Variables Foundation
        /// <summary>
        /// Stored from the constructor; the methods shown here never read it.
        /// </summary>
        private EcatSystem m_eCatSys;
        /// <summary>
        /// Group id passed as the first argument to every event this form raises.
        /// </summary>
        private int m_groupId;
        /// <summary>
        /// Slot status boxes; a control's list position is its file number, so the Init methods
        /// must add them in order 0 to 6.
        /// </summary>
        private List<TextBox> m_configStatus = new List<TextBox>();
        private List<Button> m_updateConfigFileBtn = new List<Button>();
        private List<Button> m_checkTpBtn = new List<Button>();
        private List<Button> m_exportConfigFileBtn = new List<Button>();

        #endregion Variables Foundation

        #region Define Delegates
        /// <summary>
        /// Each delegate returns true on success; the form checks only the result of the update,
        /// topology-update and status delegates.
        /// </summary>
        public delegate bool Event_CheckTopology(int groupId, int fileNumber);
        public delegate bool Event_ExportConfigFile(int groupId, int fileNumber);
        public delegate bool Event_GetMappingConfigFileStatus(int groupId, int fileIndex);
        /// <summary>
        /// Fills one ready flag per slot and the index of the slot in effect; the form trusts the
        /// array length to stay within its seven slots.
        /// </summary>
        public delegate bool Event_GetMappingConfigFilesStatus(int groupId, out bool[] isMultiConfigModeFileReady, out int activeFileIndex);
        /// <summary>
        /// isActiveFileReset is returned to the form but not acted on here.
        /// </summary>
        public delegate bool Event_UpdateConfigFile(int groupId, int fileNumber, string localFilePath, out bool isActiveFileReset);
        public delegate bool Event_UpdateTopology(int groupId);
        #endregion Define Delegates

        #region Define Events
        public event Event_GetMappingConfigFileStatus GetMappingConfigFileStatus;
        public event Event_GetMappingConfigFilesStatus GetMappingConfigFilesStatus;
        public event Event_CheckTopology CheckTopology;
        public event Event_ExportConfigFile ExportConfigFile;
        public event Event_UpdateConfigFile UpdateConfigFile;
        public event Event_UpdateTopology UpdateTopology;
        #endregion Define Events

        #region Subroutine of Public Function
        public FormSettingMultiCfgFile(EcatSystem EcatSystem, int groupId)
        {
            InitializeComponent();
            this.m_eCatSys = EcatSystem;
            this.m_groupId = groupId;

            // Must follow InitializeComponent, because the txtStatus and button fields are null
            // until the designer code creates them.
            InitConfigStatusTextBoxList();
            InitCheckTpButtonList();
            InitExportCfgButtonList();
            InitUpdateConfigFileBtnList();
            this.StartPosition = FormStartPosition.CenterParent;
        }
        #endregion Subroutine of Public Function

        #region Subroutine for Internal Request

        #region Initialize UI List
        /// <summary>
        /// Each Init method fixes the list order, for example txtStatus3 at index 3, which IndexOf
        /// and the status methods rely on.
        /// </summary>
        private void InitConfigStatusTextBoxList()
        {
            this.m_configStatus.Add(txtStatus0);
            this.m_configStatus.Add(txtStatus1);
            this.m_configStatus.Add(txtStatus2);
            this.m_configStatus.Add(txtStatus3);
            this.m_configStatus.Add(txtStatus4);
            this.m_configStatus.Add(txtStatus5);
            this.m_configStatus.Add(txtStatus6);
        }
        private void InitCheckTpButtonList()
        {
            this.m_checkTpBtn.Add(btnCheckTp0);
            this.m_checkTpBtn.Add(btnCheckTp1);
            this.m_checkTpBtn.Add(btnCheckTp2);
            this.m_checkTpBtn.Add(btnCheckTp3);
            this.m_checkTpBtn.Add(btnCheckTp4);
            this.m_checkTpBtn.Add(btnCheckTp5);
            this.m_checkTpBtn.Add(btnCheckTp6);
        }
        private void InitExportCfgButtonList()
        {
            this.m_exportConfigFileBtn.Add(btnExport0);
            this.m_exportConfigFileBtn.Add(btnExport1);
            this.m_exportConfigFileBtn.Add(btnExport2);
            this.m_exportConfigFileBtn.Add(btnExport3);
            this.m_exportConfigFileBtn.Add(btnExport4);
            this.m_exportConfigFileBtn.Add(btnExport5);
            this.m_exportConfigFileBtn.Add(btnExport6);
        }
        private void InitUpdateConfigFileBtnList()
        {
            this.m_updateConfigFileBtn.Add(btnUpdateCfg0);
            this.m_updateConfigFileBtn.Add(btnUpdateCfg1);
            this.m_updateConfigFileBtn.Add(btnUpdateCfg2);
            this.m_updateConfigFileBtn.Add(btnUpdateCfg3);
            this.m_updateConfigFileBtn.Add(btnUpdateCfg4);
            this.m_updateConfigFileBtn.Add(btnUpdateCfg5);
            this.m_updateConfigFileBtn.Add(btnUpdateCfg6);
        }
        #endregion Initialize UI List

        #region Update UI
        /// <summary>
        /// Refreshes a single slot. It passes false for in-effect, so that slot then shows plain
        /// "Available" with no "(In Effect)" tag, even if it is the active file.
        /// </summary>
        private void RefreshConfigFileStatus(int groupId, int fileIndex)
        {
            //Get Mapping: Config File Status
            if (this.GetMappingConfigFileStatus != null)
            {
                bool isFileReady = this.GetMappingConfigFileStatus(groupId, fileIndex);
                UpdateConfigFileStatusUI(fileIndex, isFileReady, false);
            }
        }
        /// <summary>
        /// fileNumber indexes m_configStatus directly, so it must be 0 to 6. Colours: green for
        /// available, blue for available and in effect, grey for not available.
        /// </summary>
        private void UpdateConfigFileStatusUI(int fileNumber, bool isFileAvailable, bool isFileEffect)
        {
            if (isFileAvailable)
            {
                this.m_configStatus[fileNumber].Text = "Available";
                this.m_configStatus[fileNumber].BackColor = Color.LightGreen;

                if (isFileEffect)
                {
                    this.m_configStatus[fileNumber].Text += " (In Effect)";
                    this.m_configStatus[fileNumber].BackColor = Color.LightBlue;
                }
            }
            else
            {
                this.m_configStatus[fileNumber].Text = "Not Available";
                this.m_configStatus[fileNumber].BackColor = Color.LightGray;
            }
        }
        /// <summary>
        /// Nothing is changed when no handler is subscribed, so the boxes keep their designer state
        /// of empty text.
        /// </summary>
        private void RefreshAllConfigFilesStatus(int groupId)
        {
            //Get Mapping: All Config Files' Status
            if (this.GetMappingConfigFilesStatus != null)
            {
                if (this.GetMappingConfigFilesStatus(groupId, out bool[] isMultiConfigModeFileReady, out int activeFileIndex))
                {
                    // Only the slot whose index equals activeFileIndex gets the "(In Effect)" tag.
                    // An index matching no slot leaves every available slot green.
                    for (int i = 0; i < isMultiConfigModeFileReady.Length; i++)
                    {
                        UpdateConfigFileStatusUI(i, isMultiConfigModeFileReady[i], (i == activeFileIndex));
                    }
                }
                else
                {
                    // When the query fails, every slot covered by the returned array is shown as
                    // "Not Available".
                    for (int i = 0; i < isMultiConfigModeFileReady.Length; i++)
                    {
                        UpdateConfigFileStatusUI(i, false, false);
                    }
                }
            }
        }
        #endregion Update UI

        #endregion Subroutine for Internal Request

        #region Handler of Form Events

        #region Form Behaviors
        private void btnCloseForm_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void FormSettingMultiCfgFile_Load(object sender, EventArgs e)
        {
            // The wait cursor covers the synchronous status query; Load runs before the form is
            // first shown.
            Cursor.Current = Cursors.WaitCursor;
            RefreshAllConfigFilesStatus(this.m_groupId);
            Cursor.Current = Cursors.Default;
        }
        #endregion Form Behaviors

        #region Process Button Click
        private void btnCheckTp_Click(object sender, EventArgs e)
        {
            // For example, the sender btnCheckTp2 gives fileNumber 2, because the list order
            // matches the slots.
            int fileNumber = this.m_checkTpBtn.IndexOf((Button)sender);

            // The return value is ignored and no status box is refreshed after the check.
            this.CheckTopology(this.m_groupId, fileNumber);
        }
        private void btnUpdateCfg_Click(object sender, EventArgs e)
        {
            string localFilepath = string.Empty;
            string dialogfilter = "json files (*.json)|*.json";

            // Continues only when the confirm-and-open step returns FILE_ERROR_SUCCESS, and
            // localFilepath then holds the chosen .json file.
            if (ClassBasicFcn.OpenFileProcessYN("Udate config file?", "Confirm", dialogfilter, out localFilepath) == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                int fileNumber = this.m_updateConfigFileBtn.IndexOf((Button)sender);
                bool isActiveFileReset = false;

                Cursor.Current = Cursors.WaitCursor;
                // Only the updated slot is refreshed, and only on success; a failed update leaves
                // its old status text.
                if (this.UpdateConfigFile(this.m_groupId, fileNumber, localFilepath, out isActiveFileReset))
                {
                    RefreshConfigFileStatus(this.m_groupId, fileNumber);
                }
                Cursor.Current = Cursors.Default;
            }
        }
        private void btnExport_Click(object sender, EventArgs e)
        {
            int fileNumber = this.m_exportConfigFileBtn.IndexOf((Button)sender);

            // The null-conditional call skips export when no handler is subscribed, and the result
            // is discarded.
            this.ExportConfigFile?.Invoke(this.m_groupId, fileNumber);
        }
        private void btnUpdateTopology_Click(object sender, EventArgs e)
        {
            if (this.UpdateTopology != null)
            {
                // All slots are refreshed after a successful topology update, so the tag can move
                // to the newly chosen file. The wait cursor is set only for the refresh, not for
                // the update itself.
                if (this.UpdateTopology(this.m_groupId))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    RefreshAllConfigFilesStatus(this.m_groupId);
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        #endregion Process Button Click

        #endregion Handler of Form Events
    }
}
