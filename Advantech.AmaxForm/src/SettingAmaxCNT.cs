/*
 * Builds the counter settings page through SettingLayout: a Counter Mode group that is always
 * shown, then value, boundary, external pin, frequency input, reversion, compare, pulse train and
 * pulse gate groups, all hidden until the presenter turns them on with the Set...Visable methods.
 * Each Apply or Clear button raises one event with its group's current entries and the single
 * "Apply to all channels" flag. Numeric text becomes a uint through ParseUInt, which yields 0 for
 * anything it cannot read. The presenter fills the lists first, then pushes current values back
 * with the Refresh methods.
 */
using System;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Settings of the selected counter channel: mode and filter, preset value, boundary, Z and L
    /// pin latch, frequency input, reversion of rotation, position compare output, pulse train
    /// output and pulse gate. The "apply to all channels" box at the top goes with every apply.
    /// </summary>
    public class SettingAmaxCNT : UserControl, ISettingAmaxCNT
    {
        /// <summary>
        /// The boundary goes as raw text, unlike the preset value, so the handler has to parse it.
        /// </summary>
        public delegate void EventHandler_ApplyCntBoundaryClick(string i_szCntBoundaryVal, bool bCntBoundaryEnable, bool i_bApplyAll);
        /// <summary>
        /// Polarity is sent as a list index and the function as the selected item's text.
        /// </summary>
        public delegate void EventHandler_ApplyZPinSettingClick(bool bZpinEnable, int iZpinLatchPolarityIdx, string iZpinFunctionStr, bool i_bApplyAll);
        public delegate void EventHandler_ApplyLPinSettingClick(bool bLpinEnable, int iLpinLatchPolarityIdx, string iLpinFunctionStr, bool i_bApplyAll);
        public delegate void EventHandler_ApplyFilterClick(int filterIdx, bool i_bApplyAll);
        public delegate void EventHandler_ApplySetRangeClick(ref ComboBox i_cbxRange, bool i_bApplyAll);
        /// <summary>
        /// The preset value arrives already parsed, 0 when the box held no valid unsigned number.
        /// </summary>
        public delegate void EventHandler_ApplyCntSetValueClick(uint ui_CurrentCntVal, bool i_bApplyAll);
        public delegate void EventHandler_ClearOFClick(bool i_bApplyAll);
        public delegate void EventHandler_ClearLatchClick(bool i_bApplyAll);
        public delegate void EventHandler_ApplyFreqInputClick(int freqInputIdx, bool i_bApplyAll);
        public delegate void EventHandler_ApplyReverseRotationClick(int iReverseRotationIdx, bool i_bApplyAll);
        /// <summary>
        /// Indexes are positions in the lists filled by SetCompareOutSettingVisable; width and
        /// offset come from ParseUInt.
        /// </summary>
        public delegate void EventHandler_ApplyCompareSettingClick(bool isEnable, int iSrcIdx, int iLatchPolarityIdx, int outPolarityIdx, UInt32 iWidth, int iDirIdx, UInt32 iOffset, bool i_bApplyAll);
        public delegate void EventHandler_CompareClearClick(bool i_bApplyAll);
        /// <summary>
        /// Widths and count arrive as int after an unchecked cast from uint, so typed values above
        /// 2147483647 become negative.
        /// </summary>
        public delegate void EventHandler_ApplyPulseOutSettingClick(bool isEnable, int pulseTrainPosiWidth, int pulseTrainNegaWidth, int pulseTrainNumber, bool i_bApplyAll);
        public delegate void EventHandler_ClearPulseOutSettingClick(bool i_bApplyAll);
        public delegate void EventHandler_ApplyPulseGatePolarityClick(int pulseGatePolarityIdx, bool i_bApplyAll);

        public event EventHandler_ApplyCntBoundaryClick ApplyCntBoundaryClick;
        public event EventHandler_ApplyZPinSettingClick ApplyZPinSettingClick;
        public event EventHandler_ApplyLPinSettingClick ApplyLPinSettingClick;
        public event EventHandler_ApplyFilterClick ApplyFilterClick;
        public event EventHandler_ApplySetRangeClick ApplySetCntModeClick;
        public event EventHandler_ApplyCntSetValueClick ApplySetCntValueClick;
        public event EventHandler_ClearOFClick ClearOFClick;
        public event EventHandler_ClearLatchClick ClearLatchClick;
        public event EventHandler_ApplyFreqInputClick ApplyFreqInputClick;
        public event EventHandler_ApplyReverseRotationClick ApplyReverseRotationClick;
        public event EventHandler_ApplyCompareSettingClick ApplyCompareSettingClick;
        public event EventHandler_CompareClearClick CompareClearClick;
        public event EventHandler_ApplyPulseOutSettingClick ApplyPulseOutSettingClick;
        public event EventHandler_ClearPulseOutSettingClick ClearPulseOutSettingClick;
        public event EventHandler_ApplyPulseGatePolarityClick ApplyPulseGatePolarityClick;

        /// <summary>
        /// Shared by every apply and clear button on the page, though it sits in the Counter Mode
        /// group.
        /// </summary>
        private readonly CheckBox chbxApplyAll;
        /// <summary>
        /// Not readonly because a lambda passes it by ref, which C# allows for a readonly field
        /// only directly in the constructor body.
        /// </summary>
        private ComboBox cbxCntMode;
        private readonly ComboBox cbxDigitalFilter, cbxFreqInput, cbxReversion;
        private readonly Label lblDigitalFilter;
        private readonly Button btnDigitalFilter;
        /// <summary>
        /// Kept as fields so the Set...Visable methods can show or hide whole groups after
        /// construction.
        /// </summary>
        private readonly GroupBox grpValue, grpBoundary, grpExternalPin, grpFreqInput, grpReversion, grpCompare, grpPulseTrain, grpPulseGate;
        private readonly TextBox txtCntValue, txtBoundary;
        private readonly CheckBox chbxBoundary, chbxZpin, chbxLpin, chbxCompare, chbxPulseTrain;
        private readonly ComboBox cbxZpinPolarity, cbxZpinFunction, cbxLpinPolarity, cbxLpinFunction, cbxPulseGate;
        private readonly ComboBox cbxCompareSrc, cbxCompareLatchPolarity, cbxCompareOutPolarity, cbxCompareDir;
        private readonly TextBox txtCompareWidth, txtCompareOffset, txtPulsePosWidth, txtPulseNegWidth, txtPulseNumber;

        public SettingAmaxCNT()
        {
            Dock = DockStyle.Fill;
            var layout = new SettingLayout(this);

            GroupBox grpMode = layout.Group("Counter Mode");
            chbxApplyAll = layout.Check(grpMode, "Apply to all channels");
            layout.Break(grpMode);
            cbxCntMode = layout.Combo(grpMode, "Mode", 180);
            // The mode box is handed over by reference together with the shared apply-to-all flag.
            layout.Button(grpMode, "Apply", (s, e) => { if (ApplySetCntModeClick != null) ApplySetCntModeClick(ref cbxCntMode, chbxApplyAll.Checked); });
            layout.Break(grpMode);
            lblDigitalFilter = layout.Label(grpMode, "Digital filter");
            cbxDigitalFilter = layout.Combo(grpMode, null, 120);
            // The filter index is -1 when nothing is selected.
            btnDigitalFilter = layout.Button(grpMode, "Apply", (s, e) => { if (ApplyFilterClick != null) ApplyFilterClick(cbxDigitalFilter.SelectedIndex, chbxApplyAll.Checked); });

            grpValue = layout.Group("Counter Value");
            txtCntValue = layout.Text(grpValue, "Preset value", 100);
            // A preset such as "abc", "-5" or "4294967296" reaches the handler as 0.
            layout.Button(grpValue, "Apply", (s, e) => { if (ApplySetCntValueClick != null) ApplySetCntValueClick(ParseUInt(txtCntValue), chbxApplyAll.Checked); });

            grpBoundary = layout.Group("Counter Boundary");
            chbxBoundary = layout.Check(grpBoundary, "Enable");
            txtBoundary = layout.Text(grpBoundary, "Boundary", 100);
            // The enable state and the text are always sent together, so unticking Enable still
            // sends whatever boundary is typed.
            layout.Button(grpBoundary, "Apply", (s, e) => { if (ApplyCntBoundaryClick != null) ApplyCntBoundaryClick(txtBoundary.Text, chbxBoundary.Checked, chbxApplyAll.Checked); });

            grpExternalPin = layout.Group("External Pin");
            chbxZpin = layout.Check(grpExternalPin, "Z pin latch");
            cbxZpinPolarity = layout.Combo(grpExternalPin, null, 100);
            cbxZpinFunction = layout.Combo(grpExternalPin, null, 120);
            layout.Button(grpExternalPin, "Apply", (s, e) =>
            {
                // Convert.ToString turns a missing selection into an empty string, so the function
                // text is never null.
                if (ApplyZPinSettingClick != null) ApplyZPinSettingClick(chbxZpin.Checked, cbxZpinPolarity.SelectedIndex, Convert.ToString(cbxZpinFunction.SelectedItem), chbxApplyAll.Checked);
            });
            layout.Break(grpExternalPin);
            chbxLpin = layout.Check(grpExternalPin, "L pin latch");
            cbxLpinPolarity = layout.Combo(grpExternalPin, null, 100);
            cbxLpinFunction = layout.Combo(grpExternalPin, null, 120);
            layout.Button(grpExternalPin, "Apply", (s, e) =>
            {
                // The L pin row mirrors the Z pin row with its own boxes and lists.
                if (ApplyLPinSettingClick != null) ApplyLPinSettingClick(chbxLpin.Checked, cbxLpinPolarity.SelectedIndex, Convert.ToString(cbxLpinFunction.SelectedItem), chbxApplyAll.Checked);
            });
            layout.Break(grpExternalPin);
            // Raises ClearLatchClick with only the shared apply-to-all flag.
            layout.Button(grpExternalPin, "Clear Latch", (s, e) => { if (ClearLatchClick != null) ClearLatchClick(chbxApplyAll.Checked); });
            // The function lists start hidden; SetZpinFunctionVisable and SetLpinFunctionVisable
            // show them.
            cbxZpinFunction.Visible = false;
            cbxLpinFunction.Visible = false;

            grpFreqInput = layout.Group("Frequency Input");
            cbxFreqInput = layout.Combo(grpFreqInput, null, 120);
            layout.Button(grpFreqInput, "Apply", (s, e) => { if (ApplyFreqInputClick != null) ApplyFreqInputClick(cbxFreqInput.SelectedIndex, chbxApplyAll.Checked); });

            grpReversion = layout.Group("Reversion of Rotation");
            cbxReversion = layout.Combo(grpReversion, null, 120);
            layout.Button(grpReversion, "Apply", (s, e) => { if (ApplyReverseRotationClick != null) ApplyReverseRotationClick(cbxReversion.SelectedIndex, chbxApplyAll.Checked); });

            grpCompare = layout.Group("Position Compare Output");
            chbxCompare = layout.Check(grpCompare, "Enable");
            cbxCompareSrc = layout.Combo(grpCompare, "Source", 100);
            layout.Break(grpCompare);
            cbxCompareLatchPolarity = layout.Combo(grpCompare, "Latch polarity", 100);
            cbxCompareOutPolarity = layout.Combo(grpCompare, "Output polarity", 100);
            layout.Break(grpCompare);
            txtCompareWidth = layout.Text(grpCompare, "Width", 80);
            cbxCompareDir = layout.Combo(grpCompare, "Direction", 100);
            layout.Break(grpCompare);
            txtCompareOffset = layout.Text(grpCompare, "Offset", 80);
            layout.Button(grpCompare, "Apply", (s, e) =>
            {
                // All eight values are read at the moment of the click; an empty width or offset
                // box sends 0.
                if (ApplyCompareSettingClick != null)
                    ApplyCompareSettingClick(chbxCompare.Checked, cbxCompareSrc.SelectedIndex, cbxCompareLatchPolarity.SelectedIndex, cbxCompareOutPolarity.SelectedIndex,
                        ParseUInt(txtCompareWidth), cbxCompareDir.SelectedIndex, ParseUInt(txtCompareOffset), chbxApplyAll.Checked);
            });
            layout.Button(grpCompare, "Clear", (s, e) => { if (CompareClearClick != null) CompareClearClick(chbxApplyAll.Checked); });

            grpPulseTrain = layout.Group("Pulse Train Output");
            chbxPulseTrain = layout.Check(grpPulseTrain, "Enable");
            layout.Break(grpPulseTrain);
            txtPulsePosWidth = layout.Text(grpPulseTrain, "High width", 70);
            txtPulseNegWidth = layout.Text(grpPulseTrain, "Low width", 70);
            layout.Break(grpPulseTrain);
            txtPulseNumber = layout.Text(grpPulseTrain, "Pulses", 70);
            layout.Button(grpPulseTrain, "Apply", (s, e) =>
            {
                // Each text box is parsed as uint and then cast to int.
                if (ApplyPulseOutSettingClick != null)
                    ApplyPulseOutSettingClick(chbxPulseTrain.Checked, (int)ParseUInt(txtPulsePosWidth), (int)ParseUInt(txtPulseNegWidth), (int)ParseUInt(txtPulseNumber), chbxApplyAll.Checked);
            });
            layout.Button(grpPulseTrain, "Clear", (s, e) => { if (ClearPulseOutSettingClick != null) ClearPulseOutSettingClick(chbxApplyAll.Checked); });

            grpPulseGate = layout.Group("Pulse Gate");
            cbxPulseGate = layout.Combo(grpPulseGate, "Polarity", 100);
            layout.Button(grpPulseGate, "Apply", (s, e) => { if (ApplyPulseGatePolarityClick != null) ApplyPulseGatePolarityClick(cbxPulseGate.SelectedIndex, chbxApplyAll.Checked); });

            // Only the Counter Mode group starts visible; the presenter must call the matching
            // Set...Visable method for each other group.
            grpValue.Visible = false;
            grpBoundary.Visible = false;
            grpExternalPin.Visible = false;
            grpFreqInput.Visible = false;
            grpReversion.Visible = false;
            grpCompare.Visible = false;
            grpPulseTrain.Visible = false;
            grpPulseGate.Visible = false;
        }

        /// <summary>
        /// TryParse leaves value at 0 on failure, so empty, negative, fractional or too-large text
        /// all give 0; its bool result is not checked.
        /// </summary>
        private static uint ParseUInt(TextBox textBox)
        {
            uint value;
            uint.TryParse(textBox.Text, out value);
            return value;
        }

        /// <summary>
        /// Selects by text instead of index; IndexOf gives -1 when the text is not in the list, and
        /// that -1 is passed on to SettingLayout.Select.
        /// </summary>
        private static void SelectText(ComboBox comboBox, string text)
        {
            SettingLayout.Select(comboBox, comboBox.Items.IndexOf(text));
        }

        /// <summary>
        /// Mode and filter indexes are positions in the lists given to SetCntModeComboBox and
        /// SetDigitalFilterComboBox.
        /// </summary>
        public void RefreshCNTInfo(int cntModeIdx, uint setCntValue, int digitalFltIdx)
        {
            SettingLayout.Select(cbxCntMode, cntModeIdx);
            txtCntValue.Text = setCntValue.ToString();
            SettingLayout.Select(cbxDigitalFilter, digitalFltIdx);
        }

        public void RefreshCNTBoundary(bool cntBoundaryEnable, uint cntBoundary)
        {
            chbxBoundary.Checked = cntBoundaryEnable;
            txtBoundary.Text = cntBoundary.ToString();
        }

        /// <summary>
        /// The function is matched by its text, so it must equal an item given to
        /// SetZpinFunctionComboBox exactly, case included.
        /// </summary>
        public void RefreshZPinSetting(bool zpinLatchEnable, int zpinPolarityIdx, string zPinFunction)
        {
            chbxZpin.Checked = zpinLatchEnable;
            SettingLayout.Select(cbxZpinPolarity, zpinPolarityIdx);
            SelectText(cbxZpinFunction, zPinFunction);
        }

        /// <summary>
        /// Same as the Z pin refresh, matched against the items given to SetLpinFunctionComboBox.
        /// </summary>
        public void RefreshLPinSetting(bool lpinLatchEnable, int lpinPolarityIdx, string lPinFunction)
        {
            chbxLpin.Checked = lpinLatchEnable;
            SettingLayout.Select(cbxLpinPolarity, lpinPolarityIdx);
            SelectText(cbxLpinFunction, lPinFunction);
        }

        public void SetCntModeComboBox(string[] strRanges) { SettingLayout.Fill(cbxCntMode, strRanges); }
        public void SetDigitalFilterComboBox(string[] strDigitalFlt) { SettingLayout.Fill(cbxDigitalFilter, strDigitalFlt); }
        public void SetLpinFunctionComboBox(string[] strFunction) { SettingLayout.Fill(cbxLpinFunction, strFunction); }
        public void SetLpinPolarityComboBox(string[] strPolarity) { SettingLayout.Fill(cbxLpinPolarity, strPolarity); }
        public void SetZpinFunctionComboBox(string[] strFunction) { SettingLayout.Fill(cbxZpinFunction, strFunction); }
        public void SetZpinPolarityComboBox(string[] strPolarity) { SettingLayout.Fill(cbxZpinPolarity, strPolarity); }
        public void SetReverionOfRotationComboBox(string[] strReversionOfRotation) { SettingLayout.Fill(cbxReversion, strReversionOfRotation); }
        public void SetPulseGateComboBox(string[] strPolarity) { SettingLayout.Fill(cbxPulseGate, strPolarity); }

        /// <summary>
        /// Only the function lists toggle here; the latch boxes and polarity lists follow the
        /// external pin group's visibility.
        /// </summary>
        public void SetZpinFunctionVisable(bool visable) { cbxZpinFunction.Visible = visable; }
        public void SetLpinFunctionVisable(bool visable) { cbxLpinFunction.Visible = visable; }
        public void SetCounterBoundaryVisable(bool visable) { grpBoundary.Visible = visable; }
        public void SetExternalPinSettingVisable(bool visable) { grpExternalPin.Visible = visable; }
        public void SetReverionOfRotationVisable(bool visable) { grpReversion.Visible = visable; }
        public void SetPulseTrainOutputVisable(bool visable) { grpPulseTrain.Visible = visable; }
        public void SetPulseGatePanelVisable(bool visable) { grpPulseGate.Visible = visable; }
        public void SetCounterValueVisable(bool v) { grpValue.Visible = v; }

        /// <summary>
        /// Label, list and Apply button of the filter row change together.
        /// </summary>
        public void SetDigitalFilterVisable(bool visable)
        {
            lblDigitalFilter.Visible = visable;
            cbxDigitalFilter.Visible = visable;
            btnDigitalFilter.Visible = visable;
        }

        /// <summary>
        /// The list is refilled on every call, even when the group is being hidden.
        /// </summary>
        public void SetFrequencyInputVisable(bool visable, string[] strFreqInput)
        {
            grpFreqInput.Visible = visable;
            SettingLayout.Fill(cbxFreqInput, strFreqInput);
        }

        /// <summary>
        /// Shows or hides the compare group and refills its four lists in the same call, so the
        /// indexes later given to RefreshPositionCompareSetting refer to these lists.
        /// </summary>
        public void SetCompareOutSettingVisable(bool visable, string[] strSrc, string[] latchPolarity, string[] outPolarity, string[] strDir)
        {
            grpCompare.Visible = visable;
            SettingLayout.Fill(cbxCompareSrc, strSrc);
            SettingLayout.Fill(cbxCompareLatchPolarity, latchPolarity);
            SettingLayout.Fill(cbxCompareOutPolarity, outPolarity);
            SettingLayout.Fill(cbxCompareDir, strDir);
        }

        /// <summary>
        /// Width and offset show as plain decimal text, which ParseUInt reads back on Apply.
        /// </summary>
        public void RefreshPositionCompareSetting(bool enabled, int srcIdx, int latchPolarityIdx, int outPolarityIdx, uint width, int dirIdx, uint offsetValue)
        {
            chbxCompare.Checked = enabled;
            SettingLayout.Select(cbxCompareSrc, srcIdx);
            SettingLayout.Select(cbxCompareLatchPolarity, latchPolarityIdx);
            SettingLayout.Select(cbxCompareOutPolarity, outPolarityIdx);
            txtCompareWidth.Text = width.ToString();
            SettingLayout.Select(cbxCompareDir, dirIdx);
            txtCompareOffset.Text = offsetValue.ToString();
        }

        /// <summary>
        /// Values are shown as uint; one above 2147483647 turns negative only on the way out, in
        /// the Apply cast.
        /// </summary>
        public void RefreshPulseTrainOutputSetting(bool isEnable, uint pulseTrainPosWidth, uint pulseTrainNegWidth, uint pulseTrainNumber)
        {
            chbxPulseTrain.Checked = isEnable;
            txtPulsePosWidth.Text = pulseTrainPosWidth.ToString();
            txtPulseNegWidth.Text = pulseTrainNegWidth.ToString();
            txtPulseNumber.Text = pulseTrainNumber.ToString();
        }

        public void RefreshPulseGateSetting(int pulseGatePolarityIdx) { SettingLayout.Select(cbxPulseGate, pulseGatePolarityIdx); }
        public void RefreshFreqInputSetting(int freqInputIdx) { SettingLayout.Select(cbxFreqInput, freqInputIdx); }
        /// <summary>
        /// Updates only the preset text, unlike RefreshCNTInfo, which also sets mode and filter.
        /// </summary>
        public void RefreshSetCntValueSetting(uint cntValue) { txtCntValue.Text = cntValue.ToString(); }
        public void RefreshReversionOfRotationSetting(int reversionOfRotationIdx) { SettingLayout.Select(cbxReversion, reversionOfRotationIdx); }
    }
}
