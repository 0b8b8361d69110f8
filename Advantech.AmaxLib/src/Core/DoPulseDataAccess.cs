/*
 * Sends pulse-output settings for one sub-device as ASCII commands over a shared AdamSocket, with
 * one AdamTransaction per call, and reads back the reply. Setters succeed only when the
 * transaction succeeds and the reply contains '!'. Getters also drop the reply's first three
 * characters and its last character, then parse the rest as hexadecimal: as one value, as one
 * digit per channel, or as fixed 8-digit fields per channel. Each per-channel command has an
 * all-channel twin that sends channel 255, formatted as FF. Besides the socket and sub-device id,
 * nothing is kept between calls, so the methods can be called in any order.
 */
using System;
using System.Linq;
using System.Text;
using Advantech.Adam;

namespace Advantech.AmaxLib.Core
{
	class DoPulseDataAccess
	{
		#region Fields

		/// <summary>
		/// Socket given by the caller; every command from this object goes out through its
		/// AdamTransaction method.
		/// </summary>
		AdamSocket m_adamUDP;
		/// <summary>
		/// Formatted as two uppercase hex digits straight after the '$' of each command, so 1
		/// becomes 01.
		/// </summary>
		private int m_subDeviceId;

		Encoding m_textEncoder = Encoding.GetEncoding("ISO-8859-1");

		#endregion

		#region  Constructor

		/// <summary>
		/// Only stores the socket and id; nothing is sent until a method is called.
		/// </summary>
		public DoPulseDataAccess(ref AdamSocket adamUDP, int subDeviceId)
		{
			m_adamUDP = adamUDP;
			m_subDeviceId = subDeviceId;
		}

		#endregion


		#region DO Pulse API


