/*
 * Reads and writes the settings of one serial module through ASCII commands sent over a shared
 * AdamCom link. AdamM4521 builds each command from the module address as two hex digits, a command
 * character and a carriage return, and passes it to AdamTransaction. For reads it slices fixed
 * positions out of the reply and parses them as hex. Adam4521Config holds the decoded settings and
 * converts between Baudrate values and the one-digit codes used on the wire, so GetModuleConfig
 * and SetModuleConfig share one bit layout. Reads return false when the transaction fails, when
 * the reply has the wrong length or when it holds a non-hex character.
 */
using System;
using Advantech.Adam;
using Advantech.Common;

namespace Advantech.AdamForm
{
    /// <summary>
    /// Command wrapper bound to one module address; it holds no other state, so its methods can be
    /// called in any order.
    /// </summary>
    public class AdamM4521
    {
        /// <summary>
        /// Shared link; every command in this class is sent through its AdamTransaction.
        /// </summary>
        private AdamCom adamCom;

        /// <summary>
        /// Address of the target module, written into every command as two uppercase hex digits,
        /// e.g. 1 becomes "01".
        /// </summary>
        private int m_iAddr;

        public AdamM4521(ref AdamCom i_adamCom, int i_iAddr)
        {
            adamCom = i_adamCom;
            m_iAddr = i_iAddr;
        }

