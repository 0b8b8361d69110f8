using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// ADAM-5000/TCP with graphic condition logic (GCL): the modules in its slots and whether the
    /// logic runs (status 102) or not, asked with "$01VD".
    /// </summary>
    public class FormAdam5000TCP_GCL : SocketModuleForm
    {
        private string[] m_szModuleNames;

        public FormAdam5000TCP_GCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP)
            : base(statusBarMain, adamUDP, null, AdamType.Adam5000Tcp, ModuleIoKind.Info, 0, 1000)
        {
        }

        public FormAdam5000TCP_GCL(ref StatusStrip statusBarMain, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam5000Type[] i_modules, string[] i_szModuleNames, int i_iIndex, ref ArrayList i_adamList, int[] i_iTimeout)
            : base(statusBarMain, adamUDP, adamModbus, AdamType.Adam5000Tcp, ModuleIoKind.Info, 0, ScanInterval(i_iTimeout))
        {
            m_iIndex = i_iIndex;
            m_adamList = i_adamList;
            m_szModuleNames = i_szModuleNames ?? new string[0];
            listViewChannel.Columns[0].Text = "Slot";
            listViewChannel.Columns[1].Text = "Module";
            SetChannels(ChannelNames("Slot ", m_szModuleNames.Length), false);
        }

        /// <summary>The logic status from the two hex digits after ">01" (102 = running).</summary>
        public bool GetLogicStatus(out byte o_byStatus)
        {
            string resp;
            o_byStatus = 0;
            if (adamUDP != null && adamUDP.AdamTransaction("$01VD\r", out resp) && resp != null && resp.Length > 4 && resp[0] == '>')
                return byte.TryParse(resp.Substring(3, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out o_byStatus);
            return false;
        }

        protected override string ReadInfo()
        {
            byte status;
            string info = base.ReadInfo();
            if (GetLogicStatus(out status))
                info += ", GCL: " + (status == 102 ? "Run" : "Stop");
            return info;
        }

        protected override string[] ReadValues()
        {
            return m_szModuleNames ?? new string[0];
        }
    }
}
