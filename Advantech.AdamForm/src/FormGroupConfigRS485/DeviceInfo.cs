/*
 * Holds what the presenter knows about one RS-485 device: its address, names, firmware version,
 * whether group firmware upgrade is supported, and its status, all of which stay settable. Series,
 * protocol and checksum use are fixed in the constructor and are read-only afterwards.
 */
using Advantech.Adam;

namespace Advantech.AdamForm.FormGroupConfigRS485
{
    /// <summary>
    /// DeviceInfo裝置詳細資訊
    /// </summary>
    public class DeviceInfo
    {

        #region *** MEMBER variables ***

        public int Address { get; set; }                // 裝置設備位址(Net ID)
        public string ModuleName { get; set; }          // 裝置名稱
        public string ModeName { get; set; }            // 裝置模式
        public string Version { get; set; }             // 裝置韌體版本
        public bool MultiFwUpgrade { get; set; }        // 韌體更新是否支援群組配置
        public DeviceStatus Status { get; set; }        // 裝置狀態

        private AdamType m_adam_serise;                 // 設備型號系列
        private Adam_Protocol m_protocol;               // 所用傳輸協定
        private bool m_check_sum_enable;                // 是否採用Checksum

        #endregion

        #region *** Constructor ***
        /// <summary>
        /// DeviceInfo的建構子
        /// </summary>
        /// <param name="serise">模組型號系列</param>
        /// <param name="protocol">傳輸協定</param>
        /// <param name="check_sum_enable">是否採用checksum</param>
        public DeviceInfo(AdamType serise, Adam_Protocol protocol, bool check_sum_enable)
        {
            m_adam_serise = serise;
            m_protocol = protocol;
            m_check_sum_enable = check_sum_enable;
        }
        #endregion

        #region *** Properties ***

        /// <summary>
        /// The presenter filters by AdamSerise against the selected type, and it reads Protocol to
        /// block a group upgrade while any unselected device uses the Adam_4000 protocol.
        /// </summary>
        public AdamType AdamSerise { get { return m_adam_serise; } }

        public Adam_Protocol Protocol { get { return m_protocol; } }

        public bool CheckSumEnable { get { return m_check_sum_enable; } }
        #endregion

    }
}
