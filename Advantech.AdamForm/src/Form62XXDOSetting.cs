using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// DO channel page of the ADAM-62XX modules: the DO page (FormDOSetting), which reads its
    /// addresses from the module's Modbus table, opened for a 62XX module.
    /// </summary>
    public class Form62XXDOSetting : FormDOSetting
    {
        public Form62XXDOSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus,
            int i_iTag, Adam6000Type i_Adam6000Type, int i_iScanInterval, string i_szXmlContent)
            : base(ref statusBarMain, ref adamUDP, ref adamModbus, i_iTag, i_Adam6000Type, i_iScanInterval, i_szXmlContent)
        {
        }
    }
}
