/*
 * Contract for the Adam217PN channel settings view. Each Apply event carries a user's change out
 * of the view. The Init methods fill selectors from enum types, and the Refresh methods push the
 * device's current values in. The Refresh methods take raw ints, so the view must map them to the
 * enum members those selectors were built from.
 */
using System;
using System.Collections.Generic;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    public interface ISettingAIO
    {
        event SettingAIO.EventHandler_ApplySetOpModeClick ApplySetOpModeClick;
        event SettingAIO.EventHandler_ApplyDiagnosticsSettingClick ApplyDiagnosticsSettingClick;
        event SettingAIO.EventHandler_ApplyAiRangeTypeClick ApplyAiRangeTypeClick;
        event SettingAIO.EventHandler_ApplyAoRangeTypeClick ApplyAoRangeTypeClick;
        event SettingAIO.EventHandler_ApplyAiFreqSuppressionClick ApplyAiFreqSuppressionClick;
        event SettingAIO.EventHandler_ApplyAoFailSafeModeClick ApplyAoFailSafeModeClick;
        event SettingAIO.EventHandler_ApplyAoSetAsSafetyClick ApplyAoSetAsSafetyClick;
        event SettingAIO.EventHandler_ApplyAoOutputValue ApplyAoOutputValue;
        event SettingAIO.EventHandler_ApplyAiCalibrationClick ApplyAiCalibrationClick;
		event SettingAIO.EventHandler_ApplyAoCalibrationClick ApplyAoCalibrationClick;
        void InitOperationModeCombo(Type op_mode);
        void InitDiagnosticCheckBox(List<Diagnostic> enum_items);
        void InitAioRangeTypeCombo(Type aio_range_type);
        void InitAiFrequencySuppressionCombo(Type ai_freq_suppess);
        void InitAoFailSafeModeCombo(Type ao_fail_safe_mode);

        void RefreshAioOperationMode(int mode);
        void RefreshDiagnosticSettings(Dictionary<Diagnostic, bool> diag_settings);
        void RefreshAIORangeComboBox(int mode, int range);
        void RefreshAIInterferenceFreqSuppression(int suppression);
        /// <summary>
        /// The fail-safe output value arrives as a string, while the mode arrives as a raw
        /// FailSafeMode number.
        /// </summary>
        void RefreshAOFailSafeMode(int fail_safe_mode, string fail_safe_value);
        void RefreshAORawValue(int output_value);
        void RefreshCurrentChannel(int channel);
    }
}
