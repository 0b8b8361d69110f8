using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Channel data view of an I/O slot page: the module info view of the other module windows,
    /// with the slot's setting control above the channel tree.
    /// </summary>
    public class AmaxModuleInfoData : AdamModuleInfoData, IAmaxModuleInfoData
    {
        public AmaxModuleInfoData(Control settingCtl, AdamType adamType, int amax5072MappingMode)
            : base(settingCtl, adamType)
        {
        }
    }
}
