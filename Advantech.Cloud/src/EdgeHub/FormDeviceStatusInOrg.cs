/*
 * Shows a read-only grid of the devices in a device list shared with the form's creator, and
 * fetches fresh profiles from EdgeHub for online devices before listing them. The constructor adds
 * the grid columns before InitCommStatusDvg sets their widths by index, and the grid is first
 * filled when the form is shown. Refresh asks the subscriber of EdgeHubRefreshDeviceList to
 * rebuild the shared list for the first organization, then redraws from that same list reference.
 * Whenever the EdgeHub token is found to be expired, the form logs out, closes and raises
 * SwithToLogoutState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Advantech.EdgeHub.Library;

namespace Advantech.EdgeHub
{
    public partial class FormDeviceStatusInOrg : Form
    {
        /// <summary>
        /// Raised by Refresh with the chosen organization and true for expendTree; the grid is
        /// redrawn from m_deviceList right after it returns, so only changes the handler makes to
        /// that list show up.
        /// </summary>
        public delegate void EventHandler_EdgeHubRefreshDeviceList(string org, bool expendTree);
        public delegate void EventHandler_SwithToLogoutState();

        public event EventHandler_EdgeHubRefreshDeviceList EdgeHubRefreshDeviceList;
        public event EventHandler_SwithToLogoutState SwithToLogoutState;

        /// <summary>
        /// Same ArrayList instance the caller passed in; the form never replaces it, so the
        /// caller's changes appear on the next redraw and profiles written here are visible to the
        /// caller.
        /// </summary>
        ArrayList m_deviceList = null;
        IEdgeHubLib m_edgeHubLib = null;

        public FormDeviceStatusInOrg(IEdgeHubLib edgeHubLib, ref ArrayList deviceList)
        {
            InitializeComponent();
            m_edgeHubLib = edgeHubLib;
            m_deviceList = deviceList;

            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;

            dgvDeviceStatus.Columns.Add("ColDeviceName", "Device Name");
            dgvDeviceStatus.Columns.Add("ColStatus", "Status");
            dgvDeviceStatus.Columns.Add("ColModelType", "Model");
            dgvDeviceStatus.Columns.Add("ColMac", "MAC Address");
            dgvDeviceStatus.Columns.Add("ColIpAddr", "IP Address");
            dgvDeviceStatus.Columns.Add("ColFwVer", "Firmware Ver.");
            
            InitCommStatusDvg(ref dgvDeviceStatus);
        }

        /// <summary>
        /// Rebuilds every row from deviceList, whose items must be MqttDeviceInfo or the cast in
        /// the loop throws InvalidCastException. Connected devices get a fresh profile first;
        /// offline devices keep whatever Profile they already hold.
        /// </summary>
        private void RefreshDeviceList(ArrayList deviceList)
        {
            Cursor.Current = Cursors.WaitCursor;

            dgvDeviceStatus.Rows.Clear();

            foreach (Advantech.AdamMqttClientHelper.MqttDeviceInfo devInfo in deviceList)
            {
                string status;
                
                if(devInfo.Connected)
                {
                    // Get and show firmware version of the device
                    if (m_edgeHubLib.HttpGetDeviceProfile(devInfo.EdgeHubDeviceId))
                    {
                        EdgeHubDeviceProfile profile = m_edgeHubLib.RetrivedDeviceProfile;
                        // Writes the converted profile back onto the list item, so the caller's
                        // list also holds the new firmware version.
                        devInfo.Profile = EdgeHubHelpFunc.GetEdgeHubDeviceProfile(profile);
                    }
                    else
                    {
                        // A failed fetch only stops the refresh when the token has expired; other
                        // failures fall through and the row shows the device's earlier profile.
                        if (m_edgeHubLib.IsTokenExpired())
                        {
                            m_edgeHubLib.Logout();
                            MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            this.Close();
                            if (SwithToLogoutState != null)
                                SwithToLogoutState();
                            // Stops adding rows after logout; rows already added stay, and the
                            // cursor is still reset below.
                            break;
                        }
                    }
                }

                status = (devInfo.Connected? "Online": "Offline");
                dgvDeviceStatus.Rows.Add(new object[] { devInfo.UserDefinedName, status, devInfo.DeviceName, devInfo.MacId, devInfo.IpAddress, devInfo.Profile.FwVer });

                // Rows.Count - 1 is the row just added and Cells[1] is the Status column, so
                // online shows green and offline dark red.
                if (devInfo.Connected)
                    dgvDeviceStatus.Rows[dgvDeviceStatus.Rows.Count - 1].Cells[1].Style.ForeColor = Color.Green;
                else
                    dgvDeviceStatus.Rows[dgvDeviceStatus.Rows.Count - 1].Cells[1].Style.ForeColor = Color.DarkRed;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Needs the six constructor columns to exist already, since widths are set on indexes 0 to
        /// 5: 200 + 5 × 100 = 700 pixels, inside the 742-pixel grid.
        /// </summary>
        private void InitCommStatusDvg(ref DataGridView dvg)
        {
            dvg.AllowUserToAddRows = false;
            dvg.EditMode = DataGridViewEditMode.EditOnEnter;
            dvg.RowHeadersVisible = false;

            foreach (DataGridViewColumn col in dvg.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dvg.ReadOnly = true;
            dvg.AllowUserToResizeRows = false;

            dvg.Columns[0].Width = 200;
            dvg.Columns[1].Width = 100;
            dvg.Columns[2].Width = 100;
            dvg.Columns[3].Width = 100;
            dvg.Columns[4].Width = 100;
            dvg.Columns[5].Width = 100;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Token expiry is checked after this request and before any organization or device
            // calls are made.
            m_edgeHubLib.HttpGetAdamSupportList();
            if (m_edgeHubLib.IsTokenExpired())
            {
                m_edgeHubLib.Logout();
                MessageBox.Show("Token expired, please login again!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Close();
                if (SwithToLogoutState != null)
                    SwithToLogoutState();
                return;
            }

            List<string> orgList;
            m_edgeHubLib.GetOrgList(out orgList);
            string org = "";
            // With no organizations the event still fires, with an empty string as org.
            if (orgList.Count > 0)
                org = orgList[0];

            // Without a subscriber the grid is not redrawn at all.
            if (EdgeHubRefreshDeviceList != null)
            {
                EdgeHubRefreshDeviceList(org, true);
                RefreshDeviceList(m_deviceList);
            } 
        }

        /// <summary>
        /// The first fill runs on Shown rather than in the constructor, so the profile requests and
        /// any token-expiry Close happen once the form is on screen.
        /// </summary>
        private void FormDeviceStatusInOrg_Shown(object sender, EventArgs e)
        {
            RefreshDeviceList(m_deviceList);
        }
    }
}
