/*
 * Drives the software DI counters of one sub-device through an AdamSocket with text commands, one
 * AdamTransaction per call. Setters succeed when the transaction succeeds and the reply contains
 * '!'. Getters drop the reply's first three characters and its last character, then parse the rest
 * as hex: a single 32-bit value, one digit per channel for modes and flags, or consecutive 8-digit
 * fields for all-channel reads. Channel 255, sent as FF, addresses all channels. Several commands
 * put a start flag, flag type or mode in decimal before the channel. Nothing besides the socket
 * and sub-device id is kept between calls.
 */
using System;
using System.Linq;
using System.Text;
using Advantech.Adam;

namespace Advantech.AmaxLib.Core
{
	class SoftDiCounter
	{
		#region Fields

		AdamSocket m_adamUDP;
		/// <summary>
		/// Written as two uppercase hex digits after the leading '$' of every command except the
		/// config-file check.
		/// </summary>
		private int m_subDeviceId;

		Encoding m_textEncoder = Encoding.GetEncoding("ISO-8859-1");

		#endregion

		#region  Constructor

		public SoftDiCounter(ref AdamSocket adamUDP, int subDeviceId)
		{
			m_adamUDP = adamUDP;
			m_subDeviceId = subDeviceId;
		}

		#endregion


		#region DI API


		public bool GetDiCounterValue(int channel, ref UInt32 value)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			// With sub-device 1 and channel 3 this reads via $01DCNTVC03; the set form appends an
			// eight-digit value.
			sendString = string.Format("${0:X2}DCNTVC{1:X2}\r", m_subDeviceId, channel);


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						// The payload is parsed as one hex number. Non-hex text, or a value above
						// 32 bits, ends in the catch and leaves value as the caller passed it.
						value = Convert.ToUInt32(responseStringForErrchk, 16);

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

