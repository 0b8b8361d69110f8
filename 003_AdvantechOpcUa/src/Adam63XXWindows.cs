using System.Collections;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;

namespace Advantech.OpcUa
{
    // ADAM-6300 (OPC UA) modules: the module's digital I/O and one channel of it. When no Modbus
    // socket is given, the module's UDP socket serves the reads.
    public class FormAdam63XXDIO : EthernetModuleForm
    {
        public FormAdam63XXDIO(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.DigitalIO, 16, i_iTimeout) { }
    }

    public class Form63XXAlarmSetting : SocketModuleForm
    {
        public Form63XXAlarmSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval, string i_szModbusXml) : base(statusBarMain, adamUDP, adamModbus ?? adamUDP, i_Adam6000Type, ModuleIoKind.AnalogInput, 1, i_iInterval) { SelectChannel(i_iCh); ShowAlarm(adamUDP.Alarm(), 0, i_iCh); }
    }

    public class Form63XXDOSetting : SocketModuleForm
    {
        public Form63XXDOSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval) : base(statusBarMain, adamUDP, adamModbus ?? adamUDP, i_Adam6000Type, ModuleIoKind.DigitalIO, 1, i_iInterval) { SelectChannel(i_iCh); }
    }

    public class Form63XXDICounterSetting : SocketModuleForm
    {
        public Form63XXDICounterSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval) : base(statusBarMain, adamUDP, adamModbus ?? adamUDP, i_Adam6000Type, ModuleIoKind.Counter, 1, i_iInterval) { SelectChannel(i_iCh); }
    }
}