		public bool SetPulseOutMode(int channel, uint mode)
		{
			string sendString = "", receiveString = "";

			// With sub-device 1, channel 3 and mode 2 this builds $01PSC03M2 followed by a
			// carriage return; X1 gives at least one digit, so mode 16 would take two. Because of
			// &&, the reply is only inspected when the transaction succeeded.
			sendString = string.Format("${0:X2}PSC{1:X2}M{2:X1}\r", m_subDeviceId, channel, mode);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        public bool SetPulseOutModeAllChannel(uint mode)
		{
			string sendString = "", receiveString = "";

			// Channel 255 is written as FF, the all-channel address that every AllChannel method
			// in this class uses.
			sendString = string.Format("${0:X2}PSC{1:X2}M{2:X1}\r", m_subDeviceId, 255, mode);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		public bool GetDoMode(out byte[] mode)
		{
			string sendString = "", receiveString = "";
			string respStr = "";

			// The request names no channel, because the reply holds every channel at once.
			sendString = string.Format("${0:X2}PSM\r", m_subDeviceId);
            // Set before the transaction, so a failed transaction or a reply without '!' returns
            // with mode null.
            mode = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{  
					// Length > 4 ensures at least one character is left after dropping three
					// leading characters and one trailing character; a reply of 4 or fewer
					// characters returns false.
					if (receiveString.IndexOf("!") != -1 && receiveString.Length > 4)
					{
						// Example: a 9-character reply keeps the 5 characters at indexes 3 to 7.
						respStr = receiveString.Substring(3, receiveString.Length - 4);
						int count = respStr.Length;
						mode = new byte[count];

						for (int i = 0; i < count; i++)
						{
							// Each character is one hex digit and becomes one byte, so the payload
							// 0A3 yields {0, 10, 3}; a non-hex character throws, and the catch
							// returns false.
							mode[i] = Convert.ToByte(respStr.Substring(i, 1), 16);
						}

						return true;
					}else {
					   	return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}


		public bool SetPulseOutFlag(int channel, bool flag)
		{
			string sendString = "", receiveString = "";

			// The flag is sent as a literal 1 or 0. Enabling channel 2 on sub-device 1 sends
			// $01PSFC02E1.
			sendString = string.Format("${0:X2}PSFC{1:X2}E{2}\r", m_subDeviceId, channel, flag ? "1" : "0");

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool GetPulseOutStartFlag(out bool[] flag)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			sendString = string.Format("${0:X2}PSF\r", m_subDeviceId);
			flag = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					// There is no length check here, unlike GetDoMode. A reply under four
					// characters makes Substring throw, and the catch turns that into false.
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						int count = responseStringForErrchk.Length;
						flag = new bool[count];

						for (int i = 0; i < count; i++)
						{
							// Only the character '1' counts as set; any other character gives
							// false and never throws.
							flag[i] = responseStringForErrchk[i] == '1';
						}

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					// Reset because the array may already have been allocated when the exception
					// was thrown.
					flag = null;
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public bool SetPulseOutCount(int channel, UInt32 count)
		{
			string sendString = "", receiveString = "";

			// The count is padded to eight hex digits, so 1000 on channel 5 of sub-device 1 gives
			// $01PSCCNTC05000003E8.
			sendString = string.Format("${0:X2}PSCCNTC{1:X2}{2:X08}\r", m_subDeviceId, channel, count);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        public bool SetPulseOutCountAllChannel(uint count)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}PSCCNTC{1:X2}{2:X08}\r", m_subDeviceId, 255, count);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}



		public bool GetPulseOutCount(int channel, ref UInt32 count)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			// Same prefix as SetPulseOutCount but without the value field, which makes it a read.
			sendString = string.Format("${0:X2}PSCCNTC{1:X2}\r", m_subDeviceId, channel);


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						// The whole payload is parsed as one hex number. Non-hex text, or more
						// than eight significant digits, overflows or fails and ends in the catch,
						// leaving count as the caller passed it.
						count = Convert.ToUInt32(responseStringForErrchk, 16);

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

        public bool GetPulseOutCountAllChannel(out UInt32[] countArray)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";
            // Each channel takes exactly eight hex digits in the reply.
            int width = 8;

			sendString = string.Format("${0:X2}PSCCNTC{1:X2}\r", m_subDeviceId, 255);
			countArray = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						// Integer division drops a trailing partial field: a 20-character payload
						// yields 2 values and ignores the last 4 characters.
						int count = responseStringForErrchk.Length / width;
						countArray = new UInt32[count];

						for (int i = 0; i < count; i++)
						{
							string source = responseStringForErrchk.Substring(i * width, width);
							countArray[i] = Convert.ToUInt32(source, 16);
						}

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public bool GetRemainPulseOutCount(int channel, ref UInt32 count)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			// PSN in place of PSC selects the remaining count; the reply is parsed the same way as
			// in GetPulseOutCount.
			sendString = string.Format("${0:X2}PSNCNTC{1:X2}\r", m_subDeviceId, channel);


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						count = Convert.ToUInt32(responseStringForErrchk, 16);

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

        public bool GetRemainPulseOutCountAllChannel(out UInt32[] countArray)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";
            int width = 8;

			// Same all-channel layout as GetPulseOutCountAllChannel: eight hex digits per channel,
			// read in order.
			sendString = string.Format("${0:X2}PSNCNTC{1:X2}\r", m_subDeviceId, 255);
			countArray = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						int count = responseStringForErrchk.Length / width;
						countArray = new UInt32[count];

						for (int i = 0; i < count; i++)
						{
							string source = responseStringForErrchk.Substring(i * width, width);
							countArray[i] = Convert.ToUInt32(source, 16);
						}

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}




		public bool GetPulseOutLowWidth(int channel, ref UInt32 lowWidth)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			sendString = string.Format("${0:X2}PSLWTC{1:X2}\r", m_subDeviceId, channel);


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						lowWidth = Convert.ToUInt32(responseStringForErrchk, 16);

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

        public bool GetPulseOutLowWidthAllChannel(out UInt32[] widthArray)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";
            int width = 8;

			sendString = string.Format("${0:X2}PSLWTC{1:X2}\r", m_subDeviceId, 255);
			widthArray = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						int count = responseStringForErrchk.Length / width;
						widthArray = new UInt32[count];

						for (int i = 0; i < count; i++)
						{
							string source = responseStringForErrchk.Substring(i * width, width);
							widthArray[i] = Convert.ToUInt32(source, 16);
						}

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public bool SetPulseOutHighWidth(int channel, UInt32 highWidth)
		{
			string sendString = "", receiveString = "";

			// The high width is sent as eight hex digits, the same layout as the count and
			// low-width setters.
			sendString = string.Format("${0:X2}PSHWTC{1:X2}{2:X08}\r", m_subDeviceId, channel, highWidth);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        public bool SetPulseOutHighWidthAllChannel(uint highWidth)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}PSHWTC{1:X2}{2:X08}\r", m_subDeviceId, 255, highWidth);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool GetPulseOutHighWidth(int channel, ref UInt32 highWidth)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			sendString = string.Format("${0:X2}PSHWTC{1:X2}\r", m_subDeviceId, channel);


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						highWidth = Convert.ToUInt32(responseStringForErrchk, 16);

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

        public bool GetPulseOutHighWidthAllChannel(out UInt32[] widthArray)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";
            int width = 8;

			sendString = string.Format("${0:X2}PSHWTC{1:X2}\r", m_subDeviceId, 255);
			widthArray = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						int count = responseStringForErrchk.Length / width;
						widthArray = new UInt32[count];

						for (int i = 0; i < count; i++)
						{
							string source = responseStringForErrchk.Substring(i * width, width);
							widthArray[i] = Convert.ToUInt32(source, 16);
						}

						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		public bool SetPulseOutLowWidth(int channel, UInt32 lowWidth)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}PSLWTC{1:X2}{2:X08}\r", m_subDeviceId, channel, lowWidth);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        public bool SetPulseOutLowWidthAllChannel(uint lowWidth)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}PSLWTC{1:X2}{2:X08}\r", m_subDeviceId, 255, lowWidth);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool CheckAndLoadPulseConfigFile()
		{
			string sendString = "", receiveString = "";

			// The address field here is fixed at 01 rather than taken from m_subDeviceId, and no
			// channel or value is sent.
			sendString = "%01MCHKPLS\r";

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				// Success only requires a '!' in the reply; no payload is read.
				if (receiveString.IndexOf("!") != -1)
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

		#endregion
	}
}