        public bool GetDiCounterValueAllChannel(out UInt32[] values)
		{
			string sendString = "", receiveString = "";

			// FF is written here as literal text, whereas the set methods format 255; both produce
			// the same command characters.
			sendString = string.Format("${0:X2}DCNTVCFF\r", m_subDeviceId);
            values = null;


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						string responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						// Eight hex digits per channel, so a 32-character payload gives four
						// counters; leftover characters short of eight are ignored.
						int count = responseStringForErrchk.Length / 8;
						values = new uint[count];

						for (int i = 0; i < count; i++)
						{
							string source = responseStringForErrchk.Substring(i * 8, 8);
							values[i] = Convert.ToUInt32(source, 16);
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

        public bool GetDiMaxCounterValue(int channel, ref UInt32 value)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			// DCNTMV in place of DCNTV; the reply is handled the same way as in GetDiCounterValue.
			sendString = string.Format("${0:X2}DCNTMVC{1:X2}\r", m_subDeviceId, channel);


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						value = Convert.ToUInt32(responseStringForErrchk, 16);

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

        public bool GetDiMaxCounterValueAllChannel(out UInt32[] values)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}DCNTMVCFF\r", m_subDeviceId);
			values = null;


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						string responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						int count = responseStringForErrchk.Length / 8;
						values = new uint[count];

						for (int i = 0; i < count; i++)
						{
							string source = responseStringForErrchk.Substring(i * 8, 8);
							values[i] = Convert.ToUInt32(source, 16);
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



		public bool GetDiMode(out byte[] mode)
		{
			string sendString = "", receiveString = "";
			string respStr = "";

			// The reply carries one hex digit per channel, and each digit becomes one byte.
			sendString = string.Format("${0:X2}DIM\r", m_subDeviceId);
            mode = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					// Length > 4 leaves at least one payload character, so shorter replies return
					// false before Substring runs.
					if (receiveString.IndexOf("!") != -1 && receiveString.Length > 4)
					{
						respStr = receiveString.Substring(3, receiveString.Length - 4);
						int count = respStr.Length;
						mode = new byte[count];

						for (int i = 0; i < count; i++)
						{
							// Example: the payload 0120 gives {0, 1, 2, 0}.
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


        public bool GetDiChannelFlag(out byte[] flag)
		{
			string sendString = "", receiveString = "";
			string respStr = "";

			// The DSF reply uses the same one-digit-per-channel layout as DIM.
			sendString = string.Format("${0:X2}DSF\r", m_subDeviceId);
            flag = null;

			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1 && receiveString.Length > 4)
					{
						respStr = receiveString.Substring(3, receiveString.Length - 4);
						int count = respStr.Length;
						flag = new byte[count];

						for (int i = 0; i < count; i++)
						{
							flag[i] = Convert.ToByte(respStr.Substring(i, 1), 16);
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




		public bool SetDiCounterStart(int channel, bool start)
		{
			string sendString = "", receiveString = "";

			// The start flag comes before the channel, so starting channel 3 on sub-device 1 sends
			// $01DCSC1C03.
			sendString = string.Format("${0:X2}DCSC{1}C{2:X2}\r", m_subDeviceId, start ? "1" : "0", channel);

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

		public bool SetDiCounterValue(int channel, UInt32 value)
		{
			string sendString = "", receiveString = "";

			// The value is padded to eight hex digits, so 255 on channel 2 of sub-device 1 gives
			// $01DCNTVC02000000FF.
			sendString = string.Format("${0:X2}DCNTVC{1:X2}{2:X08}\r", m_subDeviceId, channel, value);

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

        public bool SetDiCounterValueAllChannel(uint value)
		{
			string sendString = "", receiveString = "";
			sendString = string.Format("${0:X2}DCNTVC{1:X2}{2:X08}\r", m_subDeviceId, 255, value);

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

		public bool SetDiMaxCounterValue(int channel, UInt32 value)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}DCNTMVC{1:X2}{2:X08}\r", m_subDeviceId, channel, value);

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

        public bool SetDiMaxCounterValueAllChannel(UInt32 value)
		{
			string sendString = "", receiveString = "";
			sendString = string.Format("${0:X2}DCNTMVC{1:X2}{2:X08}\r", m_subDeviceId, 255, value);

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

        public bool ClearDiChannelFlag(int channel, int flagType)
		{
			string sendString = "", receiveString = "";

			// flagType is written in decimal with no padding, ahead of the channel. Type 2 on
			// channel 5 gives $01DSFC2C05, while type 10 would put two digits there.
			sendString = string.Format("${0:X2}DSFC{1}C{2:X2}\r", m_subDeviceId, flagType, channel);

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

        public bool ClearDiChannelFlagAllChannel(int flagType)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}DSFC{1}C{2:X2}\r", m_subDeviceId, flagType, 255);

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString) && receiveString.Contains("!"))
			{
				return true;
			}else{
                return false;
			}
		}

		public bool SetDiChannelMode(int channel, uint mode)
		{
			string sendString = "", receiveString = "";

			// mode is also decimal and comes before the channel, so mode 3 on channel 4 gives
			// $01DIM3C04. Without these fields, DIM is the read that GetDiMode sends.
			sendString = string.Format("${0:X2}DIM{1}C{2:X2}\r", m_subDeviceId, mode, channel);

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

        public bool SetDiChannelModeAllChannel(uint mode)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}DIM{1}C{2:X2}\r", m_subDeviceId, mode, 255);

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



        public bool GetDiStartupCounterValue(int channel, ref uint value)
		{
			string sendString = "", receiveString = "";
			string responseStringForErrchk = "";

			// CSPV in place of DCNTV; the reply is parsed as a single value, as in the other
			// single-channel getters.
			sendString = string.Format("${0:X2}CSPVC{1:X2}\r", m_subDeviceId, channel);


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						value = Convert.ToUInt32(responseStringForErrchk, 16);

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

        public bool GetDiStartupCounterValueAllChannel(out uint[] values)
		{
			string sendString = "", receiveString = "";

			sendString = string.Format("${0:X2}CSPVCFF\r", m_subDeviceId);
            values = null;


			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
				try
				{
					if (receiveString.IndexOf("!") != -1)
					{
						string responseStringForErrchk = receiveString.Substring(3, receiveString.Length - 4);
						int count = responseStringForErrchk.Length / 8;
						values = new uint[count];

						for (int i = 0; i < count; i++)
						{
							string source = responseStringForErrchk.Substring(i * 8, 8);
							values[i] = Convert.ToUInt32(source, 16);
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


		public bool SetDiStartupCounterValue(int channel, uint value)
		{
			string sendString = "", receiveString = "";

			// Same eight-digit value field as SetDiCounterValue.
			sendString = string.Format("${0:X2}CSPVC{1:X2}{2:X08}\r", m_subDeviceId, channel, value);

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

		public bool SetDiStartupCounterValueAllChannel(uint value)
		{
			string sendString = "", receiveString = "";
			sendString = string.Format("${0:X2}CSPVC{1:X2}{2:X08}\r", m_subDeviceId, 255, value);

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

		public bool CheckAndLoadDiConfigFile()
		{
			string sendString = "", receiveString = "";

			// The address is fixed at 01 whatever m_subDeviceId holds, and only the presence of
			// '!' is checked.
			sendString = "%01MCHKDIF\r";

			//Send and wait for response
			if (m_adamUDP.AdamTransaction(sendString, out receiveString))
			{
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
