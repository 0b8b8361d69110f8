/*
 * Builds the AI settings page through SettingLayout and turns each Apply or tool button into one
 * of its events, carrying the current choices. The presenter fills the range, burnout mode and
 * sample rate lists, selects the current values through the Refresh methods and SetChannelInfo,
 * and shows or hides parts of the page to fit the module. Nothing is sent to a device here; an
 * event with no subscriber makes its button do nothing.
 */
using System;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Settings of the selected AI channel (range, burnout detection) and of the module (sample
    /// rate, wind-flow filter), with the trend log (wave scan) and CJC calibration buttons.
    /// </summary>
    public class SettingAmaxAI : UserControl, ISettingAmaxAI
    {
        public delegate void EventHandler_ApplyEnableBurnoutFcnClick(bool bApplyAll, bool bEnable, int burnoutModeIdx);
        public delegate void EventHandler_ApplySampleRateClick(int sampleRateIdx);
        /// <summary>
        /// Hands over the range box by reference, with whether the range goes to every channel.
        /// </summary>
        public delegate void EventHandler_ApplySetRangeClick(ref ComboBox i_cbxRange, bool i_bApplyAll);
        public delegate void EventHandler_ApplyUnderWindFlowClick(bool bEnable);
        public delegate void EventHandler_CalAutoClick();
        public delegate void EventHandler_MaskDisableClick();
        public delegate void EventHandler_MaskEnableClick();
        public delegate void EventHandler_TrendLogClick();
        public delegate void EventHandler_ApplySetCjcCalibrationClick();

        public event EventHandler_ApplyEnableBurnoutFcnClick ApplyBurnoutDetectClick;
        public event EventHandler_ApplySampleRateClick ApplySampleRateClick;
        public event EventHandler_ApplySetRangeClick ApplySetRangeClick;
        public event EventHandler_ApplyUnderWindFlowClick ApplyUnderWindFlowClick;
        public event EventHandler_CalAutoClick CalAutoClick;
        public event EventHandler_MaskDisableClick MaskDisableClick;
        public event EventHandler_MaskEnableClick MaskEnableClick;
        public event EventHandler_TrendLogClick TrendLogClick;
        public event EventHandler_ApplySetCjcCalibrationClick ApplySetCjcCalibrationClick;

        /// <summary>
        /// Not readonly because a lambda passes it by ref, and C# allows passing a readonly field
        /// by ref only directly in the constructor body.
        /// </summary>
        private ComboBox cbxRange;
        private readonly CheckBox chbxRangeApplyAll;
        private readonly GroupBox grpBurnout;
        private readonly CheckBox chbxBurnout;
        private readonly ComboBox cbxBurnoutMode;
        private readonly CheckBox chbxBurnoutApplyAll;
        private readonly GroupBox grpModule;
        private readonly ComboBox cbxSampleRate;
        private readonly Button btnSampleRate;
        private readonly Label lblSampleRate;
        private readonly CheckBox chbxWindFlow;
        private readonly Button btnWindFlow;
        private readonly GroupBox grpTools;
        private readonly Button btnTrendLog;
        private readonly Button btnCjcCalibration;

        public SettingAmaxAI()
        {
            Dock = DockStyle.Fill;
            var layout = new SettingLayout(this);

            GroupBox grpRange = layout.Group("Input Range");
            cbxRange = layout.Combo(grpRange, null, 220);
            layout.Break(grpRange);
            chbxRangeApplyAll = layout.Check(grpRange, "Apply to all channels");
            // This group's apply-to-all box affects only the range; burnout has its own box.
            layout.Button(grpRange, "Apply", (s, e) =>
            {
                if (ApplySetRangeClick != null) ApplySetRangeClick(ref cbxRange, chbxRangeApplyAll.Checked);
            });

            grpBurnout = layout.Group("Burnout Detection");
            chbxBurnout = layout.Check(grpBurnout, "Enable");
            cbxBurnoutMode = layout.Combo(grpBurnout, "Mode", 120);
            layout.Break(grpBurnout);
            chbxBurnoutApplyAll = layout.Check(grpBurnout, "Apply to all channels");
            layout.Button(grpBurnout, "Apply", (s, e) =>
            {
                // The mode is sent as the selected index, -1 when no mode is selected.
                if (ApplyBurnoutDetectClick != null) ApplyBurnoutDetectClick(chbxBurnoutApplyAll.Checked, chbxBurnout.Checked, cbxBurnoutMode.SelectedIndex);
            });

            grpModule = layout.Group("Module Setting");
            lblSampleRate = layout.Label(grpModule, "Sample rate");
            cbxSampleRate = layout.Combo(grpModule, null, 120);
            btnSampleRate = layout.Button(grpModule, "Apply", (s, e) =>
            {
                // The sample rate goes as an index into the list given to SetSampleRateComboBox,
                // -1 when nothing is selected.
                if (ApplySampleRateClick != null) ApplySampleRateClick(cbxSampleRate.SelectedIndex);
            });
            layout.Break(grpModule);
            chbxWindFlow = layout.Check(grpModule, "Wind-flow filter");
            btnWindFlow = layout.Button(grpModule, "Apply", (s, e) =>
            {
                // Sends only the box state; the filter has no further options on this page.
                if (ApplyUnderWindFlowClick != null) ApplyUnderWindFlowClick(chbxWindFlow.Checked);
            });

            grpTools = layout.Group("Tools");
            // Both tool buttons carry no data; the subscriber opens whatever dialog it needs.
            btnTrendLog = layout.Button(grpTools, "Trend Log", (s, e) => { if (TrendLogClick != null) TrendLogClick(); });
            btnCjcCalibration = layout.Button(grpTools, "CJC Calibration", (s, e) => { if (ApplySetCjcCalibrationClick != null) ApplySetCjcCalibrationClick(); });
        }

        /// <summary>
        /// Greys the burnout group out but keeps it shown, unlike VisibleBurnoutSetting, which
        /// hides it.
        /// </summary>
        public void EnableBurnoutFcn(bool bBurnoutFcn) { grpBurnout.Enabled = bBurnoutFcn; }
        public void RefreshBurnout(bool bBurnout) { chbxBurnout.Checked = bBurnout; }
        public void RefreshSampleRate(int idx) { SettingLayout.Select(cbxSampleRate, idx); }
        public void RefreshWindFlowEnable(bool bWindFlowEnable) { chbxWindFlow.Checked = bWindFlowEnable; }
        public void SetBurnoutDetectModeComboBox(string[] strBurnoutDetectMode) { SettingLayout.Fill(cbxBurnoutMode, strBurnoutDetectMode); }
        public void SetRangeComboBox(string[] strRanges) { SettingLayout.Fill(cbxRange, strRanges); }
        public void SetSampleRateComboBox(string[] strSampleRate) { SettingLayout.Fill(cbxSampleRate, strSampleRate); }

        /// <summary>
        /// Updates the channel part of the page; both indexes are positions in the lists given to
        /// SetRangeComboBox and SetBurnoutDetectModeComboBox.
        /// </summary>
        public void SetChannelInfo(int iRangeIdx, bool bBurnoutEnable, int iBurnoutMode)
        {
            SettingLayout.Select(cbxRange, iRangeIdx);
            chbxBurnout.Checked = bBurnoutEnable;
            SettingLayout.Select(cbxBurnoutMode, iBurnoutMode);
        }

        public void VisibleBurnoutSetting(bool bVisible) { grpBurnout.Visible = bVisible; }
        public void VisibleWaveScan(bool bVisible) { btnTrendLog.Visible = bVisible; }
        public void VisibleCjcCalibration(bool bVisible) { btnCjcCalibration.Visible = bVisible; }
        /// <summary>
        /// Hiding the module group also hides the sample rate and wind-flow rows inside it,
        /// whatever their own visibility.
        /// </summary>
        public void IsModuleSettingSectionShown(bool isModuleSettingShown) { grpModule.Visible = isModuleSettingShown; }

        /// <summary>
        /// Label, list and Apply button change together, so the row never shows a button without
        /// its list.
        /// </summary>
        public void VisibleSampleRateSetting(bool bVisible)
        {
            lblSampleRate.Visible = bVisible;
            cbxSampleRate.Visible = bVisible;
            btnSampleRate.Visible = bVisible;
        }

        /// <summary>
        /// The box and its Apply button change together.
        /// </summary>
        public void VisibleWindFlowSetting(bool bVisible)
        {
            chbxWindFlow.Visible = bVisible;
            btnWindFlow.Visible = bVisible;
        }
    }
}
