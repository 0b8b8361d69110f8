// Stand-in for the ADAM-4500/5510 series plug-in (Adam5510S.dll): the main window loads it from the
// Plug folder beside the program for a COM port under "ADAM4500_5510Series" (FormMain.WirelessAndLocal.cs,
// AfterSelect_ADAM5510Series) and sets PORT. This page shows the port and what the controller at
// address 01 on it answers (name and firmware), through the module library's serial port.
using System;
using System.Drawing;
using System.Windows.Forms;
using Advantech.Adam;

namespace Adam5510S
{
    public class FormAdam5510S : Form
    {
        private readonly Label lblPort = new Label();
        private readonly Label lblModule = new Label();
        private int m_iPort;

        public FormAdam5510S()
        {
            BackColor = SystemColors.Control;
            lblPort.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            lblPort.SetBounds(12, 8, 600, 30);
            lblModule.SetBounds(12, 44, 600, 60);
            Controls.AddRange(new Control[] { lblPort, lblModule });
        }

        public int PORT
        {
            get { return m_iPort; }
            set
            {
                m_iPort = value;
                lblPort.Text = "ADAM-4500/5510 series on COM" + value;
                lblModule.Text = ReadModule(value);
            }
        }

        /// <summary>Name and firmware of the controller at address 01 of the port.</summary>
        private static string ReadModule(int port)
        {
            AdamCom com = new AdamCom(port);
            if (!com.OpenComPort())
                return "COM" + port + " cannot be opened.";
            try
            {
                string name, firmware;
                if (com.Configuration(1).GetModuleName(out name) && com.Configuration(1).GetFirmwareVer(out firmware))
                    return "Address 01: " + name.Trim() + ", firmware " + firmware.Trim();
                return "No controller answers at address 01.";
            }
            finally
            {
                com.CloseComPort();
            }
        }
    }
}
