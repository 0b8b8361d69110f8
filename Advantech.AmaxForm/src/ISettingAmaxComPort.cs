/*
 * Declares the serial port settings view. Baud rate and port interface are refreshed by index, and
 * data bits, parity and stop bits by text, which matches how AmaxComSetting stores them. The
 * caller fills each combo box from a string array, and each fill method returns a bool. The view
 * raises one apply event.
 */
using System.Runtime.CompilerServices;

namespace Advantech.AmaxForm
{
	public interface ISettingAmaxComPort
	{
		
		event SettingAmaxComPort.EventHandler_ApplySettingClick ApplySettingClick;

		
		void RefreshBaudrate(int index);

		
		void RefreshComModuleMode(string comModuleMode);

		
		void RefreshComPortInterface(int index);

		
		void RefreshDataBits(string dataBits);

		
		/// <summary>
		/// Takes an int port number and a conflict flag, while AmaxComSetting holds ModbusRtuPort
		/// as a ushort.
		/// </summary>
		void RefreshModbusRtuPort(int portNumber, bool isConflict);

		
		void RefreshParity(string parity);

		void RefreshReceiveTimeout(int m_iRxOptimizationTimeOut);

		void RefreshStopBits(string stopBits);

		
		void RefreshTerminalResistor(bool m_bIsEnableTerminalResistor);

		
		bool SetBaudrateComboBox(string[] ecnumString);

		
		bool SetComPortInterfaceComboBox(string[] ecnumString);

		bool SetDataBitsComboBox(string[] ecnumString);

		
		bool SetParityComboBox(string[] ecnumString);

		
		bool SetStopBitsComboBox(string[] ecnumString);

		
		bool SetTerminalResistorComboBox(string[] ecnumString);
	}
}
