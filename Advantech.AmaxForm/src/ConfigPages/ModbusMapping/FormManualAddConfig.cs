/*
 * A dialog for picking one sub-device of a given group and choosing which of its SDO features
 * belong in a manual-add config catalog. On load, the combo box lists the sub-devices whose group
 * id matches and that are not flagged with a group-id conflict. Selecting a device rebuilds the
 * grid from its feature list. Features already mapped as input or output PDO entries are left out,
 * and a row is pre-ticked when the catalog already holds an entry for that device name. Apply
 * walks every row, adding ticked features to the passed-in catalog and removing unticked ones for
 * that device, then sets IsFmCatalogChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping
{
    public partial class FormManualAddConfig : Form
    {

        /// <summary>
        /// Set to true by every Apply that has a selected device, even if no row changed, and never
        /// set back to false in this form.
        /// </summary>
        public bool IsFmCatalogChanged { get; set; }
        ///<summary>
        ///EtherCAT system object indicates connect to devices on EtherCAT master port.
        ///</summary>
        EcatSystem m_eCatSys;
        /// <summary>
        /// The same catalog object the caller passed in: the grid reads it to pre-tick rows and
        /// Apply adds and removes entries in it.
        /// </summary>
        FmCatalog m_manualAddConfigCatalog;
        /// <summary>
        /// Which group that device belong to which modbus mapping to be config.
        /// </summary>
        int m_groupId;

        /// <summary>
        /// These indices must follow the column order in the designer's Columns.AddRange: the
        /// selection check box first, then the name column.
        /// </summary>
        readonly int COLUMNIDX_OD_SELECTED = 0;
        readonly int COLUMNIDX_OD_NAME = 1;
        public FormManualAddConfig(EcatSystem EcatSystem, int groupId, FmCatalog manualAddConfigCatalog)
        {
            InitializeComponent();
            m_eCatSys = EcatSystem;
            m_groupId = groupId;
            m_manualAddConfigCatalog = manualAddConfigCatalog;
            this.StartPosition = FormStartPosition.CenterParent;
        }
        /// <summary>
        /// Show EtherCAT devices Description.
        /// </summary>
        private void FormManualAddConfig_Load(object sender, EventArgs e)
        {
            // Sub-device ids are the indices 0 to count-1, and each combo item keeps its index so
            // the other handlers can fetch the device again.
            int subDeviceCount = m_eCatSys.GetSubDeviceCount();
            for (int subDeviceId = 0; subDeviceId < subDeviceCount; subDeviceId++)
            {
                EcatSubDevice subDevice = m_eCatSys.GetEcatSubDevice(subDeviceId);
                DeviceInfo subDeviceInfo = subDevice.GetDeviceInfo();
                // A device flagged as a group-id conflict is always skipped; any other device is
                // kept only if its group equals m_groupId.
                if (subDeviceInfo.IsGroupIdComplict == false)
                {
                    if (subDeviceInfo.GroupId != m_groupId)
                        continue;
                }
                else
                    continue;
                string uniqueDeviceName = subDevice.GetDeviceInfo().UniqueDeviceName; //add device name
                cboDeviceName.Items.Add(new ComboBoxItem(subDeviceId, uniqueDeviceName));
            }
            cboDeviceName.DisplayMember = "Name";
            // Setting SelectedIndex to 0 raises SelectedIndexChanged, which fills the grid for the
            // first device; with no matching device the grid stays empty.
            if (cboDeviceName.Items.Count > 0)
                cboDeviceName.SelectedIndex = 0;
        }
        private void cboDeviceName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Assumes an item is selected; this handler is only triggered by the index being set
            // in Load or by the user.
            int subDeviceId = ((ComboBoxItem)cboDeviceName.SelectedItem).SubDeviceId;
            EcatSubDevice subDevice = m_eCatSys.GetEcatSubDevice(subDeviceId);
            string deviceName = subDevice.GetDeviceInfo().UniqueDeviceName;
            subDevice.Sdo.GetFeatureList(out List<EcatOdEntry> featureList);
            int offset = 0;
            gridviewFlexibleModeState.Rows.Clear();
            for (int i = 0; i < featureList.Count; i++)
            {
                string odName = featureList[i].Name;
                // A feature already present as an output or input PDO entry gets no row, so only
                // the remaining features can be chosen.
                if ((subDevice.Pdo.GetOutPdoOdEntry(odName) is EcatOdEntry) || (subDevice.Pdo.GetInPdoOdEntry(odName) is EcatOdEntry))
                    continue;
                DataGridViewRow newDataRow = new DataGridViewRow();
                newDataRow.CreateCells(gridviewFlexibleModeState);
                // The row keeps the feature entry itself so Apply can hand it to the catalog, not
                // just its name.
                newDataRow.Tag = featureList[i];
                newDataRow.Cells[COLUMNIDX_OD_NAME].Value = odName;
                // For example, if the catalog has a function for this name that holds an entry for
                // this device name, the box starts ticked; if there is no function, it starts
                // unticked.
                FmFunction fmFunction = m_manualAddConfigCatalog.GetFmFunction(odName);
                if (fmFunction != null)
                {
                    newDataRow.Cells[COLUMNIDX_OD_SELECTED].Value = fmFunction.IsFmEntryExisted(deviceName);
                }
                else
                {
                    newDataRow.Cells[COLUMNIDX_OD_SELECTED].Value = false;
                }
                gridviewFlexibleModeState.Rows.Add(newDataRow);
                offset++;
            }
            // Sorting moves whole rows, so each name stays paired with its Tag entry, which Apply
            // later reads by row index.
            gridviewFlexibleModeState.Sort(gridviewFlexibleModeState.Columns[COLUMNIDX_OD_NAME], ListSortDirection.Ascending);
        }
        
        private void btnAddDeviceConfigFunc_Click(object sender, EventArgs e)
        {
            // With no device selected, nothing is written and IsFmCatalogChanged is left
            // unchanged.
            if (cboDeviceName.SelectedItem == null)
                return;
            // criteria
            int subDeviceId = ((ComboBoxItem)cboDeviceName.SelectedItem).SubDeviceId;
            EcatSubDevice subDevice = m_eCatSys.GetEcatSubDevice(subDeviceId);
            string deviceName = subDevice.GetDeviceInfo().UniqueDeviceName;
            // Every row is written back, so the catalog's entries for this device follow the grid:
            // ticked rows are added, and unticked rows remove this device's entry from an existing
            // function.
            for (int i = 0; i < gridviewFlexibleModeState.RowCount; i++)
            {
                string odName = gridviewFlexibleModeState[COLUMNIDX_OD_NAME, i].Value.ToString();
                // Convert.ToBoolean turns a null cell value into false, so a cell without a value
                // counts as unticked.
                if (Convert.ToBoolean(gridviewFlexibleModeState[COLUMNIDX_OD_SELECTED, i].Value) == true)
                {
                    EcatOdEntry item = (EcatOdEntry)gridviewFlexibleModeState.Rows[i].Tag;
                    m_manualAddConfigCatalog.AddSdoEntryToFmFunction(item, odName, deviceName, subDeviceId);
                }
                else
                {
                    FmFunction fmFunction = m_manualAddConfigCatalog.GetFmFunction(odName);
                    if (fmFunction != null)
                        fmFunction.RemoveFmEntryByDeviceName(deviceName);
                }
            }
            IsFmCatalogChanged = true;
            MessageBox.Show("Adding selected config for " + deviceName + " successfully!",
                            "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Pushes the select-all box's state to every row, rewriting only the cells whose value
        /// differs.
        /// </summary>
        private void cbxSelectAllOd_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < gridviewFlexibleModeState.RowCount; i++)
            {
                if (Convert.ToBoolean(gridviewFlexibleModeState[COLUMNIDX_OD_SELECTED, i].Value) != cbxSelectAllOd.Checked)
                {
                    gridviewFlexibleModeState[COLUMNIDX_OD_SELECTED, i].Value = cbxSelectAllOd.Checked;
                }
            }
        }
    }
    /// <summary>
    /// Pairs a sub-device index with the display name shown in the combo box; ToString returns the
    /// name as well.
    /// </summary>
    class ComboBoxItem
    {
        public int SubDeviceId { get; set; }
        public string Name { get; set; }

        public ComboBoxItem(int subDeviceId, string name)
        {
            SubDeviceId = subDeviceId;
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
