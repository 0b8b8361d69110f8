/*
 * Carries one set of serial port settings: baud rate and port interface as list indexes, data
 * bits, parity and stop bits as text.
 */
namespace Advantech.AmaxForm
{
	public struct AmaxComSetting
	{
		
		public int BaudrateIdx;

		
		public string DataBits;

		
		public string Parity;

		
		public string StopBits;

		
		public int ComPortInterfaceIdx;

		
		public bool TerminalResistor;

		
		/// <summary>
		/// Plain int with no unit in the type; the matching view method RefreshReceiveTimeout also
		/// takes an int.
		/// </summary>
		public int ReceiveTimeout;

		
		public ushort ModbusRtuPort;
	}
}
