using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// DI/counter channel page of the ADAM-62XX modules: the same page as FormDICounterSetting,
    /// opened for a 62XX module, plus the startup-value writing both pages share. A 62XX counter
    /// is its input in counter mode, so a counter node's tag, 200 + n, opens DI n, as on a serial module.
    /// </summary>
    public class Form62XXDICounterSetting : FormDICounterSetting
    {
        public Form62XXDICounterSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus,
            int i_iTag, Adam6000Type i_Adam6000Type, int i_iScanInterval, string i_szXmlContent)
            : base(ref statusBarMain, ref adamUDP, ref adamModbus, i_iTag < 100 ? i_iTag : i_iTag - 200, i_Adam6000Type, i_iScanInterval, i_szXmlContent)
        {
        }

        /// <summary>
        /// Sets the counter startup value and the reload-to-startup flag of one counter (index),
        /// or of every counter from cntStart on (applyTotal of them), in the cached arrays, then
        /// writes both arrays to the module. Returns false when a write fails; the caches then
        /// already hold the new values.
        /// </summary>
        public static bool ApplyCntStartupValueSetting(AdamSocket adamUDP, bool applyToAll, int type, int index,
            ref long[] startupValues, ref bool[] reloadToStartup, long value, bool isReloadToStartup, int cntStart, int applyTotal)
        {
            if (startupValues == null || reloadToStartup == null)
            {
                if (!adamUDP.DigitalInput().GetStartupValue(out startupValues) ||
                    !adamUDP.DigitalInput().GetCntTypeConfiguration(out reloadToStartup))
                {
                    MessageBox.Show("Get startup value failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            int first = applyToAll ? cntStart : index;
            int last = applyToAll ? cntStart + applyTotal - 1 : index;
            for (int i = first; i <= last && i < startupValues.Length && i < reloadToStartup.Length; i++)
            {
                startupValues[i] = value;
                reloadToStartup[i] = isReloadToStartup;
            }
            if (!adamUDP.DigitalInput().SetStartupValue(startupValues) ||
                !adamUDP.DigitalInput().SetCntTypeConfiguration(reloadToStartup))
            {
                MessageBox.Show("Set startup value failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
    }
}
