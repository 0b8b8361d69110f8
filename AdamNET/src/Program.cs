/*
 * Starts the utility and adds two classes whose parameterless methods each show a modal dialog.
 * Main reads the DisplayMode registry value, turns on DPI awareness unless that value is 1, and
 * runs FormMain. Any startup exception is reported in a message box. Both helper classes store
 * their constructor arguments, block in ShowDialog until the dialog closes, and then dispose it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Advantech.IOUserCtl;
using Advantech.AdamForm;


namespace AdamNET
{
    //FTID#13490
    internal class ThreadFormWait
    {
        private string m_szTitle;
        private string m_szCaption;
        private int m_uiTime;
        private bool m_infinite;
        private FormWait m_frmWait;

        public ThreadFormWait(string szTitle, string szCaption, int uiTime, bool infiniteTimer)
        {
            m_szTitle = szTitle;
            m_szCaption = szCaption;
            m_uiTime = uiTime;
            m_infinite = infiniteTimer;
        }
        /// <summary>
        /// Uses the infinite-timer constructor when the flag is set, otherwise the timed one. After
        /// ShowDialog returns, the field is cleared, so later SetStopFlag calls do nothing.
        /// </summary>
        public void InvockFormWait()
        {
            if (m_infinite)
            { m_frmWait = new FormWait(m_szTitle, m_szCaption, m_infinite); }
            else { m_frmWait = new FormWait(m_szTitle, m_szCaption, m_uiTime); }
            m_frmWait.ShowDialog();
            m_frmWait.Dispose();
            m_frmWait = null;
        }
        /// <summary>
        /// Affects only a dialog that is currently open. Before InvockFormWait creates one, or
        /// after it closes, this is a no-op.
        /// </summary>
        public void SetStopFlag(bool stop)
        {
            if (m_frmWait != null)
            { m_frmWait.StopFlag = stop; }
        }


    }
    // FTID#12907
    internal class ThreadFormUdpMonitor
    {
        private string m_szIP;
        public ThreadFormUdpMonitor(string szIP)
        {
            m_szIP = szIP;
        }
        /// <summary>
        /// Blocks until the UDP server form for the stored IP closes.
        /// </summary>
        public void InvockFormUdpMonitor()
        {
            Advantech.ApaxForm.FormApaxUdpServer frmApaxUdp = new Advantech.ApaxForm.FormApaxUdpServer(m_szIP);
            frmApaxUdp.ShowDialog();
            frmApaxUdp.Dispose();
        }
    }
    static class Program
    {
        /// <summary>
        /// Set from the registry in Main; a value of 1 skips DPI awareness.
        /// </summary>
        public static int displayMode = 0;
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();
        /// <summary>
        /// The main entry point for the Application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must run before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                //FTID#14101
                GetDisplayModeRegistrySetting(out displayMode);
                // A stored 1 leaves DPI awareness off. A 2, which is written when the value is
                // missing, turns it on.
                if (displayMode != 1)
                { EnableDPI(); }
                Application.Run(new FormMain());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                MessageBox.Show("Execute Program failed! Please check DLL files are not missing or re-install I/O Module Utility", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }         
        }
        private static void EnableDPI()
        {
            //for windows vista and above OS
            if (Environment.OSVersion.Version.Major >= 6)
            {
                SetProcessDPIAware();
            }
        }
        /// <summary>
        /// A non-empty value is parsed by Int32.Parse, which allows surrounding spaces. So " 1 "
        /// gives 1, and "abc" gives 2; both cases return true. A missing or empty value is written
        /// as "2" and value becomes 2. False is returned only if that write fails.
        /// </summary>
        private static bool GetDisplayModeRegistrySetting(out int value)
        {
            bool bRst = true;
            string regPath = @"SOFTWARE\Advantech\Adam.NET Utility";
            string outCtx = string.Empty;
            string regKeyName = "DisplayMode";

            //Check if registry Key exist
            if (ClassBasicFcn.GetRegistryKeyContext(regPath, regKeyName, ref outCtx))
            {
                //if Key exist, but value is empty check if registry key create properly
                if (outCtx.Trim() != string.Empty)
                {
                    try
                    {
                        value = Int32.Parse(outCtx);
                    }
                    catch
                    {
                        value = 2;
                        bRst = false;
                    }
                    return true;
                }
                //registry Key exist value is empty modify registry value
                else
                {
                    if (!ClassBasicFcn.SetRegistryKeyContext(regPath, regKeyName, 2.ToString()))
                    {
                        value = 2;
                        bRst = false;
                    }
                }
            }
            //registry does not exist try Create key
            else
            {
                if (!ClassBasicFcn.SetRegistryKeyContext(regPath, regKeyName, 2.ToString()))
                {
                    value = 2;
                    bRst = false;
                }
            }
            value = 2;
            return bRst;
        }
    }
}
