using System;
using System.Collections;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>
    /// The digital I/O window of the ADAM-6050/6051/6052/6060/6066 family. It is the same window
    /// as FormAdam62XXDIO, which reads its channels by module type; the constructors here give the
    /// forms the 60XX callers use. Without a Modbus address table the fixed default addresses apply.
    /// </summary>
    public class FormAdam60XXDIO : FormAdam62XXDIO
    {
        /// <summary>
        /// The fixed addresses of firmware without an address table: DI coils from 00001 and DO
        /// coils from 00017.
        /// </summary>
        private const string DefaultModbusXml =
            "<Modbus><ref0x><Name>DI status</Name><Length>0</Length><Base>1</Base></ref0x>" +
            "<ref0x><Name>DO status</Name><Length>0</Length><Base>17</Base></ref0x></Modbus>";

        public FormAdam60XXDIO(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, TlsServer tlsServer)
            : base(ref statusBarMain, ref tree, i_iIndex, ref adamList, ref adamUDP, ref adamModbus, i_Adam6000Type, i_iTimeout, DefaultModbusXml, tlsServer)
        {
        }

        public FormAdam60XXDIO(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, ref AdamSocket adamModbus, Adam6000Type i_Adam6000Type, int[] i_iTimeout, string i_szXmlContent, TlsServer tlsServer)
            : base(ref statusBarMain, ref tree, i_iIndex, ref adamList, ref adamUDP, ref adamModbus, i_Adam6000Type, i_iTimeout, i_szXmlContent, tlsServer)
        {
        }

        /// <summary>
        /// Save/load-only use from the module's network window: the UDP socket also serves as the
        /// Modbus socket.
        /// </summary>
        public FormAdam60XXDIO(ref StatusStrip statusBarMain, ref TreeView tree, int i_iIndex, ref ArrayList adamList, ref AdamSocket adamUDP, Adam6000Type i_Adam6000Type, int[] i_iTimeout, Form i_UpdateForm, TlsServer tlsServer)
            : base(ref statusBarMain, ref tree, i_iIndex, ref adamList, ref adamUDP, ref adamUDP, i_Adam6000Type, i_iTimeout, DefaultModbusXml, tlsServer)
        {
        }

        /// <summary>Lays the channels out before the window's own Load handler reads them.</summary>
        protected override void OnLoad(EventArgs e)
        {
            InitAdam60XX();
            base.OnLoad(e);
        }
    }
}
