/*
 * Contract for a module information panel that shows channel data in a tree-list view. Callers set
 * up root nodes and columns, write cells by root, column and row index, clear a root's data, and
 * show, hide or collapse the settings area. Selection changes in the channel combo are announced
 * through CboTreeViewChInfo_SelectedIndexChanged.
 */
using Advantech.IOUserCtl;
using System.Windows.Forms;

namespace Advantech.AdamForm
{
    /// <summary>
    /// IAdamModuleInfoData defines functions allow others to control module's information UI panel.
    /// </summary>
    public interface IAdamModuleInfoData
    {
        bool CheckStatusChanged { get; set; }
        TreeListViewEx DataListTreeView { get; }
        int SelectedListIndex { get; }
        int SelectedRootNodeIndex { get; set; }

        event AdamModuleInfoData.EventHandler_CboTreeViewChInfo_SelectedIndexChanged CboTreeViewChInfo_SelectedIndexChanged;

        void UpdateChannelInfoListView(int idxColumn, string[] strVal);
        void AdjustListViewColumns();
        void CollapseSplitContainerSetting(bool bIsCollapse);
        void EnableShowSettingPanel(bool bIsEnable);
        void Hide(bool bchbxHide);
        void InitColumnTreeViewNode(string root, string[] DataAreaColumnNames);
        void UpdateColumnTreeViewNode(string root, string[][] rowsDataArray);
        /// <summary>
        /// This overload and UpdateColumnTreeViewNodeMainData take the same root, column and row
        /// indices, and each writes a single cell.
        /// </summary>
        void UpdateColumnTreeViewNode(int rootIdx, int columnIdx, int rowIdx, string data);
        void UpdateColumnTreeViewNodeMainData(int rootIdx, int columnIdx, int rowIdx, string data);
        void ClearColumnTreeViewRootData(int rootIdx);
        void SetDockingModeFill();
    }
}
