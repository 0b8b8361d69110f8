/*
 * Drives one tab that monitors and configures a counter module on an EtherCAT sub-device. The
 * constructor resolves the module. InitialPage then probes capabilities into the m_is...Supported
 * flags, sizes the per-channel caches, subscribes to the settings view events and builds
 * m_fieldIndexMap, which later list updates index into. Apply and clear handlers pause the host
 * timer through SetTimerEnable and write to the module. On success they mostly call a Refresh
 * method that reads the device into a cache and rewrites list columns. Selection changes copy
 * caches into the settings view, RefreshData shows live process data, and the config methods move
 * caches to and from a ModuleIOConfig.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Protocol;
using Advantech.IOUserCtl;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Settings and monitoring tab for one counter module on one EtherCAT sub-device. It keeps a
    /// per-channel cache of the module configuration, shows live input and output data in the
    /// channel tree and list, applies settings from the settings view, and saves or loads the
    /// configuration.
    /// </summary>
    class TabAmaxCntPage : TabAmaxPageBase
    {
        #region Define our Events
        /// <summary>
        /// Raised with false just before a handler touches the device and with true when it
        /// finishes, so the host can hold its periodic refresh during the write. With no subscriber
        /// the calls are skipped and nothing is paused.
        /// </summary>
        public event EventHandler_SetTimerEnable SetTimerEnable = null;
        /// <summary>
        /// Receives text from AppendStatusBarMesage. Read failures in the Z pin, L pin, compare,
        /// pulse-train, boundary, gate and set value refreshes go here instead of to a dialog, as
        /// do failed process data reads and each failing group in SetConfigToDevice.
        /// </summary>
        public event EventHandler_AppendErrorMessage AppendErrorMessage = null;
        /// <summary>
        /// Receives an error flag, a title and a message from ShowMesageByMessageBox.
        /// Missing-selection prompts pass false with the title Information, while device errors,
        /// parse errors and unknown enum values pass true.
        /// </summary>
        public event EventHandler_ShowErrorMessage ShowErrorMessage = null;
        /// <summary>
        /// Two-value direction used by the compare settings. Its names fill the direction combo
        /// box, so the combo index equals the enum value: 0 is Forward and 1 is Reverse. The device
        /// side stores the direction as a bool, where true means Reverse.
        /// </summary>
        private enum CompareDirection { Forward = 0, Reverse };

        #endregion

        /// <summary>
        /// Owning EtherCAT system. It is used to look up this sub-device, the PDO sizes of the
        /// sub-devices before it, and the Modbus tables.
        /// </summary>
        private EcatSystem m_eCatSys = null;
        /// <summary>
        /// Sub-device index of this module. It selects the module, the Modbus table entry and the
        /// EtherNet/IP offset base.
        /// </summary>
        private int m_slaveId = -1;
        /// <summary>
        /// Counter module resolved in the constructor. Handlers and Refresh methods call
        /// GetChannelCount on it each time they run instead of keeping a stored count, so their
        /// loop bounds come straight from the module.
        /// </summary>
        private CounterModule m_amaxCntModule = null;
        private GeneralModule m_amaxGeneralModule = null;
        /// <summary>
        /// Channel tree and list view. Its SelectedRootNodeIndex is the channel number passed to
        /// the module in single-channel applies, and -1 there means no channel is selected, which
        /// the handlers check before a single-channel write.
        /// </summary>
        private IAmaxModuleInfoData m_infoDataView = null;
        /// <summary>
        /// Settings view. InitialPage subscribes this page to its apply and clear events. The
        /// Set...Visable, Set...ComboBox and Refresh... calls push panel visibility, combo items
        /// and current values back into it.
        /// </summary>
        private ISettingAmaxCNT m_settingCntView = null;

        /// <summary>
        /// Capability flags. They are filled while the page is built, before the column map is
        /// built, and they decide which columns exist. Any later m_fieldIndexMap lookup for a field
        /// must sit behind the same flag that added that field, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        bool m_isZPinLatchSupported = false;
        /// <summary>
        /// Filled by IsLPinLatchSupported. It adds the five external latch columns and LATCH_VALUE,
        /// puts Latch_Counter in the L pin function list, and gates the external latch updates in
        /// both process data reads.
        /// </summary>
        bool m_isLPinLatchSupported = false;
        /// <summary>
        /// Filled by IsZPinLatchSupported. It adds the five Z latch columns and LATCH_VALUE and
        /// offers Latch_Counter for the Z pin. Because it makes the Z function list non-empty, it
        /// also keeps the pulse gate panel hidden.
        /// </summary>
        bool m_isZPinResetSupported = false;
        /// <summary>
        /// Filled by IsZPinResetSupported. It adds no column by itself and offers Reset_Counter in
        /// the Z function list. Together with the Z latch flag it gates the Z pin refresh, the
        /// selection update and the config save and load.
        /// </summary>
        bool m_isLPinResetSupported = false;
        /// <summary>
        /// Set when reading channel 0's boundary enable succeeds during init. It adds
        /// BOUNDARY_VALUE and BOUNDARY_ENABLED and gates the boundary refresh, the selection update
        /// and both config paths.
        /// </summary>
        bool m_isCntBoundarySupported = false;
        /// <summary>
        /// Filled by IsCounterValueSupported. It adds the ten counter columns from VALUE to
        /// SET_CNT. It gates the counter value writes into the tree and list, the SET_CNT column in
        /// the output read, the set value refresh on tab selection and the set value box in the
        /// selection update.
        /// </summary>
        bool m_isCounterValueSupported = false;
        /// <summary>
        /// Filled by IsFrequencyValueSupported. It adds the FREQUENCY column and must be true
        /// before the frequency input source is probed at all.
        /// </summary>
        bool m_isFrequencyValueSupported = false;
        /// <summary>
        /// True only when frequency values are supported and GetFreqMeasureInputEnum returns true.
        /// It adds FREQ_INPUT and gates the frequency input refresh, the selection update and both
        /// config paths.
        /// </summary>
        bool m_isFreqInputSrcSupported = false;
        /// <summary>
        /// True when GetReversionOfRotationEnum returns true. It adds REVERSION_OF_ROTATION. After
        /// that, the panel's visibility also depends on the counter mode through
        /// SetFunctionVisableByCounterMode.
        /// </summary>
        bool m_isReversionOfRotationSupported = false;
        /// <summary>
        /// Filled by IsPositionCompareSupported. It adds twelve compare columns, plus
        /// ENABLE_PULSE_TRAIN_OUTPUT when pulse train is unsupported. It gates the compare refresh,
        /// the compare process data columns and the compare config writes.
        /// </summary>
        bool m_isPositionCompareSupported = false;
        /// <summary>
        /// Filled by IsPulseTrainSupported. It adds the two widths, the pulse count, the output
        /// enable and its done flag, and decides whether the pulse train group is shown.
        /// </summary>
        bool m_isPulseTrainOutputSupported = false;
        /// <summary>
        /// Set only when the Z pin has no supported function and IsPulseGateSupported is true. It
        /// adds PULSE_GATE_POLARITY and lets pulse train mode show the gate panel.
        /// </summary>
        bool m_isPulseGateSupported = false;

        /// <summary>
        /// Upper limits for the counter boundary. Channel 0 accepts the full 32-bit range. Channel
        /// 1 is limited to 16 bits, so 65535 is allowed and 65536 is rejected.
        /// </summary>
        const uint Counter0BoundaryMax = UInt32.MaxValue;
        /// <summary>
        /// Checked in the boundary handler for a channel 1 selection and for apply-all. An
        /// apply-all of 70000 is rejected for both channels, because apply-all writes the one
        /// entered value to every channel.
        /// </summary>
        const uint Counter1BoundaryMax = 65535;

        /// <summary>
        /// Maps a FieldDefine value to its column index. Indices are handed out in the order fields
        /// are added in InitialPage, so the index depends on which features are supported. For
        /// example, with counter value, frequency and nothing else supported, TYPE is 0, VALUE is
        /// 1, the ten counter fields end at 10, FREQUENCY is 11 and MODE is 12.
        /// </summary>
        private Dictionary<int, int> m_fieldIndexMap = new Dictionary<int, int>();
        /// <summary>
        /// Column header text for each field. For fields on the process image, the same text is
        /// also the key passed to GetInputPdoEntryName and GetOutputPdoEntryName. Renaming an entry
        /// changes both the header and the PDO lookup.
        /// </summary>
        private Dictionary<int, string> m_fieldNameMap = new Dictionary<int, string>()
        {
            { (int)FieldDefine.TYPE, "Type" },
            { (int)FieldDefine.VALUE, "Counter_Value" },
            { (int)FieldDefine.SET_CNT_DONE, "Set_Counter_Done" },
            { (int)FieldDefine.OVERFLOW, "Over_Flow" },
            { (int)FieldDefine.UNDERFLOW, "Under_Flow" },
            { (int)FieldDefine.LATCH_Z_VALID, "Latch_Z_Valid" },
            { (int)FieldDefine.LATCH_EXTERNAL_VALID, "Latch_External_Valid" },
            { (int)FieldDefine.A_STSTUS, "Status_of_Input_A" },
            { (int)FieldDefine.B_STATUS, "Status_of_Input_B" },
            { (int)FieldDefine.Z_STATUS, "Status_of_Input_Z" },
            { (int)FieldDefine.L_STATUS, "Status_of_external_Latch" },
            { (int)FieldDefine.LATCH_VALUE, "Latch_Value" },
            { (int)FieldDefine.FREQUENCY, "Frequency_Value" },
            { (int)FieldDefine.COMPARE_OFFSET_DONE, "Set_Position_Compare_Offset_Done" },
            { (int)FieldDefine.COMPARE_ENABLE_DONE, "Enable_Position_Compare_Done" },
            { (int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT_DONE, "Enable_Pulse_Train_Output_Done" },
            { (int)FieldDefine.RESET_LATCH_VALUE_VALID, "Reset_Latch_Value_Valid" },
            { (int)FieldDefine.SET_CNT_VALUE, "Set_Counter_Value" },
            { (int)FieldDefine.SET_CNT, "Set_Counter" },
            { (int)FieldDefine.Z_PIN_ENABLE, "Enable_Z_Pin" },
            { (int)FieldDefine.L_PIN_ENABLE, "Enable_L_Pin" },
            { (int)FieldDefine.Z_PIN_FUNCTION, "Z_Pin_Function" },
            { (int)FieldDefine.L_PIN_FUNCTION, "L_Pin_Function" },
            { (int)FieldDefine.ENABLE_LATCH_Z, "Enable_Latch_Z" },
            { (int)FieldDefine.ENABLE_LATCH_EXTERNAL, "Enable_Latch_External" },
            { (int)FieldDefine.ENABLE_POSITION_COMPARE, "Compare_Enabled" },
            { (int)FieldDefine.SET_COMPARE_DIRECTION, "Set_Compare_Direction" },
            { (int)FieldDefine.SET_COMPARE_OFFSET, "Set_Compare_Offset" },
            { (int)FieldDefine.SET_COMPARE_OFFSET_VALUE, "Set_Compare_Offset_Value" },
            { (int)FieldDefine.ENABLE_RESET_LATCH_VALUE, "Enable_Reset_Latch_Value" },
            { (int)FieldDefine.Z_LATCH_POLARITY, "Z_Latch_Polarity" },
            { (int)FieldDefine.L_LATCH_POLARITY, "L_Latch_Polarity" },
            { (int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT, "Pulse_Train_Output_Enable" },
            { (int)FieldDefine.MODE, "Mode" },
            { (int)FieldDefine.BOUNDARY_ENABLED, "Boundary_Enabled" },
            { (int)FieldDefine.BOUNDARY_VALUE, "Boundary_Value" },
            { (int)FieldDefine.DIGITAL_FILTER, "Digital_Filter" },
            { (int)FieldDefine.FREQ_INPUT, "Frequency_Input" },
            { (int)FieldDefine.REVERSION_OF_ROTATION, "Reversion_of_Rotation" },
            { (int)FieldDefine.COMPARE_SOURCE, "Compare_Source" },
            { (int)FieldDefine.COMPARE_LATCH_POLARITY, "Compare_Latch_Polarity" },
            { (int)FieldDefine.COMPARE_OUTPUT_POLARITY, "Compare_Output_Polarity" },
            { (int)FieldDefine.COMPARE_OUTPUT_WIDTH, "Compare_Output_Width" },
            { (int)FieldDefine.COMPARE_DIRECTION, "Compare_Direction" },
            { (int)FieldDefine.PULSE_TRAIN_POS_WIDTH, "Pulse_Train_Positive_Width" },
            { (int)FieldDefine.PULSE_TRAIN_NEG_WIDTH, "Pulse_Train_Negative_Width" },
            { (int)FieldDefine.PULSE_TRAIN_NUMBER, "Pulse_Train_Number" },
            { (int)FieldDefine.PULSE_GATE_POLARITY, "Pulse_Gate_Polarity" },
        };

        /// <summary>
        /// Per-channel caches of the device configuration, one element per channel, allocated in
        /// InitialPage from GetChannelCount. The Refresh methods fill them from the device. The
        /// selection handler and GetConfigFromDevice read only these caches and never query the
        /// device, so a cache shows what was read at the last refresh.
        /// </summary>
        int[] m_iCntMode = null;
        /// <summary>
        /// Frequency input source per channel, written by RefreshFreqInputSetting.
        /// </summary>
        int[] m_iFreqInput = null;
        /// <summary>
        /// Digital filter per channel, written by RefreshDigitalFilter.
        /// </summary>
        int[] m_iFilter = null;

        /// <summary>
        /// Raw Z pin polarity per channel as the device returns it, not a combo index. The list,
        /// the Z apply handler and the selection update turn it into an index with Array.IndexOf on
        /// the Z pin polarity values.
        /// </summary>
        int[] m_iCntZpinPolarity = null;
        /// <summary>
        /// Raw L pin polarity per channel. RefreshCntLPinSetting maps it with the L pin polarity
        /// enum, while SettingAmaxCnt_ReflashSetting looks it up in the Z pin polarity values.
        /// </summary>
        int[] m_iCntLpinPolarity = null;
        /// <summary>
        /// Z pin enable per channel. GetZpinFunction fills it together with the Z function and
        /// polarity caches in a single call per channel.
        /// </summary>
        bool[] m_bCntZpinEnable = null;
        bool[] m_bCntLpinEnable = null;
        /// <summary>
        /// Z pin function per channel. Its ToString text is shown in the list and sent to the
        /// view's function combo, and its int cast is what GetConfigFromDevice saves.
        /// </summary>
        ExternalPinFunction[] m_CntZpinFunction = null;
        ExternalPinFunction[] m_CntLpinFunction = null;

        /// <summary>
        /// Counter set value per channel, read by GetCntValue. GetConfigFromDevice saves it as
        /// SetValue, and the selection update sends it to both the counter info group and the set
        /// value box.
        /// </summary>
        UInt32[] m_uiCntSetValue = null;
        /// <summary>
        /// Boundary value per channel as read back. The apply handler writes the entered value
        /// first and only afterwards refreshes this cache from the device.
        /// </summary>
        UInt32[] m_uiCntBoundary = null;
        bool[] m_bCntBoundaryEnable = null;

        /// <summary>
        /// Raw reversion of rotation value per channel. RefreshReversionOfRotation is the only
        /// method that writes it.
        /// </summary>
        int[] m_iCntReverseRotation = null;

        /// <summary>
        /// Compare source per channel. RefreshCompareSetting fills all seven compare caches in one
        /// loop. A read error stops at that channel, so the channels after it keep their previous
        /// contents.
        /// </summary>
        int[] m_iCompareSource = null;
        int[] m_iCompareLPinPolarity = null;
        int[] m_iCompareOutputPolarity = null;
        UInt32[] m_uiCompareOutputWidth = null;
        UInt32[] m_uiCompareOffsetValue = null;
        /// <summary>
        /// Device direction flag per channel. True is shown and saved as Reverse and false as
        /// Forward, matching the bool that SetPositionCompareSetting writes.
        /// </summary>
        bool[] m_bCompareDirection = null;
        bool[] m_bCompareEnabled = null;

        /// <summary>
        /// Pulse train output enable as read back. When compare is supported, RefreshOutputData
        /// also writes the process data enable into the same ENABLE_PULSE_TRAIN_OUTPUT column.
        /// </summary>
        bool[] m_bPulseTrainOutputEnable = null;
        /// <summary>
        /// Positive width per channel. GetConfigFromDevice saves it, with the negative width and
        /// pulse count below, into the PulseTrain fields of each channel status.
        /// </summary>
        UInt32[] m_iPulseTrainPosWidth = null;
        UInt32[] m_iPulseTrainNegWidth = null;
        UInt32[] m_iPulseTrainNumber = null;

        /// <summary>
        /// Raw gate polarity per channel. The list, the selection update and the apply handler all
        /// map it through the Z pin polarity enum.
        /// </summary>
        int[] m_iPulseGatePolarity = null;

        /// <summary>
        /// Constractor
        /// </summary>
        public TabAmaxCntPage(ref EcatSystem EcatSystem, int slaveId, IAmaxModuleInfoData infoDataView, ISettingAmaxCNT settingCntView)
        {
            // Stored as given. The ref modifier lets the constructor read the caller's variable,
            // and nothing in this class assigns it back.
            m_eCatSys = EcatSystem;
            // Stored before any lookup, because GetModule just below and the Modbus match and
            // EtherNet/IP offset loops in InitialPage all read m_slaveId.
            m_slaveId = slaveId;
            // The cast assumes GetModule returns a CounterModule for the Counter function bit. Any
            // other type throws InvalidCastException here.
            m_amaxCntModule = (CounterModule)m_eCatSys.GetModule(m_slaveId, FunctionBitMap.CNT);
            m_eCatSys.GetGeneralModule(slaveId, out m_amaxGeneralModule);
            m_infoDataView = infoDataView;
            m_settingCntView = settingCntView;
            // Must run last in the constructor, because it uses the module and both views set just
            // above.
            InitialPage(ref m_amaxCntModule);
        }

        #region Define our enumerations
        /// <summary>
        /// TYPE type specification.
        /// </summary>
        enum FieldDefine
        {
            /// <summary>
            /// Member values are the keys of m_fieldIndexMap and m_fieldNameMap. Inputs run from 0
            /// to 16, so inserting or reordering members shifts the numeric key ranges that both
            /// address routines compare against.
            /// </summary>
            TYPE = 0,
            VALUE,
            SET_CNT_DONE,
            OVERFLOW,
            UNDERFLOW,
            LATCH_Z_VALID,
            LATCH_EXTERNAL_VALID,
            A_STSTUS,
            B_STATUS,
            Z_STATUS,
            L_STATUS,
            LATCH_VALUE,
            FREQUENCY,
            COMPARE_OFFSET_DONE,
            COMPARE_ENABLE_DONE,
            ENABLE_PULSE_TRAIN_OUTPUT_DONE,
            RESET_LATCH_VALUE_VALID,
            /// <summary>
            /// Marker that ends the input group. It has no name in m_fieldNameMap and is never
            /// added as a column.
            /// </summary>
            INPUT_FIELD_MAX_INDEX,

            /// <summary>
            /// The output group starts here at 18 and ends with ENABLE_RESET_LATCH_VALUE at 33. The
            /// Modbus routine treats keys 18 to 34 as output PDO names.
            /// </summary>
            SET_CNT_VALUE,
            SET_CNT,
            Z_PIN_ENABLE,
            L_PIN_ENABLE,
            Z_PIN_FUNCTION,
            L_PIN_FUNCTION,
            ENABLE_LATCH_Z,
            ENABLE_LATCH_EXTERNAL,
            Z_LATCH_POLARITY,
            L_LATCH_POLARITY,
            ENABLE_POSITION_COMPARE,
            SET_COMPARE_DIRECTION,
            SET_COMPARE_OFFSET,
            SET_COMPARE_OFFSET_VALUE,
            ENABLE_PULSE_TRAIN_OUTPUT,
            ENABLE_RESET_LATCH_VALUE,
            /// <summary>
            /// Marker that ends the output group. It is never added as a column either.
            /// </summary>
            OUTPUT_FIELD_MAX_INDEX,

            /// <summary>
            /// Settings from MODE (35) on lie past both address ranges, so neither address routine
            /// looks up a PDO name for them and their address cells stay empty.
            /// </summary>
            MODE,
            BOUNDARY_ENABLED,
            BOUNDARY_VALUE,
            DIGITAL_FILTER,
            FREQ_INPUT,
            REVERSION_OF_ROTATION,
            COMPARE_SOURCE,
            COMPARE_LATCH_POLARITY,
            COMPARE_OUTPUT_POLARITY,
            COMPARE_OUTPUT_WIDTH,
            COMPARE_DIRECTION,
            PULSE_TRAIN_POS_WIDTH,
            PULSE_TRAIN_NEG_WIDTH,
            PULSE_TRAIN_NUMBER,
            PULSE_GATE_POLARITY,
            /// <summary>
            /// Count marker. It is not a real column.
            /// </summary>
            NUM_DATACOLUMN,
        };
        #endregion

        /// <summary>
        /// Allocates the per-channel caches, probes the module capabilities, wires the view events,
        /// builds the column map and tree, and fills the address column. The Init... calls must run
        /// before the column map is built, because they set the capability flags the map depends
        /// on.
        /// </summary>
        private void InitialPage(ref CounterModule CounterModule)
        {
            // Every per-channel array is sized from this count. Any channel index coming from the
            // view must stay below it.
            UInt32 count = CounterModule.GetChannelCount();
            // Arrays are zero-valued until a Refresh method reads the device. With a count of 0
            // they are empty, and the per-channel loops bounded by GetChannelCount run no
            // iterations.
            m_iCntMode = new int[count];
            m_iFreqInput = new int[count];
            m_iFilter = new int[count];

            m_bCntZpinEnable = new bool[count];
            m_bCntLpinEnable = new bool[count];
            m_CntZpinFunction = new ExternalPinFunction[count];
            m_CntLpinFunction = new ExternalPinFunction[count];
            m_iCntZpinPolarity = new int[count];
            m_iCntLpinPolarity = new int[count];

            // These three stay zero unless the boundary or set value refresh has run.
            // GetConfigFromDevice copies the boundary pair only when boundary support is on.
            m_uiCntSetValue = new UInt32[count];
            m_uiCntBoundary = new UInt32[count];
            m_bCntBoundaryEnable = new bool[count];

            m_iCntReverseRotation = new int[count];

            // Seven compare caches. RefreshCompareSetting writes them together, and the selection
            // update and GetConfigFromDevice read them together.
            m_iCompareSource = new int[count];
            m_iCompareLPinPolarity = new int[count];
            m_iCompareOutputPolarity = new int[count];
            m_uiCompareOutputWidth = new UInt32[count];
            m_uiCompareOffsetValue = new UInt32[count];
            m_bCompareDirection = new bool[count];
            m_bCompareEnabled = new bool[count];

            // Pulse train caches. Only RefreshPulseTrainOutputSetting writes them.
            m_bPulseTrainOutputEnable = new bool[count];
            m_iPulseTrainPosWidth = new UInt32[count];
            m_iPulseTrainNegWidth = new UInt32[count];
            m_iPulseTrainNumber = new UInt32[count];

            m_iPulseGatePolarity = new int[count];

            // These calls set the capability flags and show or hide the matching panels.
            InitBasicSettingPannel(CounterModule);
            // None of these four reads a flag set by another, so only their place before the
            // column map matters, not their order among themselves.
            InitLatchResetSettingPannel(CounterModule);
            InitCompareSettingGroupBox(CounterModule);
            InitPulseTrainOutputSettingGroupBox(CounterModule);

            // Handlers are subscribed once per page instance. A second page on the same view would
            // receive every click as well.
            m_settingCntView.ApplyFilterClick += m_settingCntView_ApplyFilterClick;
            // Each handler receives combo indices or raw values from the settings view. It
            // converts indices to device values itself, mostly through a Get...Enum call on the
            // module, so combo order must match enum order.
            m_settingCntView.ApplySetCntModeClick += m_settingCntView_ApplySetCntModeClick;
            m_settingCntView.ApplySetCntValueClick += m_settingCntView_ApplySetCntValueClick;
            m_settingCntView.ApplyCntBoundaryClick += m_settingCntView_ApplyCntBoundaryClick;
            m_settingCntView.ApplyZPinSettingClick += m_settingCntView_ApplyZPinSettingClick;
            m_settingCntView.ApplyLPinSettingClick += m_settingCntView_ApplyLPinSettingClick;
            m_settingCntView.ApplyPulseOutSettingClick += m_settingCntView_ApplyPulseOutSettingClick;
            m_settingCntView.ClearPulseOutSettingClick += m_settingCntView_ClearPulseOutSettingClick;
            m_settingCntView.ApplyPulseGatePolarityClick += m_settingCntView_ApplyPulseGatePolarityClick;
            m_settingCntView.ClearLatchClick += m_settingCntView_ClearLatchClick;
            m_settingCntView.ApplyFreqInputClick += m_settingCntView_ApplyFreqInputClick;
            m_settingCntView.ApplyReverseRotationClick += m_settingCntView_ApplyReverseRotationClick;
            m_settingCntView.ApplyCompareSettingClick += m_settingCntView_ApplyCompareSettingClick;
            m_settingCntView.CompareClearClick += m_settingCntView_CompareClearClick;
            // The selected index from the channel tree arrives in
            // AmaxModuleInfoData_LvChInfo_SelectedIndexChanged. It becomes the channel whose
            // cached values fill the settings view.
            m_infoDataView.CboTreeViewChInfo_SelectedIndexChanged += AmaxModuleInfoData_LvChInfo_SelectedIndexChanged;
            // Column order is the order of the Add calls below. TYPE is always column 0, and MODE
            // and DIGITAL_FILTER are always present. Each key is added only once, because a
            // duplicate Add throws ArgumentException.
            int colIndex = 0;
            // Header texts are collected here in column order and turned into a string array once
            // the map is complete.
            ArrayList subColumnTreeViewHeaderTextList = new ArrayList();
            // TYPE takes column 0 with no capability check, which is why each channel's TYPE cell
            // can be written below without one.
            m_fieldIndexMap.Add((int)FieldDefine.TYPE, colIndex++);
            // Column order follows these Add calls, not FieldDefine values. This block mixes the
            // input keys VALUE to L_STATUS with the output keys SET_CNT_VALUE and SET_CNT.
            if (m_isCounterValueSupported)
            {
                m_fieldIndexMap.Add((int)FieldDefine.VALUE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.SET_CNT_DONE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.OVERFLOW, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.UNDERFLOW, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.A_STSTUS, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.B_STATUS, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.Z_STATUS, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.L_STATUS, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.SET_CNT_VALUE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.SET_CNT, colIndex++);
            }
            // Frequency and its input source are separate Adds. A module with frequency values but
            // a failing input enum gets FREQUENCY without FREQ_INPUT.
            if (m_isFrequencyValueSupported)
                m_fieldIndexMap.Add((int)FieldDefine.FREQUENCY, colIndex++);
            if (m_isFreqInputSrcSupported)
                m_fieldIndexMap.Add((int)FieldDefine.FREQ_INPUT, colIndex++);
            // Z fields precede L fields. With both latches and nothing else optional supported,
            // TYPE is 0, the Z fields take 1 to 5, the L fields 6 to 10, LATCH_VALUE 11, MODE 12
            // and DIGITAL_FILTER 13.
            if (m_isZPinLatchSupported)
            {
                m_fieldIndexMap.Add((int)FieldDefine.LATCH_Z_VALID, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.ENABLE_LATCH_Z, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.Z_PIN_ENABLE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.Z_PIN_FUNCTION, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.Z_LATCH_POLARITY, colIndex++);
            }
            if (m_isLPinLatchSupported)
            {
                m_fieldIndexMap.Add((int)FieldDefine.LATCH_EXTERNAL_VALID, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.ENABLE_LATCH_EXTERNAL, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.L_PIN_ENABLE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.L_PIN_FUNCTION, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.L_LATCH_POLARITY, colIndex++);
            }
            // The latch value column is shared by the Z and L latch, so it exists if either one is
            // supported.
            if (m_isZPinLatchSupported || m_isLPinLatchSupported)
                m_fieldIndexMap.Add((int)FieldDefine.LATCH_VALUE, colIndex++);
            // MODE has no guard, matching RefreshCntMode, which TabSelectedIndexChanged calls
            // without checking any flag.
            m_fieldIndexMap.Add((int)FieldDefine.MODE, colIndex++);
            // Value is added before enable, so the value column sits to the left of the enable
            // column.
            if (m_isCntBoundarySupported)
            {
                m_fieldIndexMap.Add((int)FieldDefine.BOUNDARY_VALUE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.BOUNDARY_ENABLED, colIndex++);
            }
            // The gate polarity column exists only when InitLatchResetSettingPannel enabled the
            // gate, which requires the Z pin to have no function.
            if (m_isPulseGateSupported)
                m_fieldIndexMap.Add((int)FieldDefine.PULSE_GATE_POLARITY, colIndex++);
            if (m_isPulseTrainOutputSupported)
            {
                m_fieldIndexMap.Add((int)FieldDefine.PULSE_TRAIN_POS_WIDTH, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.PULSE_TRAIN_NEG_WIDTH, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.PULSE_TRAIN_NUMBER, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT_DONE, colIndex++);
            }
            // With only compare supported, TYPE is 0, MODE 1, the twelve compare fields 2 to 13,
            // ENABLE_PULSE_TRAIN_OUTPUT 14 and DIGITAL_FILTER 15.
            if (m_isPositionCompareSupported)
            {
                m_fieldIndexMap.Add((int)FieldDefine.ENABLE_POSITION_COMPARE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.COMPARE_SOURCE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.COMPARE_LATCH_POLARITY, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.COMPARE_OUTPUT_POLARITY, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.COMPARE_OUTPUT_WIDTH, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.COMPARE_DIRECTION, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.SET_COMPARE_OFFSET, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.SET_COMPARE_DIRECTION, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.SET_COMPARE_OFFSET_VALUE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.RESET_LATCH_VALUE_VALID, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.COMPARE_OFFSET_DONE, colIndex++);
                m_fieldIndexMap.Add((int)FieldDefine.COMPARE_ENABLE_DONE, colIndex++);
                // ENABLE_PULSE_TRAIN_OUTPUT is also added by the pulse-train block. If both
                // features are supported, the column added there is shared.
                if (!m_isPulseTrainOutputSupported)
                    m_fieldIndexMap.Add((int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT, colIndex++);
            }
            if (m_isReversionOfRotationSupported)
            {
                m_fieldIndexMap.Add((int)FieldDefine.REVERSION_OF_ROTATION, colIndex++);
            }
            // DIGITAL_FILTER is added last without a guard, so its index is one less than the
            // column count.
            m_fieldIndexMap.Add((int)FieldDefine.DIGITAL_FILTER, colIndex++);

            string[] subColumnTreeViewHeaderText;
            // Builds the header list in column order. This relies on Dictionary<int,int>
            // enumerating in insertion order, which holds because entries are only ever added and
            // never removed.
            foreach (KeyValuePair<int, int> item in m_fieldIndexMap)
            {
                // A key without a header name would throw KeyNotFoundException here, which is why
                // the Add calls above use named fields only.
                subColumnTreeViewHeaderTextList.Add(m_fieldNameMap[item.Key]);
            }

            // ToArray(typeof(string)) requires string elements, which holds because only header
            // texts were added to the list.
            subColumnTreeViewHeaderText = (string[])subColumnTreeViewHeaderTextList.ToArray(typeof(string));

            // Tree repainting is paused until the EndUpdate near the end of this method, which
            // covers node creation and all the address cell writes.
            m_infoDataView.DataListTreeView.BeginUpdate();
            // Creates one root node per channel, named "Ch0", "Ch1" and so on. The node index is
            // the channel index used by SelectedRootNodeIndex.
            for (int i = 0; i < CounterModule.GetChannelCount(); i++)
            {
                // Each channel node gets the same header list, so an index from m_fieldIndexMap
                // addresses the same field in every channel.
                m_infoDataView.InitColumnTreeViewNode("Ch" + i, subColumnTreeViewHeaderText);
            }

            // Column 1 of each channel tree holds the data, and column 2 or 3 holds addresses.
            const int dataColumnIdx = 1;
            for (int i = 0; i < count; i++)
            {
                // Each channel's TYPE cell in the data column shows the text of
                // FunctionBitMap.CNT.
                m_infoDataView.UpdateColumnTreeViewNode(i, dataColumnIdx, m_fieldIndexMap[(int)FieldDefine.TYPE], FunctionBitMap.CNT.ToString());
            }
            // On the AMAX_5070 the address columns show Modbus addresses: column 2 for the 4x
            // table and column 3 for the 0x table.
            if ((int)m_eCatSys.AdamDeviceType == (int)Advantech.Adam.AdamType.Amax5070)
            {
                // One list variable serves both tables. Each GetModbusTable call replaces it
                // through its out parameter before it is passed on.
                List<SlaveModbusTable> tmpModbusConfigList;
                m_eCatSys.GetModbusTable4x(out tmpModbusConfigList);
                // Fills column 2 from the 4x table for each mapped field that has a PDO entry name
                // on the channel.
                AddModbusAddressToColumnTree(CounterModule, tmpModbusConfigList, 2, (int)CounterModule.GetChannelCount());
                m_eCatSys.GetModbusTable0x(out tmpModbusConfigList);
                // Same fill into column 3 from the 0x table.
                AddModbusAddressToColumnTree(CounterModule, tmpModbusConfigList, 3, (int)CounterModule.GetChannelCount());
            }
            else
            {
                // Otherwise EtherNet/IP offsets go into column 2. This happens only when the
                // mapping mode query succeeds and returns 0. For any other mode, or a failed
                // query, the address column stays empty.
                int addressMappingMode = 0;
                // A false return skips the block whatever value addressMappingMode holds.
                bool ret = m_eCatSys.Amax5072GetMappingMode(ref addressMappingMode);
                if ((ret == true) && addressMappingMode == 0)
                {
                    const int infoColumnIdx = 2;

                    // These fixed limits decide which field keys are looked up as input or output
                    // PDO entries in this branch. They are compared against FieldDefine values, so
                    // they must be kept in step with that enum.
                    const int INPUT_FIELD_LAST_KEY = 12;
                    const int OUTPUT_FIELD_LAST_KEY = 25;

                    // Sub-device whose PDO object dictionary is searched by entry name below.
                    EcatSubDevice ecat = m_eCatSys.GetEcatSubDevice(m_slaveId);

                    // Byte offset of this sub-device inside the input image. It is the local input
                    // block plus the input PDO sizes of all sub-devices with a lower index. For
                    // example, a local block of 8 bytes followed by two earlier sub-devices of 4
                    // and 6 bytes gives 18.
                    int totalInputSize = 0;
                    // Marshal.SizeOf gives the unmanaged size of the local input struct, which
                    // this sum places ahead of all the sub-devices.
                    totalInputSize += Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalInput));
                    // For sub-device 0 this loop runs zero times, and the offset is the local
                    // block alone.
                    for (int i = 0; i < m_slaveId; i++)
                    {
                        totalInputSize += m_eCatSys.GetEcatSubDevice(i).Pdo.GetInputSize();
                    }

                    // Same sum for the output image, using the output PDO sizes and the local
                    // output block.
                    int totalOutputSize = 0;
                    totalOutputSize += Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalOutput));
                    // For m_slaveId 3, sub-devices 0, 1 and 2 add their output sizes to the local
                    // output block.
                    for (int i = 0; i < m_slaveId; i++)
                    {
                        totalOutputSize += m_eCatSys.GetEcatSubDevice(i).Pdo.GetOutputSize();
                    }


                    // The work grows with channels times mapped fields. Fields outside both key
                    // ranges are passed over because pdoName stays null.
                    for (int i = 0; i < count; i++)
                    {
                        foreach (KeyValuePair<int, int> item in m_fieldIndexMap)
                        {
                            string pdoName = null;
                            // Keys 0 to 12, TYPE through FREQUENCY, are looked up as input names,
                            // and keys 13 to 25 as output names. VALUE (1) is an input lookup,
                            // SET_CNT (19) an output lookup, and MODE (35) gets no lookup.
                            if (item.Key <= INPUT_FIELD_LAST_KEY)
                            {
                                // Takes the header text and the channel number. A null result
                                // leaves this field's address cell empty.
                                pdoName = CounterModule.GetInputPdoEntryName(m_fieldNameMap[item.Key], i);
                            }
                            else if (item.Key <= OUTPUT_FIELD_LAST_KEY)
                            {
                                pdoName = CounterModule.GetOutputPdoEntryName(m_fieldNameMap[item.Key], i);
                            }

                            if (pdoName != null)
                            {
                                // The name is tried in the input PDO first and then in the output
                                // PDO. The first match sets the title and base offset. A name
                                // found in neither leaves the cell empty.
                                EcatOdEntry odEntry = ecat.Pdo.GetInPdoOdEntry(pdoName);
                                if (odEntry != null)
                                {
                                    // The cell text is built from the sub-device's input image
                                    // offset, the entry's bit offset and bit size, and the input
                                    // title.
                                    string ethernetIpAddr = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(totalInputSize, odEntry.BitOffs, odEntry.BitSize, Amax5072HelperFunc.EthernetIpInputTitle);
                                    m_infoDataView.UpdateColumnTreeViewNode(i, infoColumnIdx, m_fieldIndexMap[item.Key], ethernetIpAddr);
                                    // Moves on to the next field, so an input match is not
                                    // followed by an output lookup for the same name.
                                    continue;
                                }

                                odEntry = ecat.Pdo.GetOutPdoOdEntry(pdoName);
                                if (odEntry != null)
                                {
                                    // Same build against the output image offset, with the output
                                    // title.
                                    string ethernetIpAddr = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(totalOutputSize, odEntry.BitOffs, odEntry.BitSize, Amax5072HelperFunc.EthernetIpOutputTitle);
                                    m_infoDataView.UpdateColumnTreeViewNode(i, infoColumnIdx, m_fieldIndexMap[item.Key], ethernetIpAddr);
                                    continue;
                                }
                            }
                        }
                    }
                }
            }

            // Ends the batch started before the node loop, so the tree repaints once for all
            // changes.
            m_infoDataView.DataListTreeView.EndUpdate();
            m_infoDataView.AdjustListViewColumns();
            m_infoDataView.SetDockingModeFill();
        }

        /// <summary>
        /// Applies the Z-pin-as-gate polarity to the selected channel, or to all channels. The
        /// combo index is turned into a device value through the Z pin polarity enum, so the gate
        /// combo must list the same items in the same order.
        /// </summary>
        private void m_settingCntView_ApplyPulseGatePolarityClick(int pulseGatePolarityIdx, bool i_bApplyAll)
        {
            // When apply-all meets a channel count of 0, ret keeps AmaxSuccess and the handler
            // refreshes as if the write had succeeded.
            AmaxErr ret = AmaxErr.AmaxSuccess;

            // Without a selected channel, a single-channel apply has no target. The check comes
            // before the timer is stopped, so returning here leaves the timer as it was.
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            // The periodic refresh is paused for the whole apply, so device reads do not
            // interleave with these writes. Every path after this point must reach the re-enable
            // at the end.
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            try
            {
                // Read inside the try, so a failure here shows the generic invalid-setting
                // message.
                uint count = m_amaxCntModule.GetChannelCount();
                //自動產生列舉陣列
                string[] pulseGatePolarityStr;
                int[] pulseGatePolarity;
                // The gate combo was filled from this enum's names in InitLatchResetSettingPannel,
                // so pulseGatePolarityIdx 1 writes pulseGatePolarity[1].
                m_amaxCntModule.GetZPinPolarityEnum(out pulseGatePolarityStr, out pulseGatePolarity);

                if (i_bApplyAll == true)
                {
                    // Apply-all stops at the first failing channel. Earlier channels keep the new
                    // value and later ones keep the old value.
                    for (int i = 0; i < count; i++)
                    {
                        // An index outside the enum array throws IndexOutOfRangeException, which
                        // the catch turns into the invalid-setting message.
                        ret = m_amaxCntModule.SetZPinAsGatePolarity(i, pulseGatePolarity[pulseGatePolarityIdx]);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    // The selected tree root index is used directly as the channel number.
                    ret = m_amaxCntModule.SetZPinAsGatePolarity(m_infoDataView.SelectedRootNodeIndex, pulseGatePolarity[pulseGatePolarityIdx]);
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    // On success the whole gate column is re-read from the device instead of being
                    // set from the value just written.
                    RefreshPulseGateSetting();
                }
                else
                {
                    // The dialog text is built from the action name and the returned code.
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Pulse Output Gate Setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }
            catch
            {
                // Catches exceptions from the enum lookup, the index and the module calls. The
                // Refresh method catches its own exceptions.
                ShowMesageByMessageBox(true, "Error", "Invalid Pulse Output Gate Setting!");
            }

            // Reached after success, failure and a caught exception alike, because the catch does
            // not rethrow.
            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Clears the pulse train output of the selected channel or of all channels. The timer is
        /// paused first, so the no-selection path also pauses and re-enables it.
        /// </summary>
        private void m_settingCntView_ClearPulseOutSettingClick(bool i_bApplyAll)
        {
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            // bRet serves first as the selection check and then as the device result, so a missing
            // selection skips both the clear and the error dialog.
            bool bRet = true;
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bRet = false;
            }

            if (bRet)
            {
                uint count = m_amaxCntModule.GetChannelCount();

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // ClearPulseTrainOutput returns bool rather than AmaxErr, so the failure
                        // dialog carries fixed text without an error code.
                        bRet = m_amaxCntModule.ClearPulseTrainOutput(i);
                        if (!bRet)
                            break;
                    }
                }
                else
                {
                    int selChannel = m_infoDataView.SelectedRootNodeIndex;
                    // Clears the selected channel only.
                    bRet = m_amaxCntModule.ClearPulseTrainOutput(selChannel);
                }

                if (bRet)
                {
                    // Re-reads the pulse-train settings of each channel, so the list also reflects
                    // channels that were not cleared.
                    RefreshPulseTrainOutputSetting();
                }
                else
                {
                    ShowMesageByMessageBox(true, "Error", "Clear Pulse Train Output Setting Failed!");
                }
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Applies enable, widths and pulse count to the selected channel or to all channels. The
        /// int arguments are cast to UInt32, so a negative value wraps. For example, -1 becomes
        /// 4294967295.
        /// </summary>
        private void m_settingCntView_ApplyPulseOutSettingClick(bool isEnable, int pulseTrainPosiWidth, int pulseTrainNegaWidth, int pulseTrainNumber, bool i_bApplyAll)
        {
            // An empty selection without apply-all ends here, before any device access or timer
            // change.
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            AmaxErr ret = AmaxErr.AmaxSuccess;
            try
            {
                uint count = m_amaxCntModule.GetChannelCount();

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each channel runs its own disable, write and enable chain. With two
                        // channels and a failure on channel 1, channel 0 is fully set and channel
                        // 1 stops partway through its chain.
                        ret = SetPulseTrainOutputSettings(i, isEnable, pulseTrainPosiWidth, pulseTrainNegaWidth, pulseTrainNumber);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    ret = SetPulseTrainOutputSettings(m_infoDataView.SelectedRootNodeIndex, isEnable, pulseTrainPosiWidth, pulseTrainNegaWidth, pulseTrainNumber);
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    // Re-reads each pulse-train field, so the list shows what the device holds
                    // rather than what was typed.
                    RefreshPulseTrainOutputSetting();
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Pulse Train Output Setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }
            catch
            {
                // Reached when GetChannelCount or SetPulseTrainOutputSettings throws.
                ShowMesageByMessageBox(true, "Error", "Invalid Pulse Train Output Setting!");
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Order matters here. Output is disabled first, then the widths and count are written, and
        /// output is re-enabled only if asked. A failure at any step stops the chain and leaves the
        /// output disabled.
        /// </summary>
        private AmaxErr SetPulseTrainOutputSettings(int ch, bool isEnable, int pulseTrainPosiWidth, int pulseTrainNegaWidth, int pulseTrainNumber)
        {
            // Each call replaces ret, so the result is the first failing code or the result of the
            // last call made.
            AmaxErr ret = AmaxErr.AmaxSuccess;
            ret = m_amaxCntModule.SetPulseTrainOutputEnable(ch, false);
            if (ret == AmaxErr.AmaxSuccess)
            {
                // The int is reinterpreted as UInt32 in the default unchecked context, so a width
                // of 500 passes as 500.
                ret = m_amaxCntModule.SetPulseTrainOutputPosWidth(ch, (UInt32)pulseTrainPosiWidth);
                if (ret == AmaxErr.AmaxSuccess)
                {
                    ret = m_amaxCntModule.SetPulseTrainOutputNegWidth(ch, (UInt32)pulseTrainNegaWidth);
                    if (ret == AmaxErr.AmaxSuccess)
                    {
                        // The pulse count is the last field written before the optional enable.
                        ret = m_amaxCntModule.SetPulseTrainOutputNumber(ch, (UInt32)pulseTrainNumber);
                        if (ret == AmaxErr.AmaxSuccess)
                        {
                            // With isEnable false the output stays disabled, and ret keeps the
                            // result of the pulse count write.
                            if (isEnable)
                                ret = m_amaxCntModule.SetPulseTrainOutputEnable(ch, true);
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Clears the position compare setting of the selected channel or of all channels, then
        /// re-reads the compare cache on success.
        /// </summary>
        private void m_settingCntView_CompareClearClick(bool i_bApplyAll)
        {
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            // As in the pulse clear handler, bRet carries both the selection result and the device
            // result.
            bool bRet = true;
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                bRet = false;
            }

            if (bRet)
            {
                uint count = m_amaxCntModule.GetChannelCount();

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // ClearCompare returns bool, so a failure yields fixed text with no error
                        // code.
                        bRet = m_amaxCntModule.ClearCompare(i);
                        if (!bRet)
                            break;
                    }
                }
                else
                {
                    int selChannel = m_infoDataView.SelectedRootNodeIndex;
                    bRet = m_amaxCntModule.ClearCompare(selChannel);
                }

                if (bRet)
                {
                    // Reads back all seven compare fields of each channel, not just the cleared
                    // one.
                    RefreshCompareSetting();
                }
                else
                {
                    ShowMesageByMessageBox(true, "Error", "Clear Compare Setting Failed!");
                }
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Applies every position compare field to the selected channel or to all channels. iDirIdx
        /// is cast straight to CompareDirection, so 0 means Forward and 1 means Reverse.
        /// </summary>
        private void m_settingCntView_ApplyCompareSettingClick(bool isEnable, int iSrcIdx, int iLatchPolarityIdx, int outPolarityIdx, UInt32 iWidth, int iDirIdx, UInt32 iOffset, bool i_bApplyAll)
        {
            // A missing selection ends the handler before the timer is paused.
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            AmaxErr ret = AmaxErr.AmaxSuccess;
            try
            {
                uint count = m_amaxCntModule.GetChannelCount();

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // The cast does no range check. An iDirIdx of 2 gives an unnamed
                        // CompareDirection value, which SetPositionCompareSetting treats as not
                        // Reverse, so false is written.
                        ret = SetPositionCompareSetting(isEnable, i, iSrcIdx, iLatchPolarityIdx, outPolarityIdx, iWidth, (CompareDirection)iDirIdx, iOffset);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    ret = SetPositionCompareSetting(isEnable, m_infoDataView.SelectedRootNodeIndex, iSrcIdx, iLatchPolarityIdx, outPolarityIdx, iWidth, (CompareDirection)iDirIdx, iOffset);
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    // Refreshes the compare columns from the device after the writes.
                    RefreshCompareSetting();
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Compare Setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }
            catch
            {
                // Also catches the IndexOutOfRangeException that SetPositionCompareSetting raises
                // for a bad combo index.
                ShowMesageByMessageBox(true, "Error", "Invalid Compare Setting!");
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Compare is disabled before any field is written, and it is re-enabled only after every
        /// write has succeeded and enable is true. Any error leaves compare disabled. The combo
        /// indices are mapped to device values through the module enums, and an out-of-range index
        /// throws IndexOutOfRangeException.
        /// </summary>
        private AmaxErr SetPositionCompareSetting(bool enable, int ch, int iSrcIdx, int iLatchPolarityIdx, int outPolarityIdx, UInt32 iWidth,  CompareDirection iDirIdx, UInt32 iOffset)
        {
            // Source and value are reused out targets. Each enum call below replaces both before
            // its index lookup.
            string[] Source;
            int[] value;
            AmaxErr ret = m_amaxCntModule.SetPositionCompareEnable(ch, false);
            if (ret == AmaxErr.AmaxSuccess)
            {
                // The combo index selects an element of the value array. With source values {3,
                // 5}, an iSrcIdx of 1 writes 5.
                m_amaxCntModule.GetPositionCompareSourceSelectEnum(out Source, out value);
                ret = m_amaxCntModule.SetPositionCompareSourceSelect(ch, value[iSrcIdx]);
                if (ret == AmaxErr.AmaxSuccess)
                {
                    m_amaxCntModule.GetPositionCompareLatchPolarityEnum(out Source, out value);
                    // Latch polarity uses the same index-to-value mapping through its own enum.
                    ret = m_amaxCntModule.SetPositionCompareLatchPolarity(ch, value[iLatchPolarityIdx]);
                    if (ret == AmaxErr.AmaxSuccess)
                    {
                        m_amaxCntModule.GetPositionCompareOutputPolarityEnum(out Source, out value);
                        ret = m_amaxCntModule.SetPositionCompareOutputPolarity(ch, value[outPolarityIdx]);
                        if (ret == AmaxErr.AmaxSuccess)
                        {
                            // Width is a raw UInt32 and is written without any enum mapping.
                            ret = m_amaxCntModule.SetPositionCompareOutputWidth(ch, iWidth);
                            if (ret == AmaxErr.AmaxSuccess)
                            {
                                // The device takes direction as a bool, where true means Reverse.
                                // This matches how RefreshCompareSetting reads it back.
                                bool dirValue = iDirIdx == CompareDirection.Reverse;
                                // Offset and direction go to the device in one call.
                                ret = m_amaxCntModule.SetCompareOffsetValue(ch, iOffset, dirValue);

                                if (ret == AmaxErr.AmaxSuccess)
                                {
                                    if (enable)
                                        ret = m_amaxCntModule.SetPositionCompareEnable(ch, true);
                                }
                            }
                        }
                    }
                }
            }
            // Returns the first failing code, or the result of the final write when all succeed.
            return ret;
        }

        /// <summary>
        /// Applies reversion of rotation through the module enum. A bad index lands in the catch.
        /// </summary>
        private void m_settingCntView_ApplyReverseRotationClick(int iReverseRotationIdx, bool i_bApplyAll)
        {
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            // Stays AmaxSuccess when apply-all meets zero channels.
            AmaxErr ret = AmaxErr.AmaxSuccess;

            try
            {
                uint count = m_amaxCntModule.GetChannelCount();
                //自動產生列舉陣列
                string[] reverseRotationStr;
                int[] reverseRotation;
                // The reversion combo was filled from this enum's names, so iReverseRotationIdx
                // indexes reverseRotation directly.
                m_amaxCntModule.GetReversionOfRotationEnum(out reverseRotationStr, out reverseRotation);

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Apply-all stops at the first failing channel, and earlier channels keep
                        // the new value.
                        ret = m_amaxCntModule.SetReversionOfRotation(i, reverseRotation[iReverseRotationIdx]);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    ret = m_amaxCntModule.SetReversionOfRotation(m_infoDataView.SelectedRootNodeIndex, reverseRotation[iReverseRotationIdx]);
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    // Re-reads reversion for each channel and shows its enum names.
                    RefreshReversionOfRotation();
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Reversion Of Rotation Setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }
            catch
            {
                ShowMesageByMessageBox(true, "Error", "Invalid Reversion Of Rotation Setting!");
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Applies the frequency measure input source through the module enum.
        /// </summary>
        private void m_settingCntView_ApplyFreqInputClick(int freqInputIdx, bool i_bApplyAll)
        {
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            AmaxErr ret = AmaxErr.AmaxSuccess;

            try
            {
                // Inside the try, so a failure here gets the generic message.
                uint count = m_amaxCntModule.GetChannelCount();

                string[] freqInputStr;
                int[] freqInput;
                // The frequency input combo was filled from this enum in InitBasicSettingPannel,
                // so freqInputIdx indexes freqInput directly.
                m_amaxCntModule.GetFreqMeasureInputEnum(out freqInputStr, out freqInput);

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // On a failure at channel i, the channels before i keep the new source.
                        ret = m_amaxCntModule.SetFreqMeasureInput(i, freqInput[freqInputIdx]);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    ret = m_amaxCntModule.SetFreqMeasureInput(m_infoDataView.SelectedRootNodeIndex, freqInput[freqInputIdx]);
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    // Re-reads the source of each channel and maps it to enum names for the
                    // FREQ_INPUT column.
                    RefreshFreqInputSetting();
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Frequency Input Setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }
            catch
            {
                // Reached on an out-of-range index or an exception from the module.
                ShowMesageByMessageBox(true, "Error", "Invalid Frequency Input Setting!");
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Fills the mode and filter combos, and probes the boundary, counter value, frequency
        /// input and reversion capabilities.
        /// </summary>
        private void InitBasicSettingPannel(CounterModule CounterModule)
        {
            string[] enumString;
            int[] enumValue;
            // Mode and filter names fill their combos in enum order. That lets the mode and filter
            // handlers map a combo index straight into the value array.
            CounterModule.GetCntModeEnum(out enumString, out enumValue);

            m_settingCntView.SetCntModeComboBox(enumString);
            CounterModule.GetInputFilterEnum(out enumString, out enumValue);
            m_settingCntView.SetDigitalFilterComboBox(enumString);
            // Only the probe's return code matters. The enable value read into this local is
            // discarded.
            bool CntBoundaryEnable = false;
            // Boundary support is detected by reading channel 0. Any error code counts as
            // unsupported, and so does a module with no channels.
            if (CounterModule.GetCntBoundaryEnable(0, ref CntBoundaryEnable) == AmaxErr.AmaxSuccess)
            {
                m_isCntBoundarySupported = true;
                m_settingCntView.SetCounterBoundaryVisable(true);
            }
            else
            {
                m_settingCntView.SetCounterBoundaryVisable(false);
            }

            // Counter value visibility is only switched on here. When the feature is unsupported,
            // the view keeps the visibility it already had.
            m_isCounterValueSupported = CounterModule.IsCounterValueSupported();
            if(m_isCounterValueSupported)
            {
                m_settingCntView.SetCounterValueVisable(true);
            }
            
            // Frequency value support shows no panel of its own. It only allows the input source
            // probe below.
            m_isFrequencyValueSupported = CounterModule.IsFrequencyValueSupported();
            if (m_isFrequencyValueSupported)
            {
                // The input source is offered only when frequency values are supported and the
                // enum query returns true.
                if (CounterModule.GetFreqMeasureInputEnum(out enumString, out enumValue))
                {
                    m_isFreqInputSrcSupported = true;
                    m_settingCntView.SetFrequencyInputVisable(true, enumString);
                }
            }

            // Probed for each module, independent of the frequency flags.
            if(CounterModule.GetReversionOfRotationEnum(out enumString, out enumValue))
            {
                m_isReversionOfRotationSupported = true;
                m_settingCntView.SetReverionOfRotationVisable(true);
                m_settingCntView.SetReverionOfRotationComboBox(enumString);
            }
        }

        /// <summary>
        /// Compare combos are filled only when compare is supported. Otherwise null lists are
        /// passed together with a false visibility flag.
        /// </summary>
        private void InitCompareSettingGroupBox(CounterModule CounterModule)
        {
            int[] value;

            // The name lists start null, so an unsupported module passes null lists to the view.
            string[] Source = null;
            string[] LatchPolarity = null;
            string[] OutPolarity = null;
            string[] Direction = null;

            if (CounterModule.IsPositionCompareSupported())
            {
                m_isPositionCompareSupported = true;
                // Only the names are kept. value is overwritten by each call and not used here.
                CounterModule.GetPositionCompareSourceSelectEnum(out Source, out value);
                CounterModule.GetPositionCompareLatchPolarityEnum(out LatchPolarity, out value);
                CounterModule.GetPositionCompareOutputPolarityEnum(out OutPolarity, out value);
                // Direction names come from the local enum, so the combo lists Forward then
                // Reverse, matching the index cast in the apply handler.
                Direction = Enum.GetNames(typeof(CompareDirection));
            }

            // One call sets both the visibility and the combo contents.
            m_settingCntView.SetCompareOutSettingVisable(m_isPositionCompareSupported, Source, LatchPolarity, OutPolarity, Direction);
        }

        /// <summary>
        /// Records pulse train support and shows or hides the pulse train group to match. The flag
        /// later adds the width, count and enable columns and gates their refresh, selection update
        /// and saving.
        /// </summary>
        private void InitPulseTrainOutputSettingGroupBox(CounterModule CounterModule)
        {
            if (CounterModule.IsPulseTrainSupported())
            {
                m_isPulseTrainOutputSupported = true;
            }

            m_settingCntView.SetPulseTrainOutputVisable(m_isPulseTrainOutputSupported);
        }

        /// <summary>
        /// Builds the Z and L pin function lists from the latch and reset capabilities. Both pins
        /// share the Z pin polarity items.
        /// </summary>
        private void InitLatchResetSettingPannel(CounterModule CounterModule)
        {
            string[] enumString;
            int[] enumValue;

            // One polarity list from the Z pin enum fills the Z, L and gate polarity combos.
            CounterModule.GetZPinPolarityEnum(out enumString, out enumValue);

            ArrayList zpinFunctionList = new ArrayList();
            ArrayList lpinFunctionList = new ArrayList();

            // The function lists hold supported functions only. A pin with latch only offers
            // Latch_Counter, and a pin with both offers Latch_Counter then Reset_Counter.
            m_isZPinLatchSupported = CounterModule.IsZPinLatchSupported();
            if (m_isZPinLatchSupported)
                zpinFunctionList.Add(ExternalPinFunction.Latch_Counter.ToString());
            m_isZPinResetSupported = CounterModule.IsZPinResetSupported();
            if (m_isZPinResetSupported)
                zpinFunctionList.Add(ExternalPinFunction.Reset_Counter.ToString());
            // The L pin probes mirror the Z pin probes but feed lpinFunctionList.
            m_isLPinLatchSupported = CounterModule.IsLPinLatchSupported();
            if (m_isLPinLatchSupported)
                lpinFunctionList.Add(ExternalPinFunction.Latch_Counter.ToString());
            m_isLPinResetSupported = CounterModule.IsLPinResetSupported();
            if (m_isLPinResetSupported)
                lpinFunctionList.Add(ExternalPinFunction.Reset_Counter.ToString());
            

            // The pulse gate and the Z pin functions are exclusive. With any Z function the gate
            // panel stays hidden and m_isPulseGateSupported stays false, even if the module
            // supports a gate.
            bool bExternalPinSupported = false;
            // Any Z pin function takes this branch, so IsPulseGateSupported is not asked and the
            // gate flag stays false.
            if (zpinFunctionList.Count != 0)
            {
                string[] zFunctionStringList = (string[])zpinFunctionList.ToArray(typeof(string));

                m_settingCntView.SetZpinPolarityComboBox(enumString);
                m_settingCntView.SetZpinFunctionComboBox(zFunctionStringList);
                m_settingCntView.SetZpinFunctionVisable(true);
                bExternalPinSupported = true;

                m_settingCntView.SetPulseGatePanelVisable(false);
                // The gate combo is still filled while its panel is hidden.
                m_settingCntView.SetPulseGateComboBox(enumString);
            }
            else if(CounterModule.IsPulseGateSupported())
            {
                m_isPulseGateSupported = true;
                m_settingCntView.SetPulseGatePanelVisable(true);
                m_settingCntView.SetPulseGateComboBox(enumString);
            }

            // L pin panel setup does not depend on the gate decision above.
            if (lpinFunctionList.Count != 0)
            {
                string[] lFunctionStringList = (string[])lpinFunctionList.ToArray(typeof(string));

                m_settingCntView.SetLpinPolarityComboBox(enumString);
                m_settingCntView.SetLpinFunctionComboBox(lFunctionStringList);
                m_settingCntView.SetLpinFunctionVisable(true);
                bExternalPinSupported = true;
            }

            // The external pin group is shown when either pin has at least one function.
            m_settingCntView.SetExternalPinSettingVisable(bExternalPinSupported);
        }

        /// <summary>
        /// Writes Modbus addresses into column dataColumnIdx. Only the sub-device whose id matches
        /// is used. With no match, or with a null info array, nothing is written.
        /// </summary>
        private void AddModbusAddressToColumnTree(CounterModule CounterModule, List<SlaveModbusTable> modbusTableList, int dataColumnIdx, int channelCnt)
        {
            // Keys up to 17 are looked up as input entry names and keys 18 to 34 as output names.
            // With these bounds FREQUENCY (12) is an input lookup, SET_CNT (19) an output lookup,
            // and MODE (35) is skipped.
            const int INPUT_FIELD_MAX_INDEX = (int)FieldDefine.INPUT_FIELD_MAX_INDEX;
            const int OUTPUT_FIELD_MAX_INDEX = (int)FieldDefine.OUTPUT_FIELD_MAX_INDEX;
            //取出該子站的ModbusTable
            SlaveModbusTable curSubDevModbus = new SlaveModbusTable();
            // The last matching entry wins if ids repeat.
            foreach (var item in modbusTableList)
            {
                // Matches on SubDeviceId against this page's index.
                if (item.SubDeviceId == m_slaveId)
                {
                    curSubDevModbus = item;
                }

            }

            if (curSubDevModbus.ModbusInfoArray != null)
            {
                string modbusAddrStr;
                // The caller passes the module channel count, so each channel node gets its
                // addresses.
                for (int i = 0; i < channelCnt; i++)
                {
                    foreach (var item in m_fieldIndexMap)
                    {
                        //input+output pdo
                        string pdoName = null;
                        if (item.Key <= INPUT_FIELD_MAX_INDEX)
                        {
                            pdoName = CounterModule.GetInputPdoEntryName(m_fieldNameMap[item.Key], i);
                        }
                        else if (item.Key <= OUTPUT_FIELD_MAX_INDEX)
                        {
                            pdoName = CounterModule.GetOutputPdoEntryName(m_fieldNameMap[item.Key], i);
                        }
                        if (pdoName != null)
                        {
                            // GetModbusAddress takes the table by ref and returns the address text
                            // for the PDO entry name.
                            modbusAddrStr = ModbusTableGenerator.GetModbusAddress(ref curSubDevModbus, pdoName);
                            m_infoDataView.UpdateColumnTreeViewNode(i, dataColumnIdx, m_fieldIndexMap[item.Key], modbusAddrStr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the host. If no handler is attached the message is dropped.
        /// </summary>
        private void ShowMesageByMessageBox(bool isError, string title, string szMsg)
        {
            // Prompts and errors both go through here, and the host decides how they are shown.
            if (ShowErrorMessage != null)
                ShowErrorMessage(isError, title, szMsg);
        }

        /// <summary>
        /// Clears the latch valid state. Unlike the other apply handlers, it refreshes nothing on
        /// success.
        /// </summary>
        private void m_settingCntView_ClearLatchClick(bool i_bApplyAll)
        {
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            // Starts true, so apply-all over zero channels counts as success and shows no error.
            bool ret = true;
            uint count = m_amaxCntModule.GetChannelCount();

            if (i_bApplyAll == true)
            {
                for (int i = 0; i < count; i++)
                {
                    // ClearLatch returns bool, so the failure dialog has fixed text.
                    ret = m_amaxCntModule.ClearLatch(i);
                    if (!ret)
                        break;
                }
            }
            else
            {
                int selChannel = m_infoDataView.SelectedRootNodeIndex;
                ret = m_amaxCntModule.ClearLatch(selChannel);
            }

            // No refresh follows. The latch valid columns change when RefreshInputData next reads
            // process data.
            if (!ret)
            {
                ShowMesageByMessageBox(true, "Error","Failed to Clear Latch Vaild State");
            }
            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// function must be the exact name of an ExternalPinFunction member, such as "Latch" or
        /// "Reset". Any other text makes Enum.Parse throw ArgumentException, and no catch guards
        /// the callers.
        /// </summary>
        AmaxErr ApplyZPinFunction(int channel, bool Enable, int polarityId, String function)
        {
            // Enum.Parse is case-sensitive in this overload. The Z function combo is filled with
            // ExternalPinFunction ToString text, so an entry such as Latch_Counter passed back by
            // the view parses to the same member.
            ExternalPinFunction zFunction = (ExternalPinFunction)Enum.Parse(typeof(ExternalPinFunction), function);
            // Enable, function and polarity go to the device in one call.
            return m_amaxCntModule.SetZpinFunction(channel, Enable, zFunction, polarityId);
        }

        /// <summary>
        /// Same exact-name parse as ApplyZPinFunction, followed by a single write of the L pin
        /// enable, function and polarity.
        /// </summary>
        AmaxErr ApplyLPinFunction(int channel, bool Enable, int polarityId, String function)
        {
            ExternalPinFunction zFunction = (ExternalPinFunction)Enum.Parse(typeof(ExternalPinFunction), function);
            return m_amaxCntModule.SetLpinFunction(channel, Enable, zFunction, polarityId);
        }

        /// <summary>
        /// Applies the Z pin enable, polarity and function, then re-reads all Z pin settings and
        /// pushes the selected channel's values back to the view.
        /// </summary>
        private void m_settingCntView_ApplyZPinSettingClick(bool bZpinEnable, int iZpinLatchPolarityIdx, string iZpinFunctionStr, bool i_bApplyAll)
        {
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            AmaxErr ret = AmaxErr.AmaxSuccess;
            uint count = m_amaxCntModule.GetChannelCount();
            //Create default  Enum Arrays
            string[] polarityStr;
            int[] polarity;
            // The polarity combo index maps to a device value through the Z pin enum, the same
            // list that InitLatchResetSettingPannel used to fill the combo.
            m_amaxCntModule.GetZPinPolarityEnum(out polarityStr, out polarity);

            if (i_bApplyAll == true)
            {
                for (int i = 0; i < count; i++)
                {
                    ret = ApplyZPinFunction(i, bZpinEnable, polarity[iZpinLatchPolarityIdx], iZpinFunctionStr);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }
            }
            else
            {
                // The single-channel path writes the selected channel only.
                int curChannel = m_infoDataView.SelectedRootNodeIndex;
                ret = ApplyZPinFunction(curChannel, bZpinEnable, polarity[iZpinLatchPolarityIdx], iZpinFunctionStr);
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                RefreshCntZPinSetting();
                // Uses the selected channel, or channel 0 after an apply-all with no selection.
                int curChannel = Math.Max(m_infoDataView.SelectedRootNodeIndex, 0);
                // IndexOf turns the read-back polarity into a combo index. A value not in the enum
                // reaches the view as -1.
                int curComboboxIdx = Array.IndexOf(polarity, m_iCntZpinPolarity[curChannel]);
                bool bCurZpinEnable = m_bCntZpinEnable[curChannel];
                string szZFunction = m_CntZpinFunction[curChannel].ToString();
                // The view is refreshed from the values read back, not the values entered.
                m_settingCntView.RefreshZPinSetting(bCurZpinEnable, curComboboxIdx, szZFunction);
            }
            else
            {
                string szMsg = AmaxHelper.BuildErrorMessage("Set Z Pin Setting", ret);
                ShowMesageByMessageBox(true, "Error", szMsg);
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// L pin counterpart of the Z pin handler. It uses the L pin polarity enum.
        /// </summary>
        private void m_settingCntView_ApplyLPinSettingClick(bool bLpinEnable, int iLpinLatchPolarityIdx, string iLpinFunctionStr, bool i_bApplyAll)
        {
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }

            if (SetTimerEnable != null)
                SetTimerEnable(false);

            AmaxErr ret = AmaxErr.AmaxSuccess;
            uint count = m_amaxCntModule.GetChannelCount();
            //Create default  Enum Arrays
            string[] polarityStr;
            int[] polarity;
            // The L handler maps its combo index through the L pin enum, while
            // InitLatchResetSettingPannel filled the L polarity combo from the Z pin enum names.
            m_amaxCntModule.GetLPinPolarityEnum(out polarityStr, out polarity);

            if (i_bApplyAll == true)
            {
                for (int i = 0; i < count; i++)
                {
                    ret = ApplyLPinFunction(i, bLpinEnable, polarity[iLpinLatchPolarityIdx], iLpinFunctionStr);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }
            }
            else
            {
                int curChannel = m_infoDataView.SelectedRootNodeIndex;
                ret = ApplyLPinFunction(curChannel, bLpinEnable, polarity[iLpinLatchPolarityIdx], iLpinFunctionStr);
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                RefreshCntLPinSetting();
                // Same channel choice as the Z handler: the selection, or channel 0 when there is
                // none.
                int curChannel = Math.Max(m_infoDataView.SelectedRootNodeIndex, 0);
                int curComboboxIdx = Array.IndexOf(polarity, m_iCntLpinPolarity[curChannel]);
                bool bCurLpinEnable = m_bCntLpinEnable[curChannel];
                string szLPinFunction = m_CntLpinFunction[curChannel].ToString();
                m_settingCntView.RefreshLPinSetting(bCurLpinEnable, curComboboxIdx, szLPinFunction);
            }
            else
            {
                string szMsg = AmaxHelper.BuildErrorMessage("Set L Pin Setting", ret);
                ShowMesageByMessageBox(true, "Error", szMsg);
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }


        #region Refresh UI visual controls
        /// <summary>
        /// Read Z pin seeting to module's memory.
        /// </summary>
        private void RefreshCntZPinSetting()
        {
            // Each Refresh method reads the device first. On a read error it reports on the status
            // bar and leaves the list unchanged. Any exception is swallowed.
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // One call per channel writes enable, function and polarity straight into the
                    // cache elements through ref.
                    ret = m_amaxCntModule.GetZpinFunction(i, ref m_bCntZpinEnable[i], ref m_CntZpinFunction[i], ref m_iCntZpinPolarity[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Counter Z Pin setting", ret);
                    AppendStatusBarMesage(szMsg);
                    // Channels read before the failure already hold new values in the caches,
                    // while the list keeps its old text.
                    return;
                }

                //判斷UI Form 物件是否有被Dispose
                if (m_infoDataView == null)
                    return;

                //Create default  Enum Arrays
                string[] polarityStr;
                int[] polarity;
                // Names and values share positions, so an index found in the values selects the
                // matching display name.
                m_amaxCntModule.GetZPinPolarityEnum(out polarityStr, out polarity);
                string[] szZPinEnableList = new string[count];
                string[] szZPinPolarityList = new string[count];
                string[] szZPinFunctionList = new string[count];

                //set new data to Dictionary/TeeListView
                for (int i = 0; i < szZPinEnableList.Length; i++)
                {
                    szZPinFunctionList[i] = m_CntZpinFunction[i].ToString();
                    szZPinEnableList[i] = m_bCntZpinEnable[i].ToString();
                    //get combobox idx from polarity value.
                    int iCurIdx = Array.IndexOf(polarity, m_iCntZpinPolarity[i]);
                    // An unknown device value shows an error dialog for that channel and displays
                    // the first enum name instead.
                    if (iCurIdx == -1)
                    {
                        ShowMesageByMessageBox(true, "Error", "The value of Z Pin Polarity is incorrect");
                        iCurIdx = 0;
                    }
                    szZPinPolarityList[i] = polarityStr[iCurIdx];
                }
                // These lookups throw KeyNotFoundException when the Z latch columns were not
                // added. The catch then drops the list update without a further message.
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.Z_PIN_ENABLE], szZPinEnableList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.Z_LATCH_POLARITY], szZPinPolarityList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.Z_PIN_FUNCTION], szZPinFunctionList);
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// Read L pin seeting to module's memory.
        /// </summary>
        private void RefreshCntLPinSetting()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // Same ref-based fill, for the L pin caches.
                    ret = m_amaxCntModule.GetLpinFunction(i, ref m_bCntLpinEnable[i], ref m_CntLpinFunction[i], ref m_iCntLpinPolarity[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Counter L Pin setting", ret);
                    AppendStatusBarMesage(szMsg);
                    return;
                }

                //判斷UI Form 物件是否有被Dispose
                if (m_infoDataView == null)
                    return;

                //自動產生列舉陣列
                string[] polarityStr;
                int[] polarity;
                m_amaxCntModule.GetLPinPolarityEnum(out polarityStr, out polarity);

                string[] szLPinEnableList = new string[count];
                string[] szLPinPolarityList = new string[count];
                string[] szLPinFunctionList = new string[count];

                //set new data to Dictionary/TeeListView
                for (int i = 0; i < szLPinEnableList.Length; i++)
                {
                    szLPinFunctionList[i] = m_CntLpinFunction[i].ToString();
                    szLPinEnableList[i] = m_bCntLpinEnable[i].ToString();
                    //get combobox idx from polarity value.
                    int iCurIdx = Array.IndexOf(polarity, m_iCntLpinPolarity[i]);
                    if (iCurIdx == -1)
                    {
                        ShowMesageByMessageBox(true, "Error", "The value of L Pin Polarity is incorrect");
                        iCurIdx = 0;
                    }
                    szLPinPolarityList[i] = polarityStr[iCurIdx];
                }
                // Same KeyNotFoundException behaviour as the Z refresh when the L latch columns
                // are absent.
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.L_PIN_ENABLE], szLPinEnableList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.L_LATCH_POLARITY], szLPinPolarityList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.L_PIN_FUNCTION], szLPinFunctionList);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reads seven compare fields per channel into the caches. It then maps latch polarity,
        /// output polarity and source to enum names, turns the direction bool into Forward or
        /// Reverse, and writes seven list columns.
        /// </summary>
        private void RefreshCompareSetting()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // Reads run in a fixed order per channel. A failure in the first six breaks
                    // out and leaves that channel's later fields unread.
                    ret = m_amaxCntModule.GetPositionCompareSourceSelect(i, ref m_iCompareSource[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPositionCompareLatchPolarity(i, ref m_iCompareLPinPolarity[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPositionCompareOutputPolarity(i, ref m_iCompareOutputPolarity[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPositionCompareOutputWidth(i, ref m_uiCompareOutputWidth[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPositionCompareDirection(i, ref m_bCompareDirection[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPositionCompareValue(i, ref m_uiCompareOffsetValue[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPositionCompareEnable(i, ref m_bCompareEnabled[i]);
                }

                //讀值失敗
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Counter Compare setting", ret);
                    AppendStatusBarMesage(szMsg);
                    return;
                }

                //判斷UI Form 物件是否有被Dispose
                if (m_infoDataView == null)
                    return;

                //自動產生列舉陣列
                string[] comLPinPolarityStr;
                int[] comLPinPolarity;
                // Each enum pair is fetched once, before the per-channel loop, and reused for each
                // channel.
                m_amaxCntModule.GetPositionCompareLatchPolarityEnum(out comLPinPolarityStr, out comLPinPolarity);

                string[] comOutputPolarityStr;
                int[] comOutputPolarity;
                m_amaxCntModule.GetPositionCompareOutputPolarityEnum(out comOutputPolarityStr, out comOutputPolarity);

                // The compare source column is built from the source enum, even though the locals
                // are named for direction.
                string[] comDirectionStr;
                int[] comDirection;
                m_amaxCntModule.GetPositionCompareSourceSelectEnum(out comDirectionStr, out comDirection);

                // One display array per column, sized to the channel count.
                string[] positionCompareEnableList = new string[count];
                string[] setCompareDirectionList = new string[count];
                string[] setCompareOffsetValueList = new string[count];
                string[] comOutputWidthList = new string[count];
                string[] comPolarityList = new string[count];
                string[] comOutputPolarityList = new string[count];
                string[] comDirectionList = new string[count];

                //set new data to Dictionary/TeeListView
                for (int i = 0; i < positionCompareEnableList.Length; i++)
                {
                    //positionCompareEnableList
                    positionCompareEnableList[i] = m_bCompareEnabled[i].ToString();
                    //setCompareDirectionList
                    setCompareDirectionList[i] = m_bCompareDirection[i] ? CompareDirection.Reverse.ToString() : CompareDirection.Forward.ToString();
                    //setCompareOffsetValueList
                    setCompareOffsetValueList[i] = m_uiCompareOffsetValue[i].ToString();
                    //comOutputWidthList
                    comOutputWidthList[i] = m_uiCompareOutputWidth[i].ToString();

                    //get combobox idx from polarity value.
                    int iCurIdx = Array.IndexOf(comLPinPolarity, m_iCompareLPinPolarity[i]);
                    if (iCurIdx == -1)
                    {
                        ShowMesageByMessageBox(true, "Error", "The value of GetCompareLPinPolarity is incorrect");
                        // Array.IndexOf()會回傳-1值，int 本身沒有null 參數所以設為-1是不合法的。
                        iCurIdx = 0;
                    }
                    //comPolarityList
                    comPolarityList[i] = comLPinPolarityStr[iCurIdx];

                    //get combobox idx from polarity value.
                    iCurIdx = Array.IndexOf(comOutputPolarity, m_iCompareOutputPolarity[i]);
                    if (iCurIdx == -1)
                    {
                        ShowMesageByMessageBox(true, "Error", "The value of GetCompareOutputPolarity is incorrect");
                        iCurIdx = 0;
                    }
                    //comOutputPolarityList
                    comOutputPolarityList[i] = comOutputPolarityStr[iCurIdx];

                    //get combobox idx from  value.
                    iCurIdx = Array.IndexOf(comDirection, m_iCompareSource[i]);
                    if (iCurIdx == -1)
                    {
                        ShowMesageByMessageBox(true, "Error", "The value of GetCompareSource is incorrect");
                        iCurIdx = 0;
                    }
                    //comDirectionList
                    comDirectionList[i] = comDirectionStr[iCurIdx];
                }

                // RefreshOutputData also writes ENABLE_POSITION_COMPARE and SET_COMPARE_OFFSET
                // from process data, so these two columns show whichever of the two ran last.
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.COMPARE_SOURCE], comDirectionList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.ENABLE_POSITION_COMPARE], positionCompareEnableList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.COMPARE_DIRECTION], setCompareDirectionList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.SET_COMPARE_OFFSET], setCompareOffsetValueList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.COMPARE_OUTPUT_WIDTH], comOutputWidthList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.COMPARE_LATCH_POLARITY], comPolarityList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.COMPARE_OUTPUT_POLARITY], comOutputPolarityList);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reads the enable, the widths and the pulse count per channel. They are shown as raw
        /// numbers with no enum mapping.
        /// </summary>
        private void RefreshPulseTrainOutputSetting()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    ret = m_amaxCntModule.GetPulseTrainOutputEnable(i, ref m_bPulseTrainOutputEnable[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPulseTrainOutputPosWidth(i, ref m_iPulseTrainPosWidth[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPulseTrainOutputNegWidth(i, ref m_iPulseTrainNegWidth[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;

                    ret = m_amaxCntModule.GetPulseTrainOutputNumber(i, ref m_iPulseTrainNumber[i]);
                }

                //讀值失敗
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Pulse train output setting", ret);
                    AppendStatusBarMesage(szMsg);
                    return;
                }

                //判斷UI Form 物件是否有被Dispose
                if (m_infoDataView == null)
                    return;

                string[] pulseTrainOutputEnableList = new string[count];
                string[] pulseTrainOutputPosWithList = new string[count];
                string[] pulseTrainOutputNegWidthList = new string[count];
                string[] pulseTrainOutputNumberList = new string[count];

                //set new data to Dictionary/ListView
                for (int i = 0; i < pulseTrainOutputEnableList.Length; i++)
                {
                    pulseTrainOutputEnableList[i] = m_bPulseTrainOutputEnable[i].ToString();
                    pulseTrainOutputPosWithList[i] = m_iPulseTrainPosWidth[i].ToString();
                    pulseTrainOutputNegWidthList[i] = m_iPulseTrainNegWidth[i].ToString();
                    pulseTrainOutputNumberList[i] = m_iPulseTrainNumber[i].ToString();
                }
                // When compare is supported, RefreshOutputData also writes
                // ENABLE_PULSE_TRAIN_OUTPUT from the output process data.
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT], pulseTrainOutputEnableList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.PULSE_TRAIN_POS_WIDTH], pulseTrainOutputPosWithList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.PULSE_TRAIN_NEG_WIDTH], pulseTrainOutputNegWidthList);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.PULSE_TRAIN_NUMBER], pulseTrainOutputNumberList);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Parses and range-checks the boundary before writing. A parse failure or an overflow
        /// shows the limit message and writes nothing.
        /// </summary>
        private void m_settingCntView_ApplyCntBoundaryClick(string i_szCntBoundaryVal, bool bCntBoundaryEnable, bool i_bApplyAll)
        {
            // Unlike most handlers, this one pauses the timer before the selection check, so the
            // no-selection path also pauses and resumes it.
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            UInt32 u32CntBoundary = 0;
            bool isValid = true;
            AmaxErr ret = AmaxErr.AmaxSuccess;

            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                isValid = false;
            }
            else
            {
                bool error = false;

                try
                {
                    // Convert.ToUInt32 throws for negatives, non-digits and values above
                    // 4294967295. A null string converts to 0 without throwing.
                    u32CntBoundary = Convert.ToUInt32(i_szCntBoundaryVal);
                }
                catch
                {
                    error = true;
                }

                // The 16-bit limit is checked when channel 1 is selected or on apply-all. Channel
                // 0 relies only on the UInt32 parse range. The non-short-circuit | evaluates both
                // sides, and the result is the same.
                if ((m_infoDataView.SelectedRootNodeIndex == 1 | i_bApplyAll) && u32CntBoundary > Counter1BoundaryMax)
                {
                    error = true;
                }
                if (error == true)
                {
                    string szMsg;
                    // The message names the limits that apply: both limits for apply-all, channel
                    // 0's when channel 0 is selected, and channel 1's otherwise.
                    if (i_bApplyAll)
                        szMsg = string.Format("Please check the configuration values for Counter Boundary. The upper limit for Channel 0 is {0}, and the upper limit for Channel 1 is {1}.", Counter0BoundaryMax, Counter1BoundaryMax);
                    else if (m_infoDataView.SelectedRootNodeIndex == 0)
                        szMsg = string.Format("Please check the configuration values for Counter Boundary. The upper limit for Channel 0 is {0}.", Counter0BoundaryMax);
                    else
                        szMsg = string.Format("Please check the configuration values for Counter Boundary. The upper limit for Channel 1 is {0}.", Counter1BoundaryMax);
                    ShowMesageByMessageBox(true, "Error", szMsg);

                    isValid = false;
                }
            }

            if (isValid)
            {
                // Reached only when a target exists and both the parse and the range check passed.
                uint count = m_amaxCntModule.GetChannelCount();

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Per channel, the value is written before the enable. A failure skips the
                        // enable and the remaining channels.
                        ret = m_amaxCntModule.SetCntBoundaryValue(i, u32CntBoundary);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;

                        ret = m_amaxCntModule.SetCntBoundaryEnable(i, bCntBoundaryEnable);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    // For a single channel, a failed value write skips the enable write.
                    ret = m_amaxCntModule.SetCntBoundaryValue(m_infoDataView.SelectedRootNodeIndex, u32CntBoundary);
                    if (ret == AmaxErr.AmaxSuccess)
                    {
                        ret = m_amaxCntModule.SetCntBoundaryEnable(m_infoDataView.SelectedRootNodeIndex, bCntBoundaryEnable);
                    }
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    // Refreshes the boundary columns from the device before the settings view is
                    // set.
                    RefreshCntBoundarySetting();
                    // The view is refreshed with the entered values, not the values read back.
                    m_settingCntView.RefreshCNTBoundary(bCntBoundaryEnable, u32CntBoundary);
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set counter values", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }

            //enable timer.
            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Read counter set values to module's memory.
        /// </summary>
        private void RefreshCntBoundarySetting()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // Value then enable per channel. A failure on either ends the loop with ret
                    // holding that code.
                    ret = m_amaxCntModule.GetCntBoundaryValue(i, ref m_uiCntBoundary[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;

                    ret = m_amaxCntModule.GetCntBoundaryEnable(i, ref m_bCntBoundaryEnable[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get CntBoundary setting", ret);
                    AppendStatusBarMesage(szMsg);
                    return;
                }

                //判斷UI Form 物件是否有被Dispose
                if (m_infoDataView == null)
                    return;

                string[] val = new string[count];
                string[] setVal = new string[count];

                //set new data to Dictionary/ListView
                for (int i = 0; i < val.Length; i++)
                {
                    val[i] = m_uiCntBoundary[i].ToString();
                    setVal[i] = m_bCntBoundaryEnable[i].ToString();
                }
                // Boundary columns exist only with boundary support. Otherwise this lookup throws
                // and the catch drops the update.
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.BOUNDARY_VALUE], val);
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.BOUNDARY_ENABLED], setVal);

            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reads the gate polarity per channel, maps each raw value through the Z pin polarity enum
        /// and writes the gate column. An unknown value shows a dialog and displays the first enum
        /// name.
        /// </summary>
        private void RefreshPulseGateSetting()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // The raw value goes into the cache through ref.
                    ret = m_amaxCntModule.GetZPinAsGatePolarity(i, ref m_iPulseGatePolarity[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Gate setting", ret);
                    AppendStatusBarMesage(szMsg);
                    return;
                }

                //判斷UI Form 物件是否有被Dispose
                if (m_infoDataView == null)
                    return;

                //自動產生列舉陣列
                string[] polarityStr;
                int[] polarity;
                m_amaxCntModule.GetZPinPolarityEnum(out polarityStr, out polarity);

                string[] pulseGatePolarityList = new string[count];

                //set new data to Dictionary/TeeListView
                for (int i = 0; i < pulseGatePolarityList.Length; i++)
                {
                    //get combobox idx from polarity value.
                    int iCurIdx = Array.IndexOf(polarity, m_iPulseGatePolarity[i]);
                    if (iCurIdx == -1)
                    {
                        ShowMesageByMessageBox(true, "Error", "The value of Get Zpin Polarity is incorrect");
                        iCurIdx = 0;
                    }
                    pulseGatePolarityList[i] = polarityStr[iCurIdx];
                }
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.PULSE_GATE_POLARITY], pulseGatePolarityList);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Writes the counter set value, then re-reads all set values.
        /// </summary>
        private void m_settingCntView_ApplySetCntValueClick(uint ui_CurrentCntVal, bool i_bApplyAll)
        {
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            AmaxErr ret = AmaxErr.AmaxSuccess;
            // Count is read before the branch, as the apply-all loop bound.
            uint count = m_amaxCntModule.GetChannelCount();

            if (i_bApplyAll == true)
            {
                for (int i = 0; i < count; i++)
                {
                    // On apply-all the same value goes to each channel.
                    ret = m_amaxCntModule.SetCntValue(i, ui_CurrentCntVal);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }
            }
            else
            {
                ret = m_amaxCntModule.SetCntValue(m_infoDataView.SelectedRootNodeIndex, ui_CurrentCntVal);
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                // Refreshes the Set_Counter_Value column from the device.
                RefreshCntSetValues();
            }
            else
            {
                string szMsg = AmaxHelper.BuildErrorMessage("Set counter values", ret);
                ShowMesageByMessageBox(true, "Error", szMsg);
            }

            //enable timer.
            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Read counter set values to module's memory.
        /// </summary>
        private void RefreshCntSetValues()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // GetCntValue fills the set value cache shown in Set_Counter_Value. The live
                    // Counter_Value column comes from RefreshInputData instead.
                    ret = m_amaxCntModule.GetCntValue(i, ref m_uiCntSetValue[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret != AmaxErr.AmaxSuccess)
                {
                    // This message is fixed text and carries no error code.
                    AppendStatusBarMesage("GetCntValue Failed! ");
                    return;
                }

                //判斷UI Form 物件是否有被Dispose
                if (m_infoDataView == null)
                    return;

                string[] setVal = new string[count];

                //set new data to Dictionary/ListView
                for (int i = 0; i < setVal.Length; i++)
                {
                    setVal[i] = m_uiCntSetValue[i].ToString();
                }
                // SET_CNT_VALUE is added only with counter value support. GetConfigFromDevice
                // calls this refresh without that check, and the catch absorbs a missing column.
                m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.SET_CNT_VALUE], setVal);
            }
            catch
            {
                return;
            }
        }

        #endregion

        #region Set Back Events
        /// <summary>
        /// Status bar path used for read failures, so periodic refreshes do not raise dialogs.
        /// </summary>
        public void AppendStatusBarMesage(string szMsg)
        {
            if (AppendErrorMessage != null)
                AppendErrorMessage(szMsg);
        }
        #endregion

        /// <summary>
        /// Maps the filter combo index to a device value through the input filter enum, writes it
        /// to the selected channel or to all channels, then re-reads the filter column.
        /// </summary>
        private void m_settingCntView_ApplyFilterClick(int filterIdx, bool i_bApplyAll)
        {
            AmaxErr ret = AmaxErr.AmaxSuccess;

            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            try
            {
                uint count = m_amaxCntModule.GetChannelCount();
                //自動產生列舉陣列
                string[] filterStr;
                int[] filter;
                // The filter combo was filled from this enum's names, so filterIdx indexes filter
                // directly.
                m_amaxCntModule.GetInputFilterEnum(out filterStr, out filter);

                if (i_bApplyAll == true)
                {
                    for (int i = 0; i < count; i++)
                    {
                        ret = m_amaxCntModule.SetInputFilter(i, filter[filterIdx]);
                        if (ret != AmaxErr.AmaxSuccess)
                            break;
                    }
                }
                else
                {
                    // The single-channel path writes the selected channel.
                    ret = m_amaxCntModule.SetInputFilter(m_infoDataView.SelectedRootNodeIndex, filter[filterIdx]);
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    RefreshDigitalFilter();
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Input Filter Setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                }
            }
            catch
            {
                ShowMesageByMessageBox(true, "Error", "Invalid digital filter value!");
            }

            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// The mode names are compared as exact strings against the mode enum text. They control
        /// which panels SetFunctionVisableByCounterMode shows.
        /// </summary>
        const string Amax5081CntModePositionEncoderX4 = "Position Measure - Encoder x4";
        /// <summary>
        /// Compared with the applied mode's name after a successful write, and with the cached
        /// mode's name on selection.
        /// </summary>
        const string Amax5081CntModePulseTrainOut = "Pulse Train Output";
        /// <summary>
        /// Receives the mode combo itself by ref and reads its SelectedIndex twice: once to pick
        /// the device value and once, after success, to pick the name that drives panel visibility.
        /// </summary>
        private void m_settingCntView_ApplySetCntModeClick(ref ComboBox i_cbxRange, bool i_bApplyAll)
        {
            if (m_infoDataView.SelectedRootNodeIndex == -1 && i_bApplyAll == false)
            {
                ShowMesageByMessageBox(false, "Information", "Please select the target channel in the listview!");
                return;
            }
            //disable timer.
            if (SetTimerEnable != null)
                SetTimerEnable(false);

            // Count is the apply-all loop bound.
            uint count = m_amaxCntModule.GetChannelCount();
            AmaxErr ret = AmaxErr.AmaxSuccess;

            //自動產生列舉陣列
            string[] modeStr;
            int[] mode;
            // Names and values share positions, so one SelectedIndex selects both.
            m_amaxCntModule.GetCntModeEnum(out modeStr, out mode);
            // Mode combo index to device value. A SelectedIndex of -1 throws here, outside any try
            // block.
            int selectedValue = mode[i_cbxRange.SelectedIndex];

            if (i_bApplyAll == true)
            {
                for (int i = 0; i < count; i++)
                {
                    // Apply-all stops at the first failing channel.
                    ret = m_amaxCntModule.SetCntMode(i, selectedValue);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }
            }
            else
            {
                ret = m_amaxCntModule.SetCntMode(m_infoDataView.SelectedRootNodeIndex, selectedValue);
            }

            if (ret == AmaxErr.AmaxSuccess)
            {
                // Re-reads the modes from the device before adjusting the panels.
                RefreshCntMode();
                var counterMode = modeStr[i_cbxRange.SelectedIndex];
                SetFunctionVisableByCounterMode(counterMode);
            }
            else
            {
                string szMsg = AmaxHelper.BuildErrorMessage("Set modes", ret);
                ShowMesageByMessageBox(true, "Error", szMsg);
            }

            //enable timer.
            if (SetTimerEnable != null)
                SetTimerEnable(true);
        }

        /// <summary>
        /// Read cnt mode to module's memory.
        /// </summary>
        private void RefreshCntMode()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // The raw mode goes into the cache through ref.
                    ret = m_amaxCntModule.GetCntMode(i, ref m_iCntMode[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret == AmaxErr.AmaxSuccess)
                {
                    //判斷UI Form 物件是否有被Dispose
                    if (m_infoDataView == null)
                        return;

                    //自動產生列舉陣列
                    string[] modeStr;
                    int[] mode;
                    // Values from this enum are matched against the cache to find each mode name.
                    m_amaxCntModule.GetCntModeEnum(out modeStr, out mode);

                    string[] val = new string[count];

                    //set new data to Dictionary/ListView
                    for (int i = 0; i < val.Length; i++)
                    {
                        //get combobox idx from polarity value.
                        int iCurIdx = Array.IndexOf(mode, m_iCntMode[i]);
                        if (iCurIdx == -1)
                        {
                            ShowMesageByMessageBox(true, "Error", "The value of GetCntMode is incorrect");
                            iCurIdx = 0;
                        }
                        val[i] = (modeStr[iCurIdx]);
                    }
                    // MODE is added to the map unconditionally, so this lookup does not throw.
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.MODE], val);
                }
                else
                {
                    // A mode read failure raises a dialog rather than a status bar entry, as do
                    // the filter, frequency input and reversion refreshes.
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Cnt Mode", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                    return;
                }


            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Read digital filter to module's memory.
        /// </summary>
        private void RefreshDigitalFilter()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // The raw filter value goes into the cache through ref.
                    ret = m_amaxCntModule.GetInputFilter(i, ref m_iFilter[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret == AmaxErr.AmaxSuccess)
                {
                    //判斷UI Form 物件是否有被Dispose
                    if (m_infoDataView == null)
                        return;

                    //自動產生列舉陣列
                    string[] modeStr;
                    int[] mode;
                    m_amaxCntModule.GetInputFilterEnum(out modeStr, out mode);

                    string[] val = new string[count];

                    //set new data to Dictionary/ListView
                    for (int i = 0; i < val.Length; i++)
                    {
                        //get combobox idx from polarity value.
                        int iCurIdx = Array.IndexOf(mode, m_iFilter[i]);
                        if (iCurIdx == -1)
                        {
                            ShowMesageByMessageBox(true, "Error", "The value of GetInputFilter is incorrect");
                            iCurIdx = 0;
                        }
                        val[i] = (modeStr[iCurIdx]);
                    }
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.DIGITAL_FILTER], val);
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get input filter setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                    return;
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Read Frequency input setting to module's memory.
        /// </summary>
        private void RefreshFreqInputSetting()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    // The raw source value goes into the cache through ref.
                    ret = m_amaxCntModule.GetFreqMeasureInput(i, ref m_iFreqInput[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret == AmaxErr.AmaxSuccess)
                {
                    //判斷UI Form 物件是否有被Dispose
                    if (m_infoDataView == null)
                        return;

                    //自動產生列舉陣列
                    string[] freqInputStr;
                    int[] freqInput;
                    m_amaxCntModule.GetFreqMeasureInputEnum(out freqInputStr, out freqInput);

                    string[] val = new string[count];

                    //set new data to Dictionary/ListView
                    for (int i = 0; i < val.Length; i++)
                    {
                        //get combobox idx from polarity value.
                        int iCurIdx = Array.IndexOf(freqInput, m_iFreqInput[i]);
                        if (iCurIdx == -1)
                        {
                            ShowMesageByMessageBox(true, "Error", "The value of GetFreqMeasureInput is incorrect");
                            iCurIdx = 0;
                        }
                        val[i] = (freqInputStr[iCurIdx]);
                    }
                    // FREQ_INPUT exists only with input source support, which guards the calls to
                    // this refresh.
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.FREQ_INPUT], val);
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Frequency Input setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                    return;
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Reads reversion per channel and writes its enum names to the REVERSION_OF_ROTATION
        /// column. Read errors raise a dialog.
        /// </summary>
        private void RefreshReversionOfRotation()
        {
            try
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;
                uint count = m_amaxCntModule.GetChannelCount();
                for (int i = 0; i < count; i++)
                {
                    ret = m_amaxCntModule.GetReversionOfRotation(i, ref m_iCntReverseRotation[i]);
                    if (ret != AmaxErr.AmaxSuccess)
                        break;
                }

                //讀值失敗
                if (ret == AmaxErr.AmaxSuccess)
                {
                    //判斷UI Form 物件是否有被Dispose
                    if (m_infoDataView == null)
                        return;

                    string[] val = new string[count];

                    //set new data to Dictionary/ListView
                    string[] reverseRotationStr;
                    int[] reverseRotation;
                    m_amaxCntModule.GetReversionOfRotationEnum(out reverseRotationStr, out reverseRotation);
                    // This loop has no -1 fallback. A value missing from the enum gives index -1
                    // and throws, and the catch then drops the whole update.
                    for (int i = 0; i < val.Length; i++)
                    {
                        //get combobox idx from polarity value.
                        int iCurIdx = Array.IndexOf(reverseRotation, m_iCntReverseRotation[i]);
                        val[i] = reverseRotationStr[iCurIdx];
                    }
                    // Written only after every channel has been mapped without an exception.
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.REVERSION_OF_ROTATION], val);
                }
                else
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Get Reversion Of Rotation setting", ret);
                    ShowMesageByMessageBox(true, "Error", szMsg);
                    return;
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Selection change. It repopulates the settings view from the caches for that channel.
        /// Exceptions are shown instead of propagating to the tree control.
        /// </summary>
        private void AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(int idxSel)
        {
            try
            {
                // Any exception from the cache arrays, such as an index past the channel count, is
                // turned into a dialog here.
                SettingAmaxCnt_ReflashSetting(m_amaxCntModule, m_settingCntView, idxSel);
            }
            catch (Exception ex)
            {
                ShowMesageByMessageBox(true, "Exception", ex.Message);
                return;
            }
        }

        /// <summary>
        /// Reversion is shown only in encoder x4 mode. Pulse train mode hides the filter and shows
        /// the gate panel only if the gate is supported. Every other mode shows the filter and
        /// hides the gate.
        /// </summary>
        private void SetFunctionVisableByCounterMode(string counterMode)
        {
            // Exact, case-sensitive comparison, so mode text that differs in case or spacing
            // counts as another mode.
            if (counterMode == Amax5081CntModePositionEncoderX4)
            {
                m_settingCntView.SetReverionOfRotationVisable(true);
            }
            else
            {
                m_settingCntView.SetReverionOfRotationVisable(false);
            }


            // Pulse train mode hides the digital filter.
            if (counterMode == Amax5081CntModePulseTrainOut)
            {
                m_settingCntView.SetDigitalFilterVisable(false);
                // Without gate support, the gate panel keeps its current visibility in pulse train
                // mode.
                if (m_isPulseGateSupported)
                    m_settingCntView.SetPulseGatePanelVisable(true);
            }
            else
            {
                m_settingCntView.SetDigitalFilterVisable(true);
                m_settingCntView.SetPulseGatePanelVisable(false);
            }
        }

        /// <summary>
        /// Reads only the caches, so the Refresh methods must have filled them first.
        /// TabSelectedIndexChanged does this before calling here. The combo indices come from
        /// Array.IndexOf, so a value not in the enum yields -1.
        /// </summary>
        private void SettingAmaxCnt_ReflashSetting(CounterModule CounterModule, ISettingAmaxCNT m_settingCntView, int channel)
        {
            // enumString and enumValue are reused. Each enum call replaces both, so the names used
            // for counterMode are the mode names fetched just before.
            string[] enumString;
            int[] enumValue;
            int[] zPinPolarityValue;

            //Counter Value
            UInt32 uiCntSetValue = m_uiCntSetValue[channel];

            //Filter Selection
            CounterModule.GetInputFilterEnum(out enumString, out enumValue);
            // Filter combo index from the cached raw value. A cached value at position 2 of the
            // enum gives index 2, and an unknown value gives -1.
            int iFilterCombIdx = Array.IndexOf(enumValue, m_iFilter[channel]);

            //Get Z Pin Polarity
            CounterModule.GetZPinPolarityEnum(out enumString, out zPinPolarityValue);

            //Counter Mode
            CounterModule.GetCntModeEnum(out enumString, out enumValue);
            // The mode combo index comes from a value lookup, while counterMode below picks its
            // name by the raw value.
            int iCntModeCombIdx = Array.IndexOf(enumValue, m_iCntMode[channel]);
            
            // Mode, set value and filter go to the view together.
            m_settingCntView.RefreshCNTInfo(iCntModeCombIdx, uiCntSetValue, iFilterCombIdx);

            // The mode value itself is used as the index into the mode names. This matches the
            // combo index only when the enum values are 0, 1, 2 and so on in order.
            var counterMode = enumString[m_iCntMode[channel]];
            SetFunctionVisableByCounterMode(counterMode);

            // The boundary cache is read back into the view only when its column and refresh
            // exist.
            if (m_isCntBoundarySupported)
            {
                //Counter Boundary
                bool bCntBoundaryEnable = m_bCntBoundaryEnable[channel];
                UInt32 uiCntBoundary = m_uiCntBoundary[channel];
                m_settingCntView.RefreshCNTBoundary(bCntBoundaryEnable, uiCntBoundary);
            }

            // Z pin values are shown when either Z function is supported, since both share the Z
            // panel.
            if (m_isZPinLatchSupported || m_isZPinResetSupported)
            {
                //Z Pin enable
                int iCurIdx = Array.IndexOf(zPinPolarityValue, m_iCntZpinPolarity[channel]);
                bool ZpinEnable = m_bCntZpinEnable[channel];
                //Z Pin function
                string szZFunction = m_CntZpinFunction[channel].ToString();

                m_settingCntView.RefreshZPinSetting(ZpinEnable, iCurIdx, szZFunction);
            }

            // The L pin polarity index is looked up in the Z pin polarity values, the same list
            // whose names filled the L combo.
            if (m_isLPinLatchSupported || m_isLPinResetSupported)
            {
                //L Pin enable
                int iCurIdx = Array.IndexOf(zPinPolarityValue, m_iCntLpinPolarity[channel]);
                bool LpinEnable = m_bCntLpinEnable[channel];
                //L Pin function
                string szLFunction = m_CntLpinFunction[channel].ToString();

                m_settingCntView.RefreshLPinSetting(LpinEnable, iCurIdx, szLFunction);
            }

            // The frequency input index is found with the frequency enum fetched here.
            if (m_isFreqInputSrcSupported)
            {
                // Frequency input
                CounterModule.GetFreqMeasureInputEnum(out enumString, out enumValue);
                int iFreqInputIdx = Array.IndexOf(enumValue, m_iFreqInput[channel]);
                m_settingCntView.RefreshFreqInputSetting(iFreqInputIdx);
            }
            
            
            // Source and both compare polarities are turned into combo indices through their own
            // enums.
            if (m_isPositionCompareSupported)
            {
                //Compare Enable
                bool bCompareEnabled = m_bCompareEnabled[channel];
                //Compare On Direction
                CounterModule.GetPositionCompareSourceSelectEnum(out enumString, out enumValue);
                int iCompareSourceIdx = Array.IndexOf(enumValue, m_iCompareSource[channel]);
                //Compare Latch Polarity
                CounterModule.GetPositionCompareLatchPolarityEnum(out enumString, out enumValue);
                int iCmpLPinPolarityIdx = Array.IndexOf(enumValue, m_iCompareLPinPolarity[channel]);
                //Compare Out Width
                UInt32 uiCompareOutputWidth = m_uiCompareOutputWidth[channel];
                //Compare Out Polarity
                CounterModule.GetPositionCompareOutputPolarityEnum(out enumString, out enumValue);
                int iCompOutPolarityIdx = Array.IndexOf(enumValue, m_iCompareOutputPolarity[channel]);
                //Compare Out Direction
                UInt32 uiCompareOffsetValue = m_uiCompareOffsetValue[channel];
                // Derived from the bool, not from an enum: false gives 0 for Forward and true
                // gives 1 for Reverse.
                int iCompOutDirectionIdx = (m_bCompareDirection[channel]) == false ? (int)CompareDirection.Forward : (int)CompareDirection.Reverse;

                m_settingCntView.RefreshPositionCompareSetting(bCompareEnabled, 
                    iCompareSourceIdx, iCmpLPinPolarityIdx, iCompOutPolarityIdx, 
                    uiCompareOutputWidth, iCompOutDirectionIdx, uiCompareOffsetValue);
            }

            // Gate polarity uses the Z pin polarity values, because the gate combo was filled from
            // the Z pin enum.
            if (m_isPulseGateSupported)
            {
                int iPulseGatePolarityIdx = Array.IndexOf(zPinPolarityValue, m_iPulseGatePolarity[channel]);
                m_settingCntView.RefreshPulseGateSetting(iPulseGatePolarityIdx);
            }

            // The cached set value that was sent earlier with RefreshCNTInfo also goes to the set
            // value box.
            if(m_isCounterValueSupported)
            {
                // Set Counter Value
                UInt32 uiCntValue = m_uiCntSetValue[channel];
                m_settingCntView.RefreshSetCntValueSetting(uiCntValue);
            }

            // The reversion index comes through its enum and is -1 when the cached value is not
            // listed.
            if (m_isReversionOfRotationSupported)
            {
                // Reversion Of Rotation
                int iReverseRotation = m_iCntReverseRotation[channel];
                CounterModule.GetReversionOfRotationEnum(out enumString, out enumValue);
                int iReverseRotationCombIdx = Array.IndexOf(enumValue, iReverseRotation);
                m_settingCntView.RefreshReversionOfRotationSetting(iReverseRotationCombIdx);
            }

            // Pulse train values are sent as read back, with no mapping.
            if (m_isPulseTrainOutputSupported)
            {
                //Pulse Train Output Enable
                bool bPulseTrainOutputEnable = m_bPulseTrainOutputEnable[channel];
                //Pulse Train Output Positive Width
                UInt32 uiPulseTrainPosWidth = m_iPulseTrainPosWidth[channel];
                //Pulse Train Output Negative Width
                UInt32 uiPulseTrainNegWidth = m_iPulseTrainNegWidth[channel];
                //Pulse Train Output Number
                UInt32 uiPulseTrainNumber = m_iPulseTrainNumber[channel];

                m_settingCntView.RefreshPulseTrainOutputSetting(bPulseTrainOutputEnable, uiPulseTrainPosWidth, uiPulseTrainNegWidth, uiPulseTrainNumber);
            }
        }
        #region TabAmaxPageBase Interface
        /// <summary>
        /// Called when the tab is shown. It reloads every supported cache, then updates the
        /// settings view for the current channel.
        /// </summary>
        public void TabSelectedIndexChanged()
        {
            // Mode and filter refresh unconditionally, because their columns exist for each
            // module.
            RefreshCntMode();
            RefreshDigitalFilter();

            // Refresh order does not matter to the view, because the selection update runs only
            // after the last refresh.
            if (m_isCounterValueSupported)
            {
                //Refresh Counter set value
                RefreshCntSetValues();
            }

            if (m_isCntBoundarySupported)
            {
                //Refresh Counter Boundary
                RefreshCntBoundarySetting();
            }

            if (m_isPulseGateSupported)
            {
                
                //Refresh Pulse Gate
                RefreshPulseGateSetting();
            }

            if (m_isPulseTrainOutputSupported)
            {
                //Refresh Pulse Train Output
                RefreshPulseTrainOutputSetting();
            }

            if (m_isZPinLatchSupported || m_isZPinResetSupported)
            {
                //Refresh z pin setting
                RefreshCntZPinSetting();
            }

            if (m_isLPinLatchSupported || m_isLPinResetSupported)
            {
                //Refresh l pin setting
                RefreshCntLPinSetting();
            }

            if (m_isFreqInputSrcSupported)
            {
                //Refresh Frequency input
                RefreshFreqInputSetting();
            }

            if ( m_isReversionOfRotationSupported)
            {
                RefreshReversionOfRotation();
            }

            if ( m_isPositionCompareSupported)
            {
                //Refresh Compare setting
                RefreshCompareSetting();
            }
            // With no selection, selecting channel 0 is expected to raise the selection event that
            // fills the view. Otherwise the current channel is refreshed directly.
            if (m_infoDataView.SelectedRootNodeIndex == -1)
            {
                m_infoDataView.SelectedRootNodeIndex = 0;
            }
            else
            {
                // Calls the handler directly, so the view shows the freshly read caches for the
                // current channel.
                AmaxModuleInfoData_LvChInfo_SelectedIndexChanged(m_infoDataView.SelectedRootNodeIndex);
            }
        }
        #endregion

        /// <summary>
        /// Periodic read of the input process data into the data column and the list. It returns
        /// false on a read error or an exception, and exceptions are swallowed.
        /// </summary>
        bool RefreshInputData()
        {
            UInt32 ChannelCount = 0;
            try
            {
                // Read inside the try, so an exception from it returns false.
                ChannelCount = m_amaxCntModule.GetChannelCount();
                //Read Input data.
                if (!m_amaxCntModule.ReadInputData(out CntInputData[] InputData))
                {
                    AppendStatusBarMesage("Read Counter Input Data Error"); 
                    return false;
                }
                
                // Each field is formatted for each channel, even for features without columns. The
                // blocks below choose which arrays are written.
                string[] value = new string[InputData.Length];
                string[] overFlow = new string[InputData.Length];
                string[] underFlow = new string[InputData.Length];
                string[] aStatus = new string[InputData.Length];
                string[] bStatus = new string[InputData.Length];
                string[] zStatus = new string[InputData.Length];
                string[] lStatus = new string[InputData.Length];
                string[] latch = new string[InputData.Length];
                string[] frequency = new string[InputData.Length];
                string[] latchZVaild = new string[InputData.Length];
                string[] latchExternalVaild = new string[InputData.Length];
                string[] cntSetDone = new string[InputData.Length];
                string[] resetLatchValueValid = new string[InputData.Length];
                string[] compareOffsetDone = new string[InputData.Length];
                string[] compareEnableDone = new string[InputData.Length];
                string[] pulseTrainOutputDone = new string[InputData.Length];

                // Loops on ChannelCount while the arrays use InputData.Length. A shorter read
                // array throws, and the catch returns false.
                for (int i = 0; i < ChannelCount; i++)
                {
                    value[i] = InputData[i].counterValue.ToString();
                    overFlow[i] = InputData[i].overFlow.ToString();
                    underFlow[i] = InputData[i].underFlow.ToString();
                    aStatus[i] = InputData[i].statusOfInputA.ToString();
                    bStatus[i] = InputData[i].statusOfInputB.ToString();
                    zStatus[i] = InputData[i].statusOfInputZ.ToString();
                    lStatus[i] = InputData[i].statusOfInputL.ToString();
                    latch[i] = InputData[i].latchValue.ToString();
                    frequency[i] = InputData[i].frequencyValue.ToString();
                    latchZVaild[i] = InputData[i].latchZValid.ToString();
                    latchExternalVaild[i] = InputData[i].latchExternalValid.ToString();
                    cntSetDone[i] = InputData[i].setCounterDone.ToString();
                    resetLatchValueValid[i] = InputData[i].resetLatchValueValid.ToString();
                    compareOffsetDone[i] = InputData[i].setPositionCompareOffsetDone.ToString();
                    compareEnableDone[i] = InputData[i].enablePositionCompareDone.ToString();
                    pulseTrainOutputDone[i] = InputData[i].enablePulseTrainOutputDone.ToString();
                }
                // Repainting pauses until the EndUpdate below.
                m_infoDataView.DataListTreeView.BeginUpdate();

                if (m_isCounterValueSupported)
                {
                    // Only the counter value also goes into the tree's main data cell.
                    const int dataColumnIdx = 1;
                    for (int i = 0; i < ChannelCount; i++)
                    {
                        m_infoDataView.UpdateColumnTreeViewNodeMainData(i, dataColumnIdx, m_fieldIndexMap[(int)FieldDefine.VALUE], value[i]);
                    }

                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.VALUE], value);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.SET_CNT_DONE], cntSetDone);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.OVERFLOW], overFlow);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.UNDERFLOW], underFlow);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.A_STSTUS], aStatus);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.B_STATUS], bStatus);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.Z_STATUS], zStatus);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.L_STATUS], lStatus);

                }

                // Frequency updates need only frequency value support.
                if (m_isFrequencyValueSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.FREQUENCY], frequency);
                }

                if (m_isLPinLatchSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.LATCH_EXTERNAL_VALID], latchExternalVaild);
                }
              
                if(m_isZPinLatchSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.LATCH_Z_VALID], latchZVaild);
                }

                // Latch value is shown if either latch is supported, matching the shared column.
                if (m_isZPinLatchSupported || m_isLPinLatchSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.LATCH_VALUE], latch);
                }
                
                if (m_isPulseTrainOutputSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT_DONE], pulseTrainOutputDone);
                }

                // The compare done flags and the reset latch valid flag are shown under compare
                // support, which is what added their columns.
                if (m_isPositionCompareSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.RESET_LATCH_VALUE_VALID], resetLatchValueValid);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.COMPARE_OFFSET_DONE], compareOffsetDone);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.COMPARE_ENABLE_DONE], compareEnableDone);
                }
                m_infoDataView.DataListTreeView.EndUpdate();

                // True means the read succeeded and each guarded column was written.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Periodic read-back of the output process data into the list. Only the columns of
        /// supported features are written.
        /// </summary>
        public bool RefreshOutputData()
        {
            UInt32 ChannelCount = 0;
            try
            {
                // Count is read inside the try, so an exception returns false.
                ChannelCount = m_amaxCntModule.GetChannelCount();
                //Read back output data.
                if (!m_amaxCntModule.ReadOutputData(out CntOutputData[] OutputData))
                {
                    AppendStatusBarMesage("Read back Counter output Data Error"); 
                    return false;
                }

                // Arrays are sized from the read-back length, while the loop below runs to the
                // channel count.
                string[] setCnt = new string[OutputData.Length];
                string[] enableZLatch = new string[OutputData.Length];
                string[] enableExternalLatch = new string[OutputData.Length];
                string[] extRising = new string[OutputData.Length];
                string[] extfalling = new string[OutputData.Length];
                string[] enableResetLatchValue = new string[OutputData.Length];
                string[] compareOffsetValue = new string[OutputData.Length];
                string[] compareDirection = new string[OutputData.Length];
                string[] enablePositionCompare = new string[OutputData.Length];
                string[] compareOffsetOffsetValue = new string[OutputData.Length];
                string[] pulseTrainOutputEnable = new string[OutputData.Length];

                // A read-back array shorter than the channel count throws here, and the method
                // returns false.
                for (int i = 0; i < ChannelCount; i++)
                {
                    setCnt[i] = OutputData[i].setCounter.ToString();
                    enableZLatch[i] = OutputData[i].latchZEnable.ToString();
                    enableExternalLatch[i] = OutputData[i].latchExternalEnable.ToString();
                    extRising[i] = OutputData[i].enableLatchExternalRising.ToString();
                    extfalling[i] = OutputData[i].enableLatchExternalFalling.ToString();
                    enableResetLatchValue[i] = OutputData[i].enableResetLatchValue.ToString();
                    compareOffsetValue[i] = OutputData[i].setCompareOffsetValue.ToString();
                    compareDirection[i] = OutputData[i].setCompareDirection.ToString();
                    enablePositionCompare[i] = OutputData[i].enablePositionCompare.ToString();
                    compareOffsetOffsetValue[i] = OutputData[i].setPositionCompareOffsetValue.ToString();
                    pulseTrainOutputEnable[i] = OutputData[i].enablePulseTrainOutput.ToString();
                }

                m_infoDataView.DataListTreeView.BeginUpdate();
                // SET_CNT was added with the counter value columns.
                if (m_isCounterValueSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.SET_CNT], setCnt);
                }
                
                if(m_isLPinLatchSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.ENABLE_LATCH_EXTERNAL], enableExternalLatch);
                }
                
                if(m_isZPinLatchSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.ENABLE_LATCH_Z], enableZLatch);
                }
                // These compare columns share ENABLE_POSITION_COMPARE and SET_COMPARE_OFFSET with
                // RefreshCompareSetting, so a later refresh of either kind overwrites the other's
                // text.
                if (m_isPositionCompareSupported)
                {
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.SET_COMPARE_OFFSET], compareOffsetValue);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.SET_COMPARE_DIRECTION], compareDirection);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.ENABLE_POSITION_COMPARE], enablePositionCompare);
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.SET_COMPARE_OFFSET_VALUE], compareOffsetOffsetValue);
                    // This writes the column shared with the pulse-train block, which exists only
                    // when pulse-train support added it or compare support added it.
                    m_infoDataView.UpdateChannelInfoListView(m_fieldIndexMap[(int)FieldDefine.ENABLE_PULSE_TRAIN_OUTPUT], pulseTrainOutputEnable);
                }

                m_infoDataView.DataListTreeView.EndUpdate();

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Output is read only after input succeeds, so an input failure skips both.
        /// </summary>
        public bool RefreshData()
        {
            // An input failure returns before the output read.
            if (!RefreshInputData())
                return false;
            if (!RefreshOutputData())
                return false;
            return true;
        }

        //在GetConfigFromDevice()函式中只呼叫Refresh函式執行一次讀取，
        //不需要再重新呼叫RefreshData()函式來讀取資料，目的是加速讀取動作。
        public bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig)
        {
            // Marks the config as a counter module and fills a fresh CNT object, replacing any
            // previous one.
            moduleIOConfig.IsCntModule = true;
            moduleIOConfig.Cnt = new CNT();
            // CntTotal is the module's channel count, so ChannelStatus and the copy loop match the
            // cache lengths.
            moduleIOConfig.Cnt.CntTotal = (int)m_amaxCntModule.GetChannelCount();

            // Refresh failures are reported but do not stop this method, so values left from an
            // earlier read can be saved.
            if (m_isCntBoundarySupported)
                RefreshCntBoundarySetting();
            if(m_isLPinLatchSupported || m_isLPinResetSupported)
                RefreshCntLPinSetting();
            if(m_isZPinLatchSupported || m_isZPinResetSupported)
                RefreshCntZPinSetting();
            if (m_isFreqInputSrcSupported)
                RefreshFreqInputSetting();
            if (m_isReversionOfRotationSupported)
                RefreshReversionOfRotation();
            if(m_isPositionCompareSupported)
                RefreshCompareSetting();
            if (m_isPulseTrainOutputSupported)
                RefreshPulseTrainOutputSetting();
            if(m_isPulseGateSupported)
                RefreshPulseGateSetting();
            RefreshCntSetValues();

            RefreshCntSetValues();
            // Mode and filter run without guards, as in TabSelectedIndexChanged.
            RefreshCntMode();
            RefreshDigitalFilter();
            // One status entry per channel, indexed by channel number.
            moduleIOConfig.Cnt.ChannelStatus = new CntChannelStatus[moduleIOConfig.Cnt.CntTotal];
            // One status object per channel, with its settings copied as raw device values.
            for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
            {
                moduleIOConfig.Cnt.ChannelStatus[i] = new CntChannelStatus();
                moduleIOConfig.Cnt.ChannelStatus[i].ChannelNum = i;
                // Mode, filter and set value are copied for each channel without a capability
                // check.
                moduleIOConfig.Cnt.ChannelStatus[i].Mode = m_iCntMode[i];
                // Filter is copied from the digital filter cache.
                moduleIOConfig.Cnt.ChannelStatus[i].Filter = m_iFilter[i];
                moduleIOConfig.Cnt.ChannelStatus[i].SetValue = m_uiCntSetValue[i];
                if (m_isCntBoundarySupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].Boundary = m_uiCntBoundary[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].BoundaryEnable = m_bCntBoundaryEnable[i];
                }
                if (m_isLPinLatchSupported || m_isLPinResetSupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].LpinLatchPolarity = m_iCntLpinPolarity[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].LpinEnable = m_bCntLpinEnable[i];
                    // The function is stored as its enum's int value, and SetConfigToDevice casts
                    // it back to ExternalPinFunction.
                    moduleIOConfig.Cnt.ChannelStatus[i].LpinFunction = (int)m_CntLpinFunction[i];
                }
                if (m_isZPinLatchSupported || m_isZPinResetSupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].ZpinLatchPolarity = m_iCntZpinPolarity[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].ZpinEnable = m_bCntZpinEnable[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].ZpinFunction = (int)m_CntZpinFunction[i];
                }
                if (m_isFreqInputSrcSupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].FrequencyInput = m_iFreqInput[i];
                }
                if (m_isReversionOfRotationSupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].ReversionOfRotation = m_iCntReverseRotation[i];
                }
                if (m_isPositionCompareSupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].CompareEnabled = m_bCompareEnabled[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].CompareSource = m_iCompareSource[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].CompareLPinPolarity = m_iCompareLPinPolarity[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].CompareOutputPolarity = m_iCompareOutputPolarity[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].CompareOutputWidth = m_uiCompareOutputWidth[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].CompareOffsetValue = m_uiCompareOffsetValue[i];
                    // Direction is stored as the device bool, where true means Reverse.
                    moduleIOConfig.Cnt.ChannelStatus[i].CompareDirection = m_bCompareDirection[i];
                }

                if (m_isPulseTrainOutputSupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].PulseTrainOutputEnabled = m_bPulseTrainOutputEnable[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].PulseTrainNegWidth = m_iPulseTrainNegWidth[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].PulseTrainPosWidth = m_iPulseTrainPosWidth[i];
                    moduleIOConfig.Cnt.ChannelStatus[i].PulseTrainNumber = m_iPulseTrainNumber[i];
                }
                if (m_isPulseGateSupported)
                {
                    moduleIOConfig.Cnt.ChannelStatus[i].PulseGatePolarity = m_iPulseGatePolarity[i];
                }
            }
            return false;
        }

        /// <summary>
        /// Writes a saved configuration in a fixed order: mode, filter, Z pin, L pin, set value,
        /// boundary value and enable, gate, frequency input, reversion, then the compare fields
        /// ending with compare enable. The first failing group stops all later groups, and earlier
        /// groups stay applied. It returns true only if every write succeeded.
        /// </summary>
        public bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig)
        {
            //All of the module's setting information needed to be saved
            int[] filter = new int[moduleIOConfig.Cnt.CntTotal];
            // All arrays are sized from CntTotal and read from ChannelStatus, so the config must
            // hold at least CntTotal entries. CntTotal is not checked against the module channel
            // count.
            int[] mode = new int[moduleIOConfig.Cnt.CntTotal];
            int[] zpinPolarity = new int[moduleIOConfig.Cnt.CntTotal];
            int[] lpinPolarity = new int[moduleIOConfig.Cnt.CntTotal];
            bool[] zpinEnable = new bool[moduleIOConfig.Cnt.CntTotal];
            bool[] lpinEnable = new bool[moduleIOConfig.Cnt.CntTotal];
            int[] lpinFunction = new int[moduleIOConfig.Cnt.CntTotal];
            int[] zpinFunction = new int[moduleIOConfig.Cnt.CntTotal];
            UInt32[] setCntValue = new UInt32[moduleIOConfig.Cnt.CntTotal];
            UInt32[] cntBoundaryValue = new UInt32[moduleIOConfig.Cnt.CntTotal];
            bool[] cntBoundaryEnabled = new bool[moduleIOConfig.Cnt.CntTotal];
            int[] freqInput = new int[moduleIOConfig.Cnt.CntTotal];
            int[] reverseRotation = new int[moduleIOConfig.Cnt.CntTotal];
            bool[] compareEnabled = new bool[moduleIOConfig.Cnt.CntTotal];
            int[] compareSource = new int[moduleIOConfig.Cnt.CntTotal];
            int[] compareLPinPolarity = new int[moduleIOConfig.Cnt.CntTotal];
            int[] compareOutputPolarity = new int[moduleIOConfig.Cnt.CntTotal];
            UInt32[] compareOutputWidth = new UInt32[moduleIOConfig.Cnt.CntTotal];
            UInt32[] compareOffsetValue = new UInt32[moduleIOConfig.Cnt.CntTotal];
            bool[] compareDirection = new bool[moduleIOConfig.Cnt.CntTotal];
            int[] pulseGatePolarity = new int[moduleIOConfig.Cnt.CntTotal];

            // ret carries the first failure forward, and each later group starts only while ret is
            // still AmaxSuccess.
            AmaxErr ret = AmaxErr.AmaxSuccess;
            string Msg = "";
            // This loop only copies the config into local arrays. No device call happens until the
            // next loop.
            for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
            {
                // Mode, filter and set value are copied without a capability check. The guarded
                // fields stay zero or false when their feature is unsupported.
                mode[i] = moduleIOConfig.Cnt.ChannelStatus[i].Mode;
                filter[i] = moduleIOConfig.Cnt.ChannelStatus[i].Filter;
                setCntValue[i] = moduleIOConfig.Cnt.ChannelStatus[i].SetValue;
                if (m_isZPinLatchSupported || m_isZPinResetSupported)
                {
                    zpinPolarity[i] = moduleIOConfig.Cnt.ChannelStatus[i].ZpinLatchPolarity;
                    zpinEnable[i] = moduleIOConfig.Cnt.ChannelStatus[i].ZpinEnable;
                    zpinFunction[i] = moduleIOConfig.Cnt.ChannelStatus[i].ZpinFunction;
                }
                if (m_isLPinLatchSupported || m_isLPinResetSupported)
                {
                    lpinPolarity[i] = moduleIOConfig.Cnt.ChannelStatus[i].LpinLatchPolarity;
                    lpinEnable[i] = moduleIOConfig.Cnt.ChannelStatus[i].LpinEnable;
                    lpinFunction[i] = moduleIOConfig.Cnt.ChannelStatus[i].LpinFunction;
                }
                if (m_isCntBoundarySupported)
                {
                    cntBoundaryValue[i] = moduleIOConfig.Cnt.ChannelStatus[i].Boundary;
                    cntBoundaryEnabled[i] = moduleIOConfig.Cnt.ChannelStatus[i].BoundaryEnable;
                }
                if (m_isFreqInputSrcSupported)
                {
                    freqInput[i] = moduleIOConfig.Cnt.ChannelStatus[i].FrequencyInput;
                }
                if (m_isReversionOfRotationSupported)
                {
                    reverseRotation[i] = moduleIOConfig.Cnt.ChannelStatus[i].ReversionOfRotation;
                }
                if (m_isPositionCompareSupported)
                {
                    compareEnabled[i] = moduleIOConfig.Cnt.ChannelStatus[i].CompareEnabled;
                    compareSource[i] = moduleIOConfig.Cnt.ChannelStatus[i].CompareSource;
                    compareLPinPolarity[i] = moduleIOConfig.Cnt.ChannelStatus[i].CompareLPinPolarity;
                    compareOutputPolarity[i] = moduleIOConfig.Cnt.ChannelStatus[i].CompareOutputPolarity;
                    compareOutputWidth[i] = moduleIOConfig.Cnt.ChannelStatus[i].CompareOutputWidth;
                    compareOffsetValue[i] = moduleIOConfig.Cnt.ChannelStatus[i].CompareOffsetValue;
                    compareDirection[i] = moduleIOConfig.Cnt.ChannelStatus[i].CompareDirection;
                }
                if(m_isPulseGateSupported)
                {
                    pulseGatePolarity[i] = moduleIOConfig.Cnt.ChannelStatus[i].PulseGatePolarity;
                }

            }

            // A failure at channel i leaves the channels before i in their new mode.
            for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
            {
                // Mode goes first, so the settings written after it land in the new mode.
                ret = m_amaxCntModule.SetCntMode(i, mode[i]);
                if (ret != AmaxErr.AmaxSuccess) break;
            }
            if (ret != AmaxErr.AmaxSuccess)
            {
                Msg = AmaxHelper.BuildErrorMessage("Set modes", ret);
                AppendStatusBarMesage(Msg);
            }

            // Filter runs only after each mode write succeeded.
            if (ret == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                {
                    ret = m_amaxCntModule.SetInputFilter(i, filter[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;
                }
                if (ret != AmaxErr.AmaxSuccess)
                {
                    Msg = AmaxHelper.BuildErrorMessage("Set Filter", ret);
                    AppendStatusBarMesage(Msg);
                }
            }

            // The Z pin group runs when either Z function is supported, matching how
            // GetConfigFromDevice saved it.
            if (m_isZPinLatchSupported || m_isZPinResetSupported)
            {
                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        // The function is cast back from the saved int, and the polarity is the
                        // raw device value, not a combo index.
                        ret = m_amaxCntModule.SetZpinFunction(i, zpinEnable[i], (ExternalPinFunction)zpinFunction[i], zpinPolarity[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Z pin setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }
            }

            if (m_isLPinLatchSupported || m_isLPinResetSupported)
            {
                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetLpinFunction(i, lpinEnable[i], (ExternalPinFunction)lpinFunction[i], lpinPolarity[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set L pin setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }
            }

            // The set value is written regardless of counter value support.
            if (ret == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                {
                    ret = m_amaxCntModule.SetCntValue(i, setCntValue[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;
                }
                if (ret != AmaxErr.AmaxSuccess)
                {
                    Msg = AmaxHelper.BuildErrorMessage("Set Counter Value", ret);
                    AppendStatusBarMesage(Msg);
                }
            }

            // Boundary value goes before boundary enable, as in the interactive handler.
            if (m_isCntBoundarySupported)
            {
                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetCntBoundaryValue(i, cntBoundaryValue[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Boundary Value", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }
                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetCntBoundaryEnable(i, cntBoundaryEnabled[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Boundary Enable setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }
            }

            // Gate polarity comes after the boundary group and before the frequency input.
            if (m_isPulseGateSupported && ret == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                {
                    ret = m_amaxCntModule.SetZPinAsGatePolarity(i, pulseGatePolarity[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;
                }
                if (ret != AmaxErr.AmaxSuccess)
                {
                    Msg = AmaxHelper.BuildErrorMessage("Set Pulse Gate Polarity setting", ret);
                    AppendStatusBarMesage(Msg);
                }
            }

            // The frequency input source uses the raw saved value.
            if (m_isFreqInputSrcSupported && ret == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                {
                    ret = m_amaxCntModule.SetFreqMeasureInput(i, freqInput[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;
                }
                if (ret != AmaxErr.AmaxSuccess)
                {
                    Msg = AmaxHelper.BuildErrorMessage("Set Frequency Input setting", ret);
                    AppendStatusBarMesage(Msg);
                }
            }
            if (m_isReversionOfRotationSupported && ret == AmaxErr.AmaxSuccess)
            {
                for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                {
                    ret = m_amaxCntModule.SetReversionOfRotation(i, reverseRotation[i]);
                    if (ret != AmaxErr.AmaxSuccess) break;
                }
                if (ret != AmaxErr.AmaxSuccess)
                {
                    Msg = AmaxHelper.BuildErrorMessage("Set Reversion Of Rotation setting", ret);
                    AppendStatusBarMesage(Msg);
                }
            }
            // Compare fields go in the order source, latch polarity, output polarity, width,
            // offset with direction, then enable.
            if(m_isPositionCompareSupported)
            {
                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetPositionCompareSourceSelect(i, compareSource[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Compare Source setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetPositionCompareLatchPolarity(i, compareLPinPolarity[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Compare Latch Polarity setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetPositionCompareOutputPolarity(i, compareOutputPolarity[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Compare Output Polarity setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetPositionCompareOutputWidth(i, compareOutputWidth[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Compare Output Width setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }

                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        // Offset and direction share one call, as in SetPositionCompareSetting.
                        ret = m_amaxCntModule.SetCompareOffsetValue(i, compareOffsetValue[i], compareDirection[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Compare Offset Value setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }

                // Enable is written last, after source, polarities, width and offset are in place.
                if (ret == AmaxErr.AmaxSuccess)
                {
                    for (int i = 0; i < moduleIOConfig.Cnt.CntTotal; i++)
                    {
                        ret = m_amaxCntModule.SetPositionCompareEnable(i, compareEnabled[i]);
                        if (ret != AmaxErr.AmaxSuccess) break;
                    }
                    if (ret != AmaxErr.AmaxSuccess)
                    {
                        Msg = AmaxHelper.BuildErrorMessage("Set Compare enable setting", ret);
                        AppendStatusBarMesage(Msg);
                    }
                }
            }
            // True only if ret is still AmaxSuccess after the last group that ran.
            return ret == AmaxErr.AmaxSuccess;
        }

        /// <summary>
        /// Tells the host that this page takes part in saving and loading the configuration.
        /// </summary>
        public bool IsSupportLoadSaveConfig()
        {
            return true;
        }
    }
}
