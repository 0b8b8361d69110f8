/*
 * Declares the communication diagnostics view. It raises events for status reads, marking, resets,
 * tests and FTP enabling. Its methods fill a status table from one byte array per sub-device, read
 * error figures back from that table and set a tree node's icon from an error sum.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Advantech.AmaxForm.ConfigPages.CommDiagnostics
{
	public interface ICommDiagView
	{
		event CommDiagView.EventHandler_GetDiagnosisStatus GetDiagnosisStatusEvent;

		event CommDiagView.EventHandler_MarkCommStatus MarkCommStatusEvent;

		event CommDiagView.EventHandler_ResetCommStatus ResetCommStatusEvent;

		event CommDiagView.EventHandler_TestCommStatus TestCommStatusEvent;
		
		event CommDiagView.EventHandler_EnableFtp EnableFtpEvent;

		/// <summary>
		/// The rowCount passed here also appears in UpdateCommStatusToDataTable.
		/// </summary>
		void InitCommDiagView(int subDeviceCount, List<object[]> initValue, int rowCount);

		/// <summary>
		/// The skipItemList entries and rowOffset select which rows the byte arrays are written
		/// into.
		/// </summary>
		void UpdateCommStatusToDataTable(List<byte[]> commStatusList, List<int> skipItemList, int rowCount, int rowOffset);

		/// <summary>
		/// Returns a list of int arrays read back from the table, for the given number of
		/// sub-devices.
		/// </summary>
		List<int[]> GetCommStatusErrorFromDataTableForAllSubDevice(int subDeviceCount);

		/// <summary>
		/// The coupler and disconnected flags are passed alongside the error sum.
		/// </summary>
		void UpdateIconByCommStatusErrorSum(TreeNode treeNode, int[] errorSum, bool isCoupler, bool isDisconnected);

		void ShowMessage(string msg, bool isError); 
	}
}
