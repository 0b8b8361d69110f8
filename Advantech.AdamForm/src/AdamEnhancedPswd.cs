/*
 * Reads and changes a module's password settings by sending ASCII command strings over an
 * AdamSocket and judging each reply by its shape. Every method builds "$", the two-digit hex
 * address, a command code and any arguments, ends the string with a carriage return, and calls
 * AdamTransaction once. A reply counts as success only when it starts with "!", ends with "\r" and
 * has the length that command expects. PasswordFormat carries the five password minimums between
 * GetPasswordFormat and SetPasswordFormat, and passwords travel as a hex length plus an XOR-masked
 * hex string. The methods share no state apart from the socket and the fixed address, so they can
 * be called in any order.
 */
using Advantech.Adam;
using System;
using System.Text;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Holds five minimum counts; each goes on the wire as two decimal digits, so values from 0 to
    /// 99 round-trip through SetPasswordFormat and GetPasswordFormat.
    /// </summary>
    public class PasswordFormat
    {
        public int MinLength { get; set; }        
        public int MinUpperCase { get; set; }     
        public int MinLowerCase { get; set; }     
        public int MinDigits { get; set; }        
        public int MinSpecialChars { get; set; }  

        /// <summary>
        /// Two formats are equal when all five minimums match; null or any object that is not a
        /// PasswordFormat gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            PasswordFormat other = obj as PasswordFormat;
            if (other == null)
            {
                return false;
            }

            return MinLength == other.MinLength &&
                   MinUpperCase == other.MinUpperCase &&
                   MinLowerCase == other.MinLowerCase &&
                   MinDigits == other.MinDigits &&
                   MinSpecialChars == other.MinSpecialChars;
        }
    }

    public class AdamEnhancedPswd
    {
        /// <summary>
        /// Module address placed in every command as two uppercase hex digits; it is 1 here, so
        /// every command begins with "$01".
        /// </summary>
        private int m_address = 1;

        /// <summary>
        /// Every call goes through this socket's AdamTransaction, so a null socket makes each
        /// method throw.
        /// </summary>
        private AdamSocket m_adamSocket = null;

        public AdamEnhancedPswd(AdamSocket adamSocket)
        {
            this.m_adamSocket = adamSocket;
            this.m_address = 1;
        }

        /// <summary>
        /// Sends the PWE query and takes the flag from the single character at index 6 of a reply
        /// at least 8 characters long. A '1' there gives true and any other digit false. A
        /// non-digit, a failed transaction or a reply of the wrong shape returns false with enable
        /// set to false.
        /// </summary>
        public bool GetEnhancedPswdEnabled(out bool enable)
        {
            string cmd = "$" + m_address.ToString("X02") + "PWE" + "\r";
            string resp;
            if (this.m_adamSocket.AdamTransaction(cmd, out resp))
            {
                if (resp.StartsWith("!") && resp.EndsWith("\r") && resp.Length >= 8)
                {
                    int bitVal;
                    if (int.TryParse(resp.Substring(6, 1), out bitVal))
                    {
                        enable = (bitVal == 1);
                        return true;
                    }
                }
            }

            enable = false;
            return false;
        }

        /// <summary>
        /// Appends 1 or 0 to PWE, so enabling sends "$01PWE1\r"; only a four-character reply
        /// starting with "!" and ending in "\r" counts as success.
        /// </summary>
        public bool SetEnhancedPswdEnabled(bool enable)
        {
            int eval = enable ? 1 : 0;
            string cmd = "$" + m_address.ToString("X02") + "PWE" + eval.ToString() + "\r";
            string resp;
            if (this.m_adamSocket.AdamTransaction(cmd, out resp))
            {
                if (resp.StartsWith("!") && resp.EndsWith("\r") && resp.Length == 4)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends PWF and reads the ten characters from index 6 as five two-digit numbers in the
        /// order length, upper case, lower case, digits, special; "0801010101" yields 8, 1, 1, 1,
        /// 1. format stays null unless the reply is at least 17 characters and all five pairs
        /// parse.
        /// </summary>
        public bool GetPasswordFormat(out PasswordFormat format)
        {
            format = null;

            string cmd = "$" + m_address.ToString("X02") + "PWF" + "\r";
            string resp;
            if (this.m_adamSocket.AdamTransaction(cmd, out resp))
            {
                if (resp.StartsWith("!") && resp.EndsWith("\r") && resp.Length >= 17)
                {
                    string subResp = resp.Substring(6, 10);

                    int minLength, minUpperCase, minLowerCase, minDigits, minSpecialChars;
                    if (int.TryParse(subResp.Substring(0, 2), out minLength) &&
                        int.TryParse(subResp.Substring(2, 2), out minUpperCase) &&
                        int.TryParse(subResp.Substring(4, 2), out minLowerCase) &&
                        int.TryParse(subResp.Substring(6, 2), out minDigits) &&
                        int.TryParse(subResp.Substring(8, 2), out minSpecialChars))
                    {
                        format = new PasswordFormat
                        {
                            MinLength = minLength,
                            MinUpperCase = minUpperCase,
                            MinLowerCase = minLowerCase,
                            MinDigits = minDigits,
                            MinSpecialChars = minSpecialChars
                        };

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Pads each minimum with D2 and appends the ten-character block to PWF, so 8, 1, 1, 1, 1
        /// sends "$01PWF0801010101\r". A null format returns false without sending anything.
        /// </summary>
        public bool SetPasswordFormat(PasswordFormat format)
        {
            if (format == null)
            {
                return false;
            }

            string evalStr = format.MinLength.ToString("D2") + 
                             format.MinUpperCase.ToString("D2") + 
                             format.MinLowerCase.ToString("D2") + 
                             format.MinDigits.ToString("D2") + 
                             format.MinSpecialChars.ToString("D2");

            string cmd = "$" + m_address.ToString("X02") + "PWF" + evalStr + "\r";
            string resp;
            if (this.m_adamSocket.AdamTransaction(cmd, out resp))
            {
                if (resp.StartsWith("!") && resp.EndsWith("\r") && resp.Length == 4)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends PW3 with the old password's length and encoding followed by the new one's. Lengths
        /// are two uppercase hex digits, so a 12-character password gives "0C". A null password
        /// returns false before anything is sent.
        /// </summary>
        public bool ChangePassword(string oldPassword, string newPassword)
        {
            if (oldPassword == null || newPassword == null)
            {
                return false;
            }

            string oldPswdStr = EncodePasswordWithXor(oldPassword);
            string newPswdStr = EncodePasswordWithXor(newPassword);
            string oldPswdLen = oldPassword.Length.ToString("X02");
            string newPswdLen = newPassword.Length.ToString("X02");
            
            string cmd = "$" + m_address.ToString("X02") + "PW3" + oldPswdLen + oldPswdStr + newPswdLen + newPswdStr + "\r";
            string resp;
            if (this.m_adamSocket.AdamTransaction(cmd, out resp))
            {
                if (resp.StartsWith("!") && resp.EndsWith("\r") && resp.Length == 4)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends PW2 with the hex length and the encoded password; "abc" becomes "03" followed by
        /// "5E5D5C". Returns true only for a four-character "!" reply.
        /// </summary>
        public bool VerifyPassword(string password)
        {
            if (password == null)
            {
                return false;
            }

            string pswdStr = EncodePasswordWithXor(password);
            string pswdLen = password.Length.ToString("X02");

            string cmd = "$" + m_address.ToString("X02") + "PW2" + pswdLen + pswdStr + "\r";
            string resp;
            if (this.m_adamSocket.AdamTransaction(cmd, out resp))
            {
                if (resp.StartsWith("!") && resp.EndsWith("\r") && resp.Length == 4)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// XORs each ASCII byte with 0x3F and joins the results as uppercase hex with the dashes
        /// removed, two characters per input character. "A" (0x41) becomes 0x7E, giving "7E", and
        /// an empty password gives an empty string.
        /// </summary>
        private static string EncodePasswordWithXor(string password)
        {
            // Encoding.ASCII turns any character above 127 into '?' before it is masked.
            byte[] oldPswdBytes = Encoding.ASCII.GetBytes(password);
            for (int i = 0; i < oldPswdBytes.Length; i++)
            {
                oldPswdBytes[i] = (byte)((int)oldPswdBytes[i] ^ 0x3F);
            }
            string pswdStr = BitConverter.ToString(oldPswdBytes).Replace("-", "");
            return pswdStr;
        }
    }
}
