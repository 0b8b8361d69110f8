/*
 * Contract for a digital I/O settings view. The presenter fills its combo boxes from string arrays
 * and pushes in the current mode, input delay, CPU-stop reaction, DI value and diagnostic flags.
 * It listens on five Apply events, which the view raises when the user applies a setting.
 */
using System.Windows.Forms;
using Advantech.AdamForm.Adam200.Common;
using Advantech.Adam;


namespace Advantech.AdamForm
{
    public interface ISettingDIO
    {
        event SettingDIO.EventHandler_ApplySetOpModeClick ApplySetOpModeClick;
        event SettingDIO.EventHandler_ApplyDiagnosticsSettingClick ApplyDiagnosticsSettingClick;
        event SettingDIO.EventHandler_ApplySetInputDelayClick ApplySetInputDelayClick;
        event SettingDIO.EventHandler_ApplySetReactionToCpuStopClick ApplySetReactionToCpuStopClick;
        event SettingDIO.EventHandler_ApplySetDoStatusClick ApplySetDoStatusClick;
        void InitInputDelayCombo(string[] strings);
        void InitOperationModeCombo(string[] strings);
        void InitReactionToCpuStopCombo(string[] strings);
        void RefreshDiagnosticSetting(bool lowVoltage, bool missVoltage, bool shortCircuit, bool wireBreak, bool supportMissingVolt);
        void RefreshDioOperationMode(int mode);
        void RefreshDiValue(bool diValue);
        void RefreshInputDelay(int delayIndex);
        void RefreshReactionToCpuStop(int reactionIndex);   
    }

}
