/*
 * Declares the EtherNet/IP mapping view with its two directions. Its events cover applying and
 * changing the mapping mode, checking topology, generating an EDS file and writing the map to the
 * device. The fixed and flexible tree views are separate: both can be appended to and cleared, but
 * only the flexible one can be read back.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Advantech.AmaxForm.ConfigPages;
using Aga.Controls.Tree;

namespace Advantech.AmaxForm.ConfigPages
{
	/// <summary>
	/// Input is 0 and Output is 1.
	/// </summary>
	public enum EthernetIpDirection
	{
		
		Input,
		
		Output
	}

	public interface IEthernetIpMappingView
	{
		event EthernetIpMappingView.EventHandler_ApplyMappingMode ApplyMappingMode;

		event EthernetIpMappingView.EventHandler_CheckTopology CheckTopology;

		event EthernetIpMappingView.EventHandler_GenerateEdsFile GenerateEdsFile;

		event EthernetIpMappingView.EventHandler_Mode_SelectedChanged Mode_SelectedChanged;

		event EthernetIpMappingView.EventHandler_UpdateEthernetIpMapToDevice UpdateEthernetIpMapToDevice;

		void SetFlexibleModeStatus(string status);

		void ShowMappingMode(int mode);

		void ShowMessageBox(bool isError, string message);

		/// <summary>
		/// Overload of ShowMessageBox that also lets the caller choose the message box icon.
		/// </summary>
		void ShowMessageBox(bool isError, string message, MessageBoxIcon icon);

		void TreeViewFixedAppendNodes(Collection<Node> nodes);

		void TreeViewFixedClearNodes();

		void TreeViewFlexAppendNodes(Collection<Node> nodes);

		void TreeViewFlexClearNodes();

		/// <summary>
		/// The collection is passed by ref, so the implementation can replace the caller's
		/// reference as well as fill it.
		/// </summary>
		void TreeViewFlexGetNodes(ref Collection<Node> nodes);
	}
}
