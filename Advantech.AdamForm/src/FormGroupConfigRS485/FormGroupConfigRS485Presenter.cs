/*
 * Connects the group configuration view to GroupConfigRS485 for firmware upgrade over RS-485.
 * Initialize comes first; RefreshDeviceInfo then queries the devices on a background task and
 * stores the result both as a list and as an address-keyed map. FilterModuleList,
 * CheckSelectedModulesValid and ApplyGroupFwUpgrade read that stored state, so they depend on a
 * refresh that has finished. Name, status and progress events from GroupConfigRS485 go straight to
 * the view. Every displayed list passes through RefreshDisplayModuleList, which can narrow it to a
 * single address.
 */
using Advantech.Adam;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Advantech.AdamForm.FormGroupConfigRS485
{
    /// <summary>
    /// FormGroupConfigRS485Presenter連接檢視層與群組更新功能的橋接器
    /// </summary>
    public class FormGroupConfigRS485Presenter
    {

        #region *** MEMBER variables ***

        private FormGroupConfigRS485IView m_form_handle = null;
        private GroupConfigRS485 m_group_config_485 = null;

        private List<DeviceInfo> m_adam_list = null;        //紀錄所有設備詳細資訊列表
        /// <summary>
        /// Address-keyed copy of m_adam_list built by the last refresh; the upgrade and the
        /// validation look devices up here, so the map is empty until a refresh completes.
        /// </summary>
        private Dictionary<int, DeviceInfo> m_dev_map = null;
        /// <summary>
        /// Holds the latest refresh task; GetDeviceInfoByAddr awaits it, and a newer
        /// RefreshDeviceInfo call replaces it.
        /// </summary>
        private Task m_refresh_task = null;
        /// <summary>
        /// -1 shows all devices; any other value limits every displayed list to that one address.
        /// </summary>
        private int m_single_dev_addr = -1;

        #endregion

        #region *** Constructor ***

        /// <summary>
        /// FormGroupConfigRS485Presenter的建構子
        /// </summary>
        public FormGroupConfigRS485Presenter(FormGroupConfigRS485IView handle)
        {
            m_form_handle = handle;
            m_dev_map = new Dictionary<int, DeviceInfo>();
            m_group_config_485 = new GroupConfigRS485();
            // The handlers are attached here and are not detached in this class, so events raised
            // during a refresh or an upgrade reach the view.
            m_group_config_485.EvtUpdateDeviceName += OnUpdateDeviceName;
            m_group_config_485.EvtUpdateDeviceStatus += OnUpdateDeviceStatus;
            m_group_config_485.EvtUpdateProgressPercentage += OnUpdateProgressPercentage;
        }

        #endregion

        #region *** Public Method ***

        /// <summary>
        /// 初始化群組更新功能
        /// </summary>
        public bool Initialize(ref AdamCom adam_com, int single_dev_addr = -1)
        {
            m_single_dev_addr = single_dev_addr;
            // Returns the result of GroupConfigRS485's port setup unchanged.
            return m_group_config_485.Initialize(ref adam_com);
        }

        #region *** Client Event Registration method ***

        public void OnUpdateDeviceName(int addr, string name)
        {
            m_form_handle.UpdateDeviceName(addr, name);
        }

        public void OnUpdateDeviceStatus(int addr, DeviceStatus status, string message)
        {
            // The view receives the status enum's name, a space and then the message, as one
            // string.
            m_form_handle.UpdateDeviceStatus(addr, status + " " + message);
        }

        public void OnUpdateProgressPercentage(int max, int value)
        {
            m_form_handle.UpdateProgressPercentage(max, value);
        }

        #endregion

        #region *** Refresh UI checking box and module data grid methods ***

        /// <summary>
        /// 將DeviceInfo列表轉為檢視層DataGridRow列表，並刷新檢視層中模組資訊及清單狀態
        /// </summary>
        /// <param name="module_list">所有設備詳細資訊列表</param>
        public void RefreshDisplayModuleList(List<DeviceInfo> module_list)
        {
            List<DataGridRow> temp_list = new List<DataGridRow>();
            foreach (DeviceInfo dev_info in module_list) {
                // A device at another address is skipped even when it passed FilterModuleList.
                if (m_single_dev_addr != -1 && dev_info.Address != m_single_dev_addr) { continue; }
                DataGridRow row = new DataGridRow();
                row.Select = false;
                row.Address = dev_info.Address.ToString();
                row.Module = dev_info.ModeName;
                row.Protocol = dev_info.Protocol.ToString();
                row.Version = dev_info.Version;
                row.Supported = dev_info.MultiFwUpgrade.ToString();
                row.Status = dev_info.Status.ToString();
                temp_list.Add(row);
            }
            // The view gets a new list on each call, with every row unchecked.
            m_form_handle.RefreshModuleList(temp_list);
        }
       

        /// <summary>
        /// 刷新設備資訊
        /// </summary>
        /// <param name="dev_list">設備請求指令列表</param>
        public void RefreshDeviceInfo(List<DeviceInfo> dev_list, CancellationToken ct = default(CancellationToken))
        {
            // The refresh runs on the thread pool and this method returns at once. The list, the
            // map and the view are updated from that worker once the devices answer, and ct is
            // only passed on to GroupConfigRS485.
            m_refresh_task = Task.Run(async () =>
            {
                List<DeviceInfo> adam_list = await m_group_config_485.RefreshDeviceInfo(dev_list, ct);
                m_adam_list = adam_list;
                m_dev_map.Clear();
                foreach (var dev_info in m_adam_list)
                {
                    // Dictionary.Add throws if two devices report the same address, which ends the
                    // task before the view is refreshed; GetDeviceInfoByAddr rethrows that
                    // exception when it awaits the task.
                    m_dev_map.Add(dev_info.Address, dev_info);
                }
                RefreshDisplayModuleList(m_adam_list);
            });
        }

        #endregion

        #region *** Filter module list methods ***

        /// <summary> 將同名裝置合併 </summary>
        private string NormalizeModuleName(string module_name)
        {
            // The steps run in order, and each works on the previous step's output: "0095" becomes
            // "ADAM-95" in the first step, "adam4017" becomes "adam-4017" in the second and then
            // "ADAM-4017", and "ADAM-04017" loses its zero in the third.
            if (string.IsNullOrWhiteSpace(module_name))
                return string.Empty;

            module_name = module_name.Trim();

            // 另一種保險（如果 Panel 塞的是 "01"）：補 "ADAM-01" / "ADAM-19x"
            module_name = Regex.Replace(module_name, @"^0*(\d+)$", "ADAM-$1", RegexOptions.IgnoreCase);

            // "ADAM95" / "ADAM-95" / "ADAM-V25E" -> "ADAM-95" / "ADAM-V25E"
            module_name = Regex.Replace(module_name, @"^(ADAM)(?!-)(.+)$", "$1-$2", RegexOptions.IgnoreCase);

            // 去掉 ADAM-0+[數字]
            // "ADAM-0095" / "ADAM0095" -> "ADAM-95"
            // "ADAM-19X" 不會被影響
            module_name = Regex.Replace(
                module_name,
                @"^(ADAM)-0+(\d+)$",
                "$1-$2",
                RegexOptions.IgnoreCase);

            // 最後再統一成大寫
            return module_name.ToUpperInvariant();
        }

        /// <summary>
        /// Both names are normalized before an ordinal, case-exact comparison, so "adam4017" and
        /// "ADAM-04017" match as "ADAM-4017"; a null or empty name on either side never matches.
        /// </summary>
        private bool IsSameDevice(string a, string b)
        {
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
                return false;

            string na = NormalizeModuleName(a);
            string nb = NormalizeModuleName(b);
            return string.Equals(na, nb, StringComparison.Ordinal);
        }

        /// <summary>
        /// 依照 ADAM type 過濾模組列表，除了 UpdateFwInit 用於維護模式下刷新模組列表
        /// </summary>
        /// <param name="selected_adam_type">使用者選擇模組型號</param>
        /// <param name="module_name">目標 ADAM 模組名稱</param>
        public void FilterModuleList(AdamType selected_adam_type = AdamType.None, string module_name = "")
        {
            // With neither filter given, every refreshed device is listed; m_adam_list must
            // already be set by a finished refresh, because it is not checked for null here.
            Dictionary<int, DeviceInfo> filter_dev_map = new Dictionary<int, DeviceInfo>();
            if (selected_adam_type == AdamType.None && string.IsNullOrEmpty(module_name))
            {
                foreach (DeviceInfo dev_info in m_adam_list)
                {
                    filter_dev_map.Add(dev_info.Address, dev_info);
                }
            }
            else
            {
                bool protocol_restricted = false;
                foreach (DeviceInfo dev_info in m_adam_list)
                {
                    // 排除非同系列設備
                    if (dev_info.ModuleName.Contains("XX"))
                    {
                        // A device whose name contains "XX" is matched by series alone, ahead of
                        // any name filter.
                        if (dev_info.AdamSerise != selected_adam_type) { continue; }
                    }
                    else if (!string.IsNullOrEmpty(module_name))
                    {
                        if (!IsSameDevice(module_name, dev_info.ModuleName))
                        {
                            // The flag is reassigned at every name mismatch, so the warning
                            // appears only when the last mismatching device in list order uses the
                            // Adam_4000 protocol.
                            protocol_restricted = dev_info.Protocol == Adam_Protocol.Adam_4000;
                            continue;
                        }
                    }
                    else
                    {
                        // With no name filter, a device is kept only when its series equals the
                        // selected type.
                        if (selected_adam_type != dev_info.AdamSerise) { continue; }
                    }
                    filter_dev_map.Add(dev_info.Address, dev_info);
                }
                if (protocol_restricted)
                {
                    m_form_handle.ShowMessage(protocol_restricted, "Disallow different models or unselected Advantech protocol devices from coming online during multi-device firmware update.");
                }
            }
            RefreshDisplayModuleList(filter_dev_map.Values.ToList());
        }

        #endregion

        /// <summary>
        /// 執行多設備韌體更新
        /// </summary>
        /// <param name="file_name">韌體檔案完整路徑</param>
        /// <param name="ct">中止執行</param>
        public async void ApplyGroupFwUpgrade(Dictionary<int, bool> selected_addr_map, string file_name, CancellationToken ct = default(CancellationToken))
        {
            // Only addresses marked true are sent, and each must be a key of m_dev_map from the
            // last refresh, or the indexer throws before the try below.
            List<DeviceInfo> selected_dev_list = new List<DeviceInfo>();
            foreach (var pair in selected_addr_map)
            {
                if (pair.Value)
                {
                    selected_dev_list.Add(m_dev_map[pair.Key]);
                }
            }
            // async void: exceptions from the upgrade are not returned to the caller; they are
            // shown to the view, and Finish is set however the upgrade ends.
            try
            {
                await Task.Run(async () =>
                {
                    try
                    {
                        await m_group_config_485.GroupFwUpgradeAsync(selected_dev_list, file_name, ct);
                    }
                    finally
                    {
                        // Finish is set inside the task before the outer catch runs, so the view
                        // leaves the running state before any error message appears.
                        m_form_handle.SetUIStatus(UIStatus.Finish);
                    }

                });
            }
            catch (Exception ex)
            {
                m_form_handle.ShowMessage(true, ex.Message);
            }
        }

        /// <summary>檢查選擇的模組是否與韌體支援一致</summary>
        public bool CheckSelectedModulesValid(Dictionary<int, bool> selected_addr_map, string target_module_name)
        {
            // Only devices found by the last refresh are checked, and selected addresses missing
            // from m_dev_map are ignored; the method returns true when nothing blocks the upgrade.
            foreach (var pair in m_dev_map)
            {
                if (selected_addr_map.ContainsKey(pair.Key) && selected_addr_map[pair.Key])     //設備勾選且線上顯示
                {
                    // The target name has to hold the device's module name, not followed by a letter,
                    // digit or '+': "ADAM-4017.BIN" accepts a device named "4017", "ADAM-4017P.BIN" does
                    // not, nor does any name accept a device with an empty name.
                    if (pair.Value.MultiFwUpgrade && !string.IsNullOrEmpty(pair.Value.ModuleName)
                        && Regex.IsMatch(target_module_name, Regex.Escape(pair.Value.ModuleName) + @"(?![0-9A-Z+])"))
                    {
                        continue;
                    }
                    else
                    {
                        // X2 writes the address as two uppercase hex digits, so address 10 appears
                        // as "0A".
                        string message = "Device (" + pair.Key.ToString("X2") + ") is not allowed.";
                        m_form_handle.ShowMessage(true, message);
                        return false;
                    }
                }
                else if ((selected_addr_map.ContainsKey(pair.Key) && !selected_addr_map[pair.Key]) || !selected_addr_map.ContainsKey(pair.Key))       //裝置沒有被選取或者不在線上
                {
                    // The else-if covers every device not marked true, and such a device still
                    // fails the check when it uses the Adam_4000 protocol. The first failure in
                    // map order stops the loop and shows its message.
                    if (pair.Value.Protocol == Adam_Protocol.Adam_4000)     // 若存在傳統 Advantech protocol，依然禁止多設備韌體更新
                    {
                        string message = "Exist unselected device (" + pair.Key.ToString("X2") + ") with Advantech protocol.";
                        m_form_handle.ShowMessage(true, message);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 根據設備位址取得設備資訊
        /// </summary>
        /// <param name="addr">設備位址</param>
        /// <returns>設備資訊/null</returns>
        public async Task<DeviceInfo> GetDeviceInfoByAddr(int addr)
        {
            // With no refresh ever started the result is null; otherwise a running refresh is
            // awaited first, and a failed refresh rethrows its exception here.
            if (m_refresh_task != null)
            {
                if (!m_refresh_task.IsCompleted)
                {
                    await m_refresh_task;
                }
                // Linear search over the refreshed list that returns the first device with a
                // matching address, or null if there is none.
                foreach (var dev_info in m_adam_list)
                {
                    if (dev_info.Address == addr) { return dev_info; }
                }
            }
            return null;
        }
        #endregion

    }

}
