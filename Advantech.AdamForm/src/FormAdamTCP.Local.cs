/*
 * Provides the local-configuration form's handlers for reading the RS-485 RTU checksum flag,
 * toggling the enhanced-password limit controls and running a password-gated firmware upgrade over
 * the module's IP address. The upgrade path runs in a fixed order: verify the password, send the
 * given command set, open the download dialog, then optionally wait a reset delay. ComboItem and
 * DownloadType pair each download choice's display name with its command, file filter, reset delay
 * and kind.
 */
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    public partial class FormAdamTCPLocal : Form 
    {
        private void RefreshRs485RtuCheckSum()
        {
            bool bChecksumEnable = false;
            // The checkbox is updated only on success, so a failed read leaves its previous state
            // in place.
            bool retVal = GetRs485RtuChecksumEnable(out bChecksumEnable);
            if (retVal == true)
            {
                chkboxChecksum.Checked=bChecksumEnable;
            }
            else {
                // The message is appended rather than assigned, so repeated failures accumulate
                // text in the third status bar item.
                m_statusBarMain.Items[2].Text += "GetRs485RtuChecksumEnable() failed! ";
            }
        }

       private void chbxEnhancedPasswordEnable_CheckedChanged(object sender, System.EventArgs e)
        {
           // The five minimum-count controls are editable only while enhanced passwords are
           // enabled.
           nudMinPasswordLen.Enabled = chbxEnhancedPasswordEnable.Checked;
           nudMinLowerCase.Enabled = chbxEnhancedPasswordEnable.Checked;
           nudMinUpperCase.Enabled = chbxEnhancedPasswordEnable.Checked;
           nudMinNumChar.Enabled = chbxEnhancedPasswordEnable.Checked;
           nudMinSpecialChar.Enabled = chbxEnhancedPasswordEnable.Checked;

        }

       void Upgrade6000_6200TCPFirmware(string i_szCommandSet, int i_resetMilliSecond)
       {
           string szRetMsg;
           string last_verified_password = "";
           // A failed verification returns before any command is sent to the module.
           if (UtPasswordUtility.Tool_VerifyPassword(adamUDP.AdamSeriesType, adamUDP.GetIP(), ref last_verified_password) == false)
           {
               // An error box appears only when verification failed without the user cancelling.
               if (UtPasswordUtility.isCancelled() == false)
               {
                   MessageBox.Show(UtPasswordUtility.GetLastErrorMessage() + "!",
                       "Error",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error,
                       MessageBoxDefaultButton.Button1);
               }
               return;
           }

           string szCommandSet = i_szCommandSet;
           if (adamUDP.AdamTransaction(szCommandSet, out szRetMsg))
           {
               // Pauses one second between the accepted command and opening the download dialog.
               System.Threading.Thread.Sleep(1000);
               FormDownload2 dlg = new FormDownload2(txtFirmware2.Text, adamUDP.GetIP(), true, 0);
               dlg.ShowDialog();
               if (dlg.Succeed == true)
               {
                   // A reset delay of 0 or less skips the wait dialog; for example, 5000 shows
                   // FormWait for 5000 milliseconds.
                   if (i_resetMilliSecond > 0 )
                   {
                       FormWait formWait = new FormWait(i_resetMilliSecond);
                       formWait.ShowDialog();
                       formWait.Dispose();
                   }
               }
               dlg.Dispose();
           }
           else
           {
               MessageBox.Show("Failed to send init command!",
                   "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
           }

       }


        /// <summary>
        /// Holds one download option; ToString returns the name so a combo box displays it.
        /// </summary>
        protected class ComboItem
        {
            protected string m_Name;
            protected string m_Command;
            protected string m_FileFilter;
            protected int m_ResetMilliSecond;
            protected DownloadType m_DownloadType;

            public ComboItem(string name, 
                string command, 
                string fileFilter, 
                int milliSecond, 
                DownloadType downloadType )
            {
                m_Name = name;
                m_Command = command;
                m_FileFilter = fileFilter;
                m_ResetMilliSecond = milliSecond;
                m_DownloadType = downloadType;
            }

            public DownloadType GetDownloadType()
            {
                return m_DownloadType;
            }

            public int GetResetMilliSecond()
            {
                return m_ResetMilliSecond;
            }

            public string GetCommand() { return m_Command; }
            public string GetFileFilter() { return m_FileFilter; }

            public override string ToString()
            {
                return m_Name;
            }
        }

        /// <summary>
        /// Values start at 1, so the enum's default of 0 matches no named member.
        /// </summary>
        protected enum DownloadType
        {
            Firmware = 1,
            AIO_Firmware = 2,
            Jar = 3,
            Html = 4,
            ModuleInfo = 5,
            XML = 6,
            ConfigurationFile = 7,
            JavaScript = 8
        }
    }
}
