using System;
using System.Windows.Forms;
using System.Net.Sockets;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    public class UtPasswordUtility
    {
        /// <summary>
        /// This static state is shared by every caller and overwritten on each verification, so
        /// read it right after the call it belongs to.
        /// </summary>
        static private string m_lastErrorMessage;
        static private bool m_isCancelled = false;

        static public string GetLastErrorMessage()
        {
            return m_lastErrorMessage;
        }

        static public bool isCancelled()
        {
            return m_isCancelled;
        }

        /// <summary>
        /// Validates the password with pre-set value.
        /// </summary>
        /// <param name="tlsServer">The TLS server.</param>
        /// <param name="szIP">The IP address.</param>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="adamObject">The ADAM information object.</param>
        /// <param name="securityMode">The TLS security mode.</param>
        /// <param name="szSuperPwd">The super passwords.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static public bool ValidatePasswordWithPreSetValue(ref TlsServer tlsServer, string szIP, AdamType i_aType, ref AdamInformation adamObject, TlsSecurityMode securityMode, string[] szSuperPwd)
        {
            // Security On: Use TLS API
            // Security Off: Use custom password.
            bool b = false;
            // Only Enable takes the TLS path; every other mode value uses the non-TLS check.
            if (securityMode == TlsSecurityMode.Enable)
            {
                b = UtPasswordUtility.Tool_TlsVerifyPassword(ref tlsServer, i_aType, szIP, ref adamObject, szSuperPwd);
            }
            else
            {
                b = UtPasswordUtility.Tool_VerifyPassword(i_aType, szIP, ref adamObject, szSuperPwd);
            }
            return b;
        }

        /// <summary>
        /// Validates the password.
        /// </summary>
        /// <param name="tlsServer">The TLS server.</param>
        /// <param name="szIP">The IP address.</param>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="securityMode">The TLS security mode.</param>
        /// <param name="password">The password.</param>
        /// <param name="i_iMaxLength">The maximum length of the password.</param>
        /// <param name="isInputBoxShown">Indicates whether the input box is shown.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static public bool ValidatePassword(ref TlsServer tlsServer, string szIP, AdamType i_aType, TlsSecurityMode securityMode, ref string password, int i_iMaxLength, bool isInputBoxShown)
        {
            // Security On: Use TLS API
            // Security Off: Use custom password.
            bool b = false;
            if (securityMode == TlsSecurityMode.Enable)
            {
                // Both branches differ only in the flag passed on.
                if(isInputBoxShown)
                {
                    b = UtPasswordUtility.Tool_TlsVerifyPassword(ref tlsServer, i_aType, szIP, ref password, true);
                }
                else
                {
                    b = UtPasswordUtility.Tool_TlsVerifyPassword(ref tlsServer, i_aType, szIP, ref password, false);
                }
            }
            else
            {
                if (isInputBoxShown)
                {
                    b = UtPasswordUtility.Tool_VerifyPassword(i_aType, szIP, ref password, i_iMaxLength, true);
                }
                else
                {
                    b = UtPasswordUtility.Tool_VerifyPassword(i_aType, szIP, ref password, i_iMaxLength, false);
                }
            }
            return b;
        }

        // Reload password alert appears when security mode is 'disabled' or ('enabled' & TlsServerA.IsStarted == true) 
        // (the module's network page, FormAdamTCPLocal2, and the shared network section, NetworkDeviceForm, ask through it)
        static public bool VerifyPasswordRegardingToSecurityMode(ref TlsServer tlsServer, ref AdamSocket adamUDP, AdamInformation adamInfo)
        {
            // If the mode query fails, retVal is still passed to the password check as the query
            // left it.
            if (GetTlsSecurityModeEnable(ref adamUDP, out TlsSecurityMode retVal) == true)
            {
                // With security mode on and the TLS server not started, the method refuses before
                // any password prompt.
                if (retVal == TlsSecurityMode.Enable && tlsServer.IsStarted == false)
                {   // Report error and return immediately when we are not at the first time using this utility when security mode is enabled
                    MessageBox.Show("Because of security issues, security mode is only supported in the utility that is opened for the first time.", "Error");
                    return false;
                }
            }

            string pwd = "";
            bool isPasswordGotten = UtPasswordUtility.ValidatePassword(ref tlsServer,
                adamUDP.GetIP(), adamUDP.AdamSeriesType, retVal, ref pwd,
                adamInfo.PasswordMaxLength, true);

            // Password is not the same with the device now, or user presses cancel on the password dialog. 
            if (!isPasswordGotten && !UtPasswordUtility.isCancelled())
            {
                MessageBox.Show($"{UtPasswordUtility.GetLastErrorMessage()}!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return isPasswordGotten;
        }

        /// <summary>
        /// Gets whether the TLS security mode is enabled.
        /// </summary>
        /// <param name="adamUDP">ADAM UDP object.</param>
        /// <param name="securityMode">TLS security mode.</param>    
        /// <returns>True: Get "Enable" security mode. False: Can't get "Disable" security mode.</returns>
        static public bool GetTlsSecurityModeEnable(ref AdamSocket adamUDP, out TlsSecurityMode securityMode)
        {
            // The modbus-style command is sent over the given UDP socket. A failed transaction
            // means the module does not answer this command.
            string inputData = "%01GETSECEN\r";
            // The mode is set to Disable before any early return, so the out value is always
            // defined.
            securityMode = TlsSecurityMode.Disable;
            string outputData;
            bool rBool = adamUDP.AdamTransaction(inputData, out outputData);
            if (rBool == false)
            {
                // If status is false, It should be an adam module that does not support the TLS function.
                return false;
            }
            // Case of GETSECEN: %AANN00SS
            // Value	                    Description
            // 0	                        Security Mode : Disable
            // 1	                        Security Mode : Enable
            // 2	                        Password Validity : Invalid
            // SS
            outputData = outputData.Substring(1, 2);
            securityMode = (TlsSecurityMode)Convert.ToByte(outputData, 16);
            return rBool;
        }

        /// <summary>
        /// Sets the TLS security mode password.
        /// </summary>
        /// <param name="i_aType">ADAM type.</param>
        /// <param name="i_szIP">IP address.</param>
        /// <param name="tlsServer">TLS server object.</param>     
        /// <returns>True: Password setting success. False: Password setting fail.</returns>
        static public bool SetTlsSecurityModePassword(AdamType i_aType, string i_szIP, ref TlsServer tlsServer)
        {
            // The flag is reset first so that an earlier cancel does not carry over into this
            // call.
            m_isCancelled = false;
            FormTlsPassword frmTlsPassword = new FormTlsPassword(i_aType, i_szIP, ref tlsServer, TlsPasswordOperation.SetPassword);
            frmTlsPassword.ShowDialog();
            if(frmTlsPassword.DialogResult != DialogResult.OK)
            {
                m_isCancelled = true;
            }
            bool rBool = true;
            // Success depends on the form's last result, not on the dialog result, so a cancelled
            // dialog can still return true if the form recorded PasswordOK.
            if (frmTlsPassword.LastResult != PasswordResult.PasswordOK)
            {
                m_lastErrorMessage = TransferErrorToMsg(frmTlsPassword.LastResult);
                rBool = false;
            }
            frmTlsPassword.Dispose();
            frmTlsPassword = null;
            return rBool;
        }

        /// <summary>
        /// Verifies the password with TLS.
        /// </summary>
        /// <param name="tlsServer">The TLS server.</param>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="i_szIP">The IP address.</param>
        /// <param name="i_adamObject">The ADAM information object.</param>
        /// <param name="szSuperPwd">The super passwords.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static public bool Tool_TlsVerifyPassword(ref TlsServer tlsServer, AdamType i_aType, string i_szIP, ref AdamInformation i_adamObject, string[] szSuperPwd)
        {
            m_isCancelled = false;
            // Verification needs the TLS server to be running and fails at once with a fixed
            // message when it is not.
            if (tlsServer.IsStarted == false)
            {
                m_lastErrorMessage = "Because of security issues, security mode is only supported in the utility that is opened for the first time.";
                return false;
            }

            PasswordResult eResult = PasswordResult.PasswordInvalid;
            FormTlsPassword frmTlsPassword = new FormTlsPassword(i_aType, i_szIP, ref tlsServer, TlsPasswordOperation.VerifyPassword);
            // The order of attempts is the cached password, then the first super password, then a
            // prompt to the user. Each step runs only while the result is still PasswordInvalid.
            if (i_adamObject.PasswordCache != "")
            {
                eResult = frmTlsPassword.VerifyPassword(i_adamObject.PasswordCache);
            }
            if (eResult == PasswordResult.PasswordInvalid)
            {
                if (szSuperPwd != null)
                {
                    // Only the first element of the array is tried, and an empty first element
                    // skips this step.
                    if (szSuperPwd[0].Length > 0)
                    {
                        eResult = frmTlsPassword.VerifyPassword(szSuperPwd[0]);
                        if (eResult == PasswordResult.PasswordOK)
                        {
                            i_adamObject.PasswordCache = szSuperPwd[0];
                        }
                    }
                }
            }
            // Any result other than PasswordInvalid, such as a connection failure, skips the
            // prompt.
            if (eResult == PasswordResult.PasswordInvalid) // security mode is still enabled
            {
                if (frmTlsPassword.ShowDialog() == DialogResult.OK)
                {
                    eResult = frmTlsPassword.LastResult;
                    if (eResult == PasswordResult.PasswordOK)
                    {
                        i_adamObject.PasswordCache = frmTlsPassword.LastPassword;
                    }
                }
                else
                {
                    m_isCancelled = true;
                }
            }

            bool rBool = true;
            // The result comes from the form's LastResult, not from eResult.
            if (frmTlsPassword.LastResult != PasswordResult.PasswordOK)
            {
                m_lastErrorMessage = TransferErrorToMsg(frmTlsPassword.LastResult);
                rBool = false;
            }
            frmTlsPassword.Dispose();
            frmTlsPassword = null;
            return rBool;
        }

        /// <summary>
        /// Verifies the password with TLS.
        /// </summary>
        /// <param name="tlsServer">The TLS server.</param>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="i_szIP">The IP address.</param>
        /// <param name="i_szPassword">The password.</param>
        /// <param name="isInputBoxShown">Indicates whether the input box is shown.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static public bool Tool_TlsVerifyPassword(ref TlsServer tlsServer, AdamType i_aType, string i_szIP, ref string i_szPassword, bool isInputBoxShown)
        {
            m_isCancelled = false;
            if (tlsServer.IsStarted == false)
            {
                m_lastErrorMessage = "Because of security issues, security mode is only supported in the utility that is opened for the first time.";
                return false;
            }
            
            PasswordResult eResult = PasswordResult.PasswordInvalid;
            FormTlsPassword frmTlsPassword = new FormTlsPassword(i_aType, i_szIP, ref tlsServer, TlsPasswordOperation.VerifyPassword);
            // An empty password skips the silent attempt and goes straight to the prompt when
            // prompting is allowed.
            if (i_szPassword != "")
            {
                eResult = frmTlsPassword.VerifyPassword(i_szPassword);
            }
            // With prompting off, an invalid password returns false without any dialog.
            if (isInputBoxShown && eResult == PasswordResult.PasswordInvalid) // security mode is still enabled
            {
                if (frmTlsPassword.ShowDialog() == DialogResult.OK)
                {
                    eResult = frmTlsPassword.LastResult;
                    if (eResult == PasswordResult.PasswordOK)
                    {
                        // The ref password is replaced only after a successful prompt, so the
                        // caller's value stays unchanged on failure.
                        i_szPassword = frmTlsPassword.LastPassword;
                    }
                }
                else
                {
                    m_isCancelled = true;
                }
            }
            
            bool rBool = true;
            if (frmTlsPassword.LastResult != PasswordResult.PasswordOK)
            {
                m_lastErrorMessage = TransferErrorToMsg(frmTlsPassword.LastResult);
                rBool = false;
            }
            frmTlsPassword.Dispose();
            frmTlsPassword = null;
            return rBool;
        }

        /// <summary>
        /// Transfers the password result to an error message.
        /// </summary>
        /// <param name="result">The password result.</param>
        /// <returns>The error message.</returns>
        private static string TransferErrorToMsg(PasswordResult result)
        {
            // Results not listed here, including PasswordOK, give an empty message. This clears
            // any earlier error after a success.
            string rStr = "";
            if (result == PasswordResult.ConectFail)
            {
                rStr = "Communication failed!";
            }
            else if (result == PasswordResult.ReachedMaxConnections)
            {
                rStr = "Connect module failed! Reached maximum number of connections.";
            }
            else if (result == PasswordResult.PasswordInvalid)
            {
                rStr = "Invalid password!";
            }
            return rStr;
        }

        /// <summary>
        /// Verifies the password without TLS.
        /// </summary>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="i_szIP">The IP address.</param>
        /// <param name="i_adamObject">The ADAM information object.</param>
        /// <param name="szSuperPwd">The super passwords.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static public bool Tool_VerifyPassword(AdamType i_aType, string i_szIP, ref AdamInformation i_adamObject, string[] szSuperPwd)
        {
            m_isCancelled = false;
            // Enhanced devices try the enhanced protocol first, and so do the 6000 modules (the main
            // window connects them all as Adam6000). A null result means the enhanced mode is off
            // or unreachable and the legacy flow below runs.
            if (i_aType == AdamType.Adam6000_Enhanced || i_aType == AdamType.Adam6000)
            {
                var enhancedPassword = i_adamObject.PasswordCache;
                var enhancedResult = TryVerifyWithEnhancedPassword(i_szIP, ref enhancedPassword, true);
                if (enhancedResult.HasValue)
                {
                    // The cache is written back even on failure, but the helper changes the
                    // password only when a check succeeds.
                    i_adamObject.PasswordCache = enhancedPassword;
                    m_lastErrorMessage = TransferErrorToMsg(enhancedResult.Value);
                    return enhancedResult.Value == PasswordResult.PasswordOK;
                }
            }

            PasswordResult eResult = PasswordResult.PasswordInvalid;
            FormPassword frmPassword = new FormPassword(i_aType, i_szIP, i_adamObject.PasswordMaxLength);
            if (i_adamObject.PasswordCache != "")
            {
                eResult = frmPassword.VerifyPassword(i_adamObject.PasswordCache);
            }
            if (eResult == PasswordResult.PasswordInvalid)
            {
                if (szSuperPwd != null)
                {
                    if (szSuperPwd[0].Length > 0)
                    {
                        eResult = frmPassword.VerifyPassword(szSuperPwd[0]);
                        if (eResult == PasswordResult.PasswordOK)
                        {
                            i_adamObject.PasswordCache = szSuperPwd[0];
                        }
                    }
                }
            }
            if (eResult == PasswordResult.PasswordInvalid)
            {
                if (frmPassword.ShowDialog() == DialogResult.OK)
                {
                    eResult = frmPassword.LastResult;
                    if (eResult == PasswordResult.PasswordOK)
                    {
                        i_adamObject.PasswordCache = frmPassword.LastPassword;
                    }
                }                
                else
                {
                    m_isCancelled = true;
                }
            }
            // The error message is always set here, so a success clears it to an empty string.
            m_lastErrorMessage = TransferErrorToMsg(eResult);
            frmPassword.Dispose();
            frmPassword = null;
            return eResult == PasswordResult.PasswordOK;
        }

        /// <summary>
        /// Verifies the password without TLS (Helper).
        /// </summary>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="i_szIP">The IP address.</param>
        /// <param name="i_szPassword">The password.</param>
        /// <param name="iMaxLength">The maximum length of the password.</param>
        /// <param name="isInputBoxShown">Indicates whether the input box is shown.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static bool Tool_VerifyPasswordHelper(AdamType i_aType, string i_szIP, ref string i_szPassword, int iMaxLength, bool isInputBoxShown)
        {
            m_isCancelled = false;
            if (i_aType == AdamType.Adam6000_Enhanced || i_aType == AdamType.Adam6000)
            {
                var enhancedResult = TryVerifyWithEnhancedPassword(i_szIP, ref i_szPassword, isInputBoxShown);
                if (enhancedResult.HasValue)
                {
                    m_lastErrorMessage = TransferErrorToMsg(enhancedResult.Value);
                    return enhancedResult.Value == PasswordResult.PasswordOK;
                }
            }

            PasswordResult eResult = PasswordResult.PasswordInvalid;
            FormPassword frmPassword = new FormPassword(i_aType, i_szIP, iMaxLength);
            if (i_szPassword != "")
            {
                eResult = frmPassword.VerifyPassword(i_szPassword);
            }
            // eResult stays PasswordInvalid when the password is empty and no prompt is allowed,
            // so the method returns false.
            if (isInputBoxShown && eResult == PasswordResult.PasswordInvalid)
            {
                if (frmPassword.ShowDialog() == DialogResult.OK)
                {
                    eResult = frmPassword.LastResult;
                    if (eResult == PasswordResult.PasswordOK)
                    {
                        i_szPassword = frmPassword.LastPassword;
                    }
                }                
                else
                {
                    m_isCancelled = true;
                }
            }
            m_lastErrorMessage = TransferErrorToMsg(eResult);
            frmPassword.Dispose();
            frmPassword = null;
            return eResult == PasswordResult.PasswordOK;
        }

        /// <summary>
        /// Attempts to verify the cached password against a connected
        /// Adam6000 Enhanced device using the Enhanced Password protocol.
        ///
        /// Returns:
        ///   null        — enhanced is not enabled on this device; caller should fall
        ///                 back to the legacy FormPassword flow.
        ///   PasswordOK  — cached value is correct; i_szPassword updated.
        ///   PasswordInvalid — enhanced is on but no valid cached value; if
        ///                 isInputBoxShown==true, a password prompt has already been
        ///                 shown and the result reflects what the user entered.
        /// </summary>
        static PasswordResult? TryVerifyWithEnhancedPassword(
            string i_szIP, ref string i_szPassword, bool isInputBoxShown)
        {
            // A separate UDP socket is opened just for this check and is always disconnected in
            // the finally block after a connection succeeds.
            var probe = new AdamSocket();
            if (!probe.Connect(AdamType.Adam6000_Enhanced, i_szIP, ProtocolType.Udp))
            {
                probe = null;
                // Returning null on a connection failure means the caller falls back to the legacy
                // path rather than reporting an error.
                return null; // cannot connect; fall through to legacy path
            }
            try
            {
                var enhanced = new AdamEnhancedPswd(probe);
                bool rBool = false;
                if (!enhanced.GetEnhancedPswdEnabled(out rBool) || !rBool)
                {
                    return null; // query failed or enhanced password not enabled — legacy device
                }

                // A password that is empty is never sent to the device.
                if (i_szPassword != "" && enhanced.VerifyPassword(i_szPassword))
                {
                    return PasswordResult.PasswordOK;
                }

                if (!isInputBoxShown)
                {
                    return PasswordResult.PasswordInvalid;
                }

                // The enhanced prompt fixes the maximum length at 16, whatever length the caller
                // asked for.
                using (FormPassword prompt = new FormPassword(AdamType.Adam6000_Enhanced, i_szIP, 16))
                {
                    prompt.FormTitle = "Password (Enhanced Mode)";

                    if (prompt.ShowDialog() != DialogResult.OK)
                    {
                        // A cancel also marks the shared cancelled flag that callers read through
                        // isCancelled.
                        m_isCancelled = true;
                        return PasswordResult.PasswordInvalid;
                    }

                    string candidate = prompt.LastPassword;
                    // A wrong entry gets no second prompt; the method returns PasswordInvalid.
                    if (candidate != "" && enhanced.VerifyPassword(candidate))
                    {
                        i_szPassword = candidate;
                        return PasswordResult.PasswordOK;
                    }
                }
                return PasswordResult.PasswordInvalid;
            }
            finally
            {
                probe.Disconnect();
                probe = null;
            }
        }

        /// <summary>
        /// Verifies the password without TLS (8 characters).
        /// </summary>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="i_szIP">The IP address.</param>
        /// <param name="i_szPassword">The password.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static public bool Tool_VerifyPassword(AdamType i_aType, string i_szIP, ref string i_szPassword)
        {
            // This overload always prompts when needed and caps the password length at 8.
            return UtPasswordUtility.Tool_VerifyPasswordHelper(i_aType, i_szIP, ref i_szPassword, 8, true);
        }

        /// <summary>
        /// Verifies the password without TLS.
        /// </summary>
        /// <param name="i_aType">The ADAM type.</param>
        /// <param name="i_szIP">The IP address.</param>
        /// <param name="i_szPassword">The password.</param>
        /// <param name="iMaxLength">The maximum length of the password.</param>
        /// <param name="isInputBoxShown">Indicates whether the input box is shown.</param>
        /// <returns>True if the password is valid, false otherwise.</returns>
        static public bool Tool_VerifyPassword(AdamType i_aType, string i_szIP, ref string i_szPassword, int iMaxLength, bool isInputBoxShown)
        {
            return UtPasswordUtility.Tool_VerifyPasswordHelper(i_aType, i_szIP, ref i_szPassword, iMaxLength, isInputBoxShown);
        }
    }
}
