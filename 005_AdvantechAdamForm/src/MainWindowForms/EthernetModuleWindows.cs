using System.Collections;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>Window of a whole Ethernet module found in the tree (index into the module list).</summary>
    public class EthernetModuleForm : SocketModuleForm
    {
        public EthernetModuleForm()
        {
        }

        protected EthernetModuleForm(StatusStrip statusBar, TreeView tree, int index, ArrayList adamList, AdamSocket udp, AdamSocket modbus, object moduleType, ModuleIoKind kind, int chTotal, int[] timeouts)
            : base(statusBar, udp, modbus, moduleType, kind, chTotal, ScanInterval(timeouts))
        {
            m_tree = tree;
            m_iIndex = index;
            m_adamList = adamList;
        }
    }

    public class Form60XXAIDOSetting : EthernetModuleForm
    {
        public Form60XXAIDOSetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.AnalogInput, 8, i_iTimeout) { }
    }

    public class Form62XXAISetting : EthernetModuleForm
    {
        public Form62XXAISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.AnalogInput, 6, i_iTimeout) { }
    }

    public class Form62XXAODISetting : EthernetModuleForm
    {
        public Form62XXAODISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.AnalogOutput, 4, i_iTimeout) { }
    }

    public class Form217AISetting : EthernetModuleForm
    {
        public Form217AISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.AnalogInput, 8, i_iTimeout) { }
    }

    public class Form518EAISetting : EthernetModuleForm
    {
        public Form518EAISetting(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam500Type i_Adam500Type, int[] i_iTimeout, string i_szModbusXml) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam500Type, ModuleIoKind.AnalogInput, 8, i_iTimeout) { }
    }

    public class FormAdam62XXDIO_Extended : EthernetModuleForm
    {
        public FormAdam62XXDIO_Extended(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList i_adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szModbusXml, TlsServer tlsServer) : base(statusBarMain, tree, i_iIndex, i_adamList, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.DigitalIO, 16, i_iTimeout) { }
    }

    /// <summary>One channel of an ADAM-6200 module: an analog input with its alarm, or an output (100 + channel).</summary>
    public class Form62XXAlarmSetting : SocketModuleForm
    {
        public Form62XXAlarmSetting(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, int i_iCh, Adam6000Type i_Adam6000Type, int i_iInterval, string i_szModbusXml) : base(statusBarMain, adamUDP, adamModbus, i_Adam6000Type, ModuleIoKind.AnalogInput, 1, i_iInterval) { SelectChannel(i_iCh); }
    }
}
