/*
 * Shows the coupler's product and firmware text and, when the host turns them on, the device-name
 * and firmware-download groups, turning clicks into the class's parameterless or bool events. The
 * host fills the fields through SetInfoString, AddBuildString and the GBX setters and reads the
 * edited name and description back through the GBX getters. The control itself holds no device
 * state beyond the text in its boxes.
 */
using System;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Information page of the coupler: product name and firmware version (a double click on the
    /// version raises LabelFwDoubleClick), the editable device name and description (Apply raises
    /// ApplyDeviceInfClick), and the firmware download button with its "erase previous data"
    /// option.
    /// </summary>
    public class AmaxPlatformInfoSetting : UserControl
    {
        public delegate void EventHandler_ApplyDeviceInfClick();
        public delegate void EventHandler_LabelFwDoubleClick();
        public delegate void EventHandler_DownloadClick(bool ErasePreviousData);

        public event EventHandler_ApplyDeviceInfClick ApplyDeviceInfClick;
        public event EventHandler_LabelFwDoubleClick LabelFwDoubleClick;
        public event EventHandler_DownloadClick DownloadClick;

        private readonly TextBox txtProduct;
        private readonly TextBox txtFwVersion;
        private readonly GroupBox grpDeviceInf;
        private readonly TextBox txtDeviceName;
        private readonly TextBox txtDeviceDesc;
        private readonly GroupBox grpFwDownload;
        private readonly CheckBox chbxErase;

        public AmaxPlatformInfoSetting()
        {
            var layout = new SettingLayout(this);
            GroupBox grpInfo = layout.Group("Information");
            txtProduct = layout.Text(grpInfo, "Product", 150);
            txtProduct.ReadOnly = true;
            layout.Break(grpInfo);
            txtFwVersion = layout.Text(grpInfo, "Firmware", 150);
            txtFwVersion.ReadOnly = true;
            // Each handler checks for a subscriber first, so a click with no listener does
            // nothing.
            txtFwVersion.DoubleClick += (s, e) => { if (LabelFwDoubleClick != null) LabelFwDoubleClick(); };

            grpDeviceInf = layout.Group("Device");
            txtDeviceName = layout.Text(grpDeviceInf, "Name", 200);
            layout.Break(grpDeviceInf);
            txtDeviceDesc = layout.Text(grpDeviceInf, "Description", 200);
            layout.Break(grpDeviceInf);
            layout.Button(grpDeviceInf, "Apply", (s, e) => { if (ApplyDeviceInfClick != null) ApplyDeviceInfClick(); });
            // The device and download groups start hidden; only GBXVisibleDeviceInf and
            // GBXVisibleFWDL show them.
            grpDeviceInf.Visible = false;

            grpFwDownload = layout.Group("Firmware Download");
            chbxErase = layout.Check(grpFwDownload, "Erase previous data");
            // The check box is read when the button is clicked, so the event carries its state at
            // that moment.
            layout.Button(grpFwDownload, "Download...", (s, e) => { if (DownloadClick != null) DownloadClick(chbxErase.Checked); });
            grpFwDownload.Visible = false;
        }

        public void SetInfoString(string productName, string fwVersion)
        {
            txtProduct.Text = productName;
            txtFwVersion.Text = fwVersion;
        }

        /// <summary>Appends the build number to the firmware version shown.</summary>
        public void AddBuildString(string build)
        {
            // Appends to whatever text is shown, so it belongs after SetInfoString, and calling it
            // twice appends twice. Example: "1.02" with build "B05" becomes "1.02 (Build B05)".
            txtFwVersion.Text = string.Format("{0} (Build {1})", txtFwVersion.Text, build);
        }

        public void GBXSetDeviceName(string name) { txtDeviceName.Text = name; }
        public void GBXSetDeviceDesc(string description) { txtDeviceDesc.Text = description; }
        /// <summary>
        /// Returns the text as currently edited, whether or not Apply was pressed.
        /// </summary>
        public string GBXGetDeviceName() { return txtDeviceName.Text; }
        public string GBXGetDeviceDesc() { return txtDeviceDesc.Text; }
        public void GBXVisibleDeviceInf(bool visible) { grpDeviceInf.Visible = visible; }
        public void GBXVisibleFWDL(bool visible) { grpFwDownload.Visible = visible; }
    }
}
