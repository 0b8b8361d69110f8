/*
 * Sends raw register, SDO and PDO requests for one slave through an AdamSocket, each as a single
 * text command. Reads start with '#' and succeed when the reply contains '>'; their payload is the
 * reply minus its first three characters and its last character, turned back into bytes with
 * ISO-8859-1. Writes start with '$', followed by a one-character length and the data bytes as
 * ISO-8859-1 characters. A write succeeds when the reply contains '!' followed by the slave id in
 * two hex digits. ISO-8859-1 maps each byte value 0 to 255 to exactly one character, so binary
 * data passes through strings unchanged.
 */
using System;
using System.Text;
using Advantech.Adam;

namespace Advantech.AmaxLib.Core
{
	public class RawDataAccess
	{
		#region Fields

		AdamSocket m_adamUDP;
		/// <summary>
		/// Formatted as two uppercase hex digits, both in every command and in the write
		/// acknowledgement check.
		/// </summary>
		private int    m_slaveId;
		Encoding m_textEncoder = Encoding.GetEncoding("ISO-8859-1");

		#endregion

		#region  Constructor
		
		public RawDataAccess(ref AdamSocket adamUDP, int slaveId)
		{
            m_adamUDP    = adamUDP;
            m_slaveId    = slaveId;
		}

		#endregion


		#region Method


		public bool UdpReadRegister(UInt32 registerAddr, byte dataLength, out byte[] buffer)
		{
			// With slave 1, address 0x10 and length 4, the command is #01RGT0010, then the
			// character with code 4, then a carriage return. Addresses above 0xFFFF produce more
			// than four hex digits.
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			buffer = null;

			//send command  
			sendString = "#" + m_slaveId.ToString("X02") + "RGT" + registerAddr.ToString("X04") + m_textEncoder.GetString(new byte[] { dataLength }) + "\r";
			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf(">") != -1)
				{
					// This class has no catch, so a reply shorter than four characters makes
					// Substring throw, and the exception reaches the caller.
					responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
					buffer = m_textEncoder.GetBytes(responseStringForErrchk);
					return true;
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
		}


		public bool UdpWriteRegister(UInt32 registerAddr, byte[] buffer)
		{
            string sendString = "", receiveString = "";
            // The byte count is sent as one raw character ahead of the data.
            byte dataLength = (byte)buffer.Length;
			//send command  
			sendString = "$" + m_slaveId.ToString("X02") + "RGTS" + registerAddr.ToString("X04") + m_textEncoder.GetString(new byte[] { dataLength });
			sendString += m_textEncoder.GetString(buffer);
			sendString += "\r";


			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				// The acknowledgement must carry this slave's id, such as !01 for slave 1; a reply
				// without it counts as failure.
				if (receiveString.IndexOf("!" + m_slaveId.ToString("X02")) != -1)
				{
					return true;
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
		}

        public bool UdpWriteOutputPdoPartial(UInt32 index, UInt32 subIndex, byte[] buffer)
		{
			string sendString = "", receiveString = "";
			// Index is written as at least four hex digits and subIndex as at least two, so index
			// 0x6000 with subIndex 1 gives PDO600001 after the slave id.
			byte dataLength = (byte)buffer.Length;

			//send command  
			sendString = "$" + m_slaveId.ToString("X02") + "PDO" + index.ToString("X04") + subIndex.ToString("X02")
                                                             + m_textEncoder.GetString(new byte[] { dataLength });
			sendString += m_textEncoder.GetString(buffer);
			sendString += "\r";


			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf("!" + m_slaveId.ToString("X02")) != -1)
				{
					return true;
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
		}

        public bool UdpReadSdo(uint index, uint subIndex, byte dataLength, out byte[] buffer)
		{
			// Same field layout as UdpReadPdoPartial, but with SDO; dataLength goes out as one raw
			// character after the index fields.
			string sendString = "", receiveString = "";
			string responseStringAfterErrchk = "";

			buffer = null;

			//send command  
			sendString = "#" + m_slaveId.ToString("X02") + "SDO" + index.ToString("X04") + subIndex.ToString("X02")
                             + m_textEncoder.GetString(new byte[] { dataLength }) + "\r";
			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf(">") != -1)
				{
					responseStringAfterErrchk = receiveString.Substring(3, receiveString.Length - 4);

					buffer = m_textEncoder.GetBytes(responseStringAfterErrchk);

					return true;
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
		}

        public bool UdpReadInputPdo(out byte[] buffer)
		{
			string sendString = "", receiveString = "";
			string pdoInStr = "";

            buffer = null;
			// The request carries no index or length, and the returned buffer is as long as the
			// reply's payload.
			sendString = "#" + m_slaveId.ToString("X02") + "PDOIN\r";
			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf(">") != -1)
				{
					pdoInStr = receiveString.Substring(3, receiveString.Length - 4);
					buffer = m_textEncoder.GetBytes(pdoInStr);
					return true;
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
		}


		public bool UdpReadOutputPdo(out byte[] buffer)
        {
			string sendString = "", receiveString = "";
			string pdoOutStr = "";

            buffer = null;
			// Reads with PDOOUT in place of PDOIN; the reply is handled the same way as in
			// UdpReadInputPdo.
			sendString = "#" + m_slaveId.ToString("X02") + "PDOOUT\r";
			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf(">") != -1)
				{
					pdoOutStr = receiveString.Substring(3, receiveString.Length - 4);
					buffer = m_textEncoder.GetBytes(pdoOutStr);
					return true;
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
        }

        /// <summary>
        /// This command ends with a trailing "\r", like the other writes in this class.
        /// </summary>
        public bool UdpWriteOutputPdo(byte[] buffer)
		{
			string sendString = "", receiveString = "";
			// PDOSET carries no index, so the whole buffer follows the one-character length.
			byte dataLength = (byte)buffer.Length;

			//send command  
			sendString = "$" + m_slaveId.ToString("X02") + "PDOSET" + m_textEncoder.GetString(new byte[] { dataLength });
			sendString += m_textEncoder.GetString(buffer);
			sendString += "\r";
			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf("!" + m_slaveId.ToString("X02")) != -1)
				{
					return true;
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
		}

		public bool UdpReadPdoPartial(uint index, uint subIndex, byte dataLength, out byte[] buffer)
		{
			string sendString = "", receiveString = "";
			string responseStringAfterErrchk = "";

			buffer = null;

			//send command  
			sendString = "#" + m_slaveId.ToString("X02") + "PDO" + index.ToString("X04") + subIndex.ToString("X02") 
							 + m_textEncoder.GetString(new byte[] { dataLength }) + "\r";
			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf(">") != -1)
				{
					responseStringAfterErrchk = receiveString.Substring(3, receiveString.Length - 4);

					buffer = m_textEncoder.GetBytes(responseStringAfterErrchk);

					return true;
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
		}



        public bool UdpWriteSdo(uint index, uint subIndex, byte[] buffer)
		{
			// Write counterpart of UdpReadSdo: same header after '$', then the data bytes.
			string sendString = "", receiveString = "";
			byte dataLength = (byte)buffer.Length;

			//send command  
			sendString = "$" + m_slaveId.ToString("X02") + "SDO" + index.ToString("X04") + subIndex.ToString("X02") 
                              + m_textEncoder.GetString(new byte[] { dataLength });
			sendString += m_textEncoder.GetString(buffer);
			sendString += "\r";


			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				if (receiveString.IndexOf("!" + m_slaveId.ToString("X02")) != -1)
				{
					return true;
				}else{
					return false;
				}
			}
			else
			{
                return false;
			}
		}
 
		#endregion
	}
}
