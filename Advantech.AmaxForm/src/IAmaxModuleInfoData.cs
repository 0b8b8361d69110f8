/*
 * Declares the module information panel, which shows data in a column tree view. Root nodes are
 * set up with their column names, then updated either as whole rows of strings or one cell at a
 * time by root, column and row index. It also exposes the list and root node selections, a channel
 * info combo box change event and layout toggles.
 */
using System.Runtime.CompilerServices;
using Advantech.IOUserCtl;

namespace Advantech.AmaxForm
{
	public interface IAmaxModuleInfoData
	{
		
		bool CheckStatusChanged { get; set; }
		
		
		TreeListViewEx DataListTreeView { get; }

		
		
		/// <summary>
		/// Read-only, whereas SelectedRootNodeIndex below can also be set.
		/// </summary>
		int SelectedListIndex { get; }

		
		
		int SelectedRootNodeIndex { get; set; }

		
		event AmaxModuleInfoData.EventHandler_CboTreeViewChInfo_SelectedIndexChanged CboTreeViewChInfo_SelectedIndexChanged;

		
		void UpdateChannelInfoListView(int idxColumn, string[] strVal);

		
		void AdjustListViewColumns();

		
		void CollapseSplitContainerSetting(bool bIsCollapse);

		
		void EnableShowSettingPanel(bool bIsEnable);

		
		void Hide(bool bchbxHide);

		
		/// <summary>
		/// Creates a root with the given column names; the update overloads then address it by name
		/// or by index.
		/// </summary>
		void InitColumnTreeViewNode(string root, string[] DataAreaColumnNames);

		
		/// <summary>
		/// Replaces data under the named root, with one string array per row.
		/// </summary>
		void UpdateColumnTreeViewNode(string root, string[][] rowsDataArray);

		
		/// <summary>
		/// Updates a single cell addressed by root, column and row index.
		/// </summary>
		void UpdateColumnTreeViewNode(int rootIdx, int columnIdx, int rowIdx, string data);
		/// <summary>
		/// Takes the same index arguments as UpdateColumnTreeViewNode but is a separate member for
		/// main data.
		/// </summary>
		void UpdateColumnTreeViewNodeMainData(int rootIdx, int columnIdx, int rowIdx, string data);

		
		void SetDockingModeFill();
	}
}