        /// <summary>
        /// Sends "$aa2" and decodes the reply once its first and last characters are dropped. What
        /// remains must be exactly ten hex characters: the address (0-1), two characters this code
        /// skips (2-3), the codes stored as Baudrate232 and Baudrate485 (4, 5), the flag digits
        /// (6-7) and the format byte (8-9). o_objCon is created before anything is sent, so on
        /// false the caller still gets an object, either default or partly filled.
        /// </summary>
        public bool GetModuleConfig(out Adam4521Config o_objCon)
        {
            o_objCon = new Adam4521Config();

            string szCmd = "$" + m_iAddr.ToString("X02");
            szCmd += "2" + "\r";

            string szRecv, szTemp, szField;

            byte byTemp, byFormat;

            bool b_result;

            // A failed transaction or a reply of four characters or fewer returns false before any
            // parsing.
            if (adamCom.AdamTransaction(szCmd, out szRecv) && szRecv.Length > 4)
            {
                szTemp = szRecv.Substring(1, szRecv.Length - 2);

                if (szTemp.Length == 10)
                {
                    try
                    {
                        szField = szTemp.Substring(0, 2);

                        o_objCon.Address = Convert.ToByte(szField, 16);

                        szField = szTemp.Substring(4, 1);

                        // The byte overload of GetBaudrateCode maps the digit back to a Baudrate;
                        // codes outside 1..A fall back to 9600.
                        o_objCon.Baudrate232 = o_objCon.GetBaudrateCode(Convert.ToByte(szField, 16));

                        szField = szTemp.Substring(5, 1);

                        o_objCon.Baudrate485 = o_objCon.GetBaudrateCode(Convert.ToByte(szField, 16));

                        szField = szTemp.Substring(6, 1);

                        // Digit 6 is the high nibble of the flag byte that SetModuleConfig writes:
                        // bit 0x08 here is 0x80 there (set when not addressable), and 0x02 here is
                        // 0x20 there.
                        byTemp =  Convert.ToByte(szField, 16);
                        if ((byTemp & 0X08) > 0)
                        {
                            o_objCon.IsAddressable = false;
                        }
                        else
                        {
                            o_objCon.IsAddressable = true;
                        }
                        if ((byTemp & 0X02) > 0)
                        {
                            o_objCon.IsT485F422 = true;
                        }
                        else
                        {
                            o_objCon.IsT485F422 = false;
                        }

                        szField = szTemp.Substring(7, 1);

                        // Digit 7 is the low nibble of that same flag byte; its bit 0x01 carries
                        // IsAddcr.
                        if ((Convert.ToByte(szField, 16) & 0X01) > 0)
                        {
                            o_objCon.IsAddcr = true;
                        }
                        else
                        {
                            o_objCon.IsAddcr = false;
                        }

                        szField = szTemp.Substring(8, 2);

                        byFormat = Convert.ToByte(szField, 16);

                        // Bits 3-4 of the format byte hold parity: 1 is odd, 3 is even, and both 0
                        // and 2 read as none. Example: 0x1B >> 3 = 3, so Even; 0x1B & 0x04 = 0
                        // gives one stop bit; 0x1B & 0x03 = 3 gives eight data bits.
                        byTemp = (byte)((byFormat >> 3) & 0X03);

                        if (byTemp == 0X01)
                        {
                            o_objCon.parity = Parity.Odd;
                        }
                        else if( byTemp == 0X03 )
                        {
                            o_objCon.parity = Parity.Even;
                        }
                        else
                        {
                            o_objCon.parity = Parity.None;
                        }

                        if ((byFormat & 0X04) > 0)
                        {
                            o_objCon.stopbits = Stopbits.Two;
                        }
                        else
                        {
                            o_objCon.stopbits = Stopbits.One;
                        }

                        // The low two bits hold the data-bit count, from 0 for five up to 3 for
                        // eight.
                        byTemp = (byte)(byFormat & 0X03);

                        if (byTemp == 0X00)
                        {
                            o_objCon.databits = Databits.Five;
                        }
                        else if (byTemp == 0X01)
                        {
                            o_objCon.databits = Databits.Six;
                        }
                        else if (byTemp == 0X02)
                        {
                            o_objCon.databits = Databits.Seven;
                        }
                        else
                        {
                            o_objCon.databits = Databits.Eight;
                        }
                        b_result = true;
                    }
                    catch
                    {
                        // Convert.ToByte throws on a non-hex character; fields parsed before that
                        // point stay in o_objCon.
                        b_result = false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }


            return b_result;
        }

        /// <summary>
        /// Encodes o_objCon into one "%" command made of the current address, the new address, the
        /// fixed "40", both baud digits, the flag byte and the format byte, all in hex. Example:
        /// module 1 moving to address 2, 9600 on both ports, addressable, IsAddcr set, even parity,
        /// one stop bit and eight data bits gives "%01024066011B" plus a carriage return.
        /// </summary>
        public bool SetModuleConfig(Adam4521Config o_objCon)
        {
            string szCmd, szRecv;

            // Baudrate values missing from the table encode as 6, the code for 9600.
            byte b232 = o_objCon.GetBaudrateCode(o_objCon.Baudrate232);
            byte b485 = o_objCon.GetBaudrateCode(o_objCon.Baudrate485);

            byte temp = 0;

            byte byFormat = 0;

            // These flag bits mirror what GetModuleConfig reads back from digits 6 and 7 of the
            // reply.
            if (!o_objCon.IsAddressable)
            {
                temp |= 0X80;
            }
            if (o_objCon.IsT485F422)
            {
                temp |= 0X20;
            }
            if (o_objCon.IsAddcr)
            {
                temp |= 0X01;
            }
            // Parity None and Databits Five leave their bits at zero. 0x18 sets both parity bits,
            // so the read side sees 3 and decodes Even.
            if (o_objCon.parity == Parity.Odd)
            {
                byFormat |= 0X08;
            }
            else if (o_objCon.parity == Parity.Even)
            {
                byFormat |= 0X18;
            }
            if (o_objCon.stopbits == Stopbits.Two)
            {
                byFormat |= 0X04;
            }
            if (o_objCon.databits == Databits.Six)
            {
                byFormat |= 0X01;
            }
            else if (o_objCon.databits == Databits.Seven)
            {
                byFormat |= 0X02;
            }
            else if (o_objCon.databits == Databits.Eight)
            {
                byFormat |= 0X03;
            }
            szCmd = "%" + m_iAddr.ToString("X02") + o_objCon.Address.ToString("X02");
            // b232 and b485 each fit in one hex digit because the codes stop at 0x0A.
            szCmd = szCmd + "40" + b232.ToString("X01") + b485.ToString("X01") + temp.ToString("X02") + byFormat.ToString("X02") + "\r";


            // Only the transaction's success is returned; the reply text is not examined.
            bool b_result = adamCom.AdamTransaction(szCmd, out szRecv);

            return b_result;


        }



        /// <summary>
        /// Sends "$aa4" and drops the first three characters and the last one of the reply, which
        /// must leave four hex digits. Example: "03E8" gives 0x03 &lt;&lt; 8 | 0xE8 = 1000.
        /// </summary>
        public bool GetGateTime(out int o_iGateTime)
        {
            o_iGateTime = 0;

            string szCmd = "$" + m_iAddr.ToString("X02");
            szCmd += "4" + "\r";

            string szRecv, szTemp;

            byte byTemp;

            bool b_result;

            if (adamCom.AdamTransaction(szCmd, out szRecv) && szRecv.Length > 4)
            {
                szTemp = szRecv.Substring(3, szRecv.Length - 4);

                if (szTemp.Length == 4)
                {
                    try
                    {
                        byTemp = Convert.ToByte(szTemp.Substring(0, 2), 16);
                        o_iGateTime = byTemp << 8;
                        byTemp = Convert.ToByte(szTemp.Substring(2, 2), 16);
                        o_iGateTime = o_iGateTime | byTemp;

                        b_result = true;
                    }
                    catch
                    {
                        b_result = false;
                    }
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }

            return b_result;
        }
        /// <summary>
        /// Sends "$aa3" followed by the gate time as zero-padded uppercase hex of at least four
        /// digits, e.g. 1000 becomes "03E8", the form GetGateTime parses.
        /// </summary>
        public bool SetGateTime(int i_iGateTime)
        {
            string szCmd = "$" + m_iAddr.ToString("X02") + "3";
            string szRecv;

            szCmd = szCmd + i_iGateTime.ToString("X04") + "\r";


            bool b_result = adamCom.AdamTransaction(szCmd, out szRecv);

            return b_result;

        }


        /// <summary>
        /// Sends "$aaD" and returns the single character at index 3 of the reply as the delimiter;
        /// any reply longer than four characters is accepted.
        /// </summary>
        public bool GetDelimiter(out string o_strDelimiter)
        {
            o_strDelimiter = "";

            string szCmd = "$" + m_iAddr.ToString("X02");
            szCmd += "D" + "\r";

            string szRecv, szTemp;

            bool b_result;

            if (adamCom.AdamTransaction(szCmd, out szRecv) && szRecv.Length > 4)
            {
                szTemp = szRecv.Substring(3, 1);

                try
                {
                    o_strDelimiter = szTemp;
                    b_result = true;
                }
                catch
                {
                    b_result = false;
                }

            }
            else
            {
                return false;
            }

            return b_result;
        }

        /// <summary>
        /// Sends "$aaC", then i_strDelimiter exactly as given, then a carriage return; only the
        /// transaction result is returned.
        /// </summary>
        public bool SetDelimiter(string i_strDelimiter)
        {
            string szCmd = "$" + m_iAddr.ToString("X02") + "C";
            string szRecv;

            szCmd = szCmd + i_strDelimiter + "\r";


            bool b_result = adamCom.AdamTransaction(szCmd, out szRecv);

            return b_result;
        }


        /// <summary>
        /// Sends "$aa7" and returns everything after the first three reply characters, with no
        /// trimming.
        /// </summary>
        public bool GetID(out string o_strID)
        {
            o_strID = "";

            string szCmd = "$" + m_iAddr.ToString("X02");
            szCmd += "7" + "\r";

            string szRecv, szTemp;

            bool b_result;

            if (adamCom.AdamTransaction(szCmd, out szRecv) && szRecv.Length > 4)
            {
                szTemp = szRecv.Substring(3);

                try
                {
                    o_strID = szTemp;
                    b_result = true;
                }
                catch
                {
                    b_result = false;
                }

            }
            else
            {
                return false;
            }

            return b_result;
        }

        /// <summary>
        /// Sends "$aa6", then i_strID unchanged, then a carriage return; only the transaction
        /// result is returned.
        /// </summary>
        public bool SetID(string i_strID)
        {

            string szCmd = "$" + m_iAddr.ToString("X02") + "6";
            string szRecv;

            szCmd = szCmd + i_strID + "\r";


            bool b_result = adamCom.AdamTransaction(szCmd, out szRecv);

            return b_result;


        }


    }

    /// <summary>
    /// Plain holder for the settings exchanged by GetModuleConfig and SetModuleConfig, plus the
    /// baud-rate code tables that both methods rely on.
    /// </summary>
    public class Adam4521Config
    {
        private byte m_byAddr;
        private Baudrate m_byBaud232;
        private Baudrate m_byBaud485;
        private bool m_bIsAddressable;
        private bool m_bIsT485F422;
        private bool m_bIsAddcr;

        private Parity m_Parity;
        private Stopbits m_StopBits;
        private Databits m_DataBits;

        #region //Get_or_Set_Properties
        public byte Address
        {
            get { return m_byAddr; }
            set { m_byAddr = value; }
        }

        public Baudrate Baudrate232
        {
            get { return m_byBaud232; }
            set { m_byBaud232 = value; }
        }
        public Baudrate Baudrate485
        {
            get { return m_byBaud485; }
            set { m_byBaud485 = value; }
        }

        public bool IsAddressable
        {
            get { return m_bIsAddressable; }
            set { m_bIsAddressable = value; }
        }
        public bool IsT485F422
        {
            get { return m_bIsT485F422; }
            set { m_bIsT485F422 = value; }
        }
        public bool IsAddcr
        {
            get { return m_bIsAddcr; }
            set { m_bIsAddcr = value; }
        }

        public Parity parity
        {
            get { return m_Parity; }
            set { m_Parity = value; }
        }
        public Stopbits stopbits
        {
            get { return m_StopBits; }
            set { m_StopBits = value; }
        }
        public Databits databits
        {
            get { return m_DataBits; }
            set { m_DataBits = value; }
        }
        #endregion

        /// <summary>
        /// Maps a Baudrate to its wire code, from 1 (300) up to 0x0A (115200); any other value
        /// yields 6, the code for 9600.
        /// </summary>
        public byte GetBaudrateCode(Baudrate baud)
        {
            if (baud == Baudrate.Baudrate300)
            {
                return 0X01;
            }
            if (baud == Baudrate.Baudrate600)
            {
                return 0X02;
            }
            if (baud == Baudrate.Baudrate1200)
            {
                return 0X03;
            }
            if (baud == Baudrate.Baudrate2400)
            {
                return 0X04;
            }
            if (baud == Baudrate.Baudrate4800)
            {
                return 0X05;
            }
            if (baud == Baudrate.Baudrate9600)
            {
                return 0X06;
            }
            if (baud == Baudrate.Baudrate19200)
            {
                return 0X07;
            }
            if (baud == Baudrate.Baudrate38400)
            {
                return 0X08;
            }
            if (baud == Baudrate.Baudrate57600)
            {
                return 0X09;
            }
            if (baud == Baudrate.Baudrate115200)
            {
                return 0X0A;
            }

            return 0X06;
        }
        /// <summary>
        /// Zero-based position in the same table, e.g. Baudrate38400 gives 8 - 1 = 7; rates missing
        /// from the table give 5.
        /// </summary>
        public int GetBaudrateIdx(Baudrate baud)
        {
            return (this.GetBaudrateCode(baud) - 1);
        }

        /// <summary>
        /// Inverse of the overload above, picked by argument type; 0 and codes above 0x0A return
        /// Baudrate9600.
        /// </summary>
        public Baudrate GetBaudrateCode(byte baud)
        {
            if (baud == 0X01)
            {
                return Baudrate.Baudrate300;
            }
            if (baud == 0X02)
            {
                return Baudrate.Baudrate600;
            }
            if (baud == 0X03)
            {
                return Baudrate.Baudrate1200;
            }
            if (baud == 0X04)
            {
                return Baudrate.Baudrate2400;
            }
            if (baud == 0X05)
            {
                return Baudrate.Baudrate4800;
            }
            if (baud == 0X06)
            {
                return Baudrate.Baudrate9600;
            }
            if (baud == 0X07)
            {
                return Baudrate.Baudrate19200;
            }
            if (baud == 0X08)
            {
                return Baudrate.Baudrate38400;
            }
            if (baud == 0X09)
            {
                return Baudrate.Baudrate57600;
            }
            if (baud == 0X0A)
            {
                return Baudrate.Baudrate115200;
            }

            return Baudrate.Baudrate9600;

        }

    }
}
