/*
 * Presents and edits an alarm table in which each of 128 rows links one input channel and a
 * trigger value to an output channel and the value to drive. At construction it sorts the live
 * sub-devices into input and output module lists, and every later lookup, value check and
 * display-format choice goes through those lists. It then reads the stored rule file back from the
 * device over FTP and fills the table only when that file's device list matches the live topology.
 * Later edits arrive as view events, and rows are serialized to one JSON layout that is used for
 * upload, local save and local load. A view timer polls alarm status and suspends polling after
 * repeated failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.IOUserCtl;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Advantech.AmaxForm.ConfigPages.Alarm
{
    class AlarmPres
    {
        /// <summary>
        /// Number of rows the view table is built with; it is also the row count handed to the JSON
        /// helper.
        /// </summary>
        const int m_alarmCount = 128;
        /// <summary>
        /// Status strip shared with the host form; this page writes only its second item, so the
        /// strip must hold at least two items.
        /// </summary>
        private System.Windows.Forms.StatusStrip m_statusBarMain;
        private IAlarmView m_view;
        private EcatSystem m_ecatSys;
        /// <summary>
        /// Input-capable modules (AI, DI, counter, power). Only the constructor fills this list,
        /// through InitialDeviceInfo; it resolves group/slot pairs to module type, slot name and
        /// channel count.
        /// </summary>
        private List<AlarmDeviceInfo> m_inputDeviceList = new List<AlarmDeviceInfo>();
        /// <summary>
        /// Output modules (AO or DO) that alarm rows can drive, filled alongside the input list.
        /// </summary>
        private List<AlarmDeviceInfo> m_outputDeviceList = new List<AlarmDeviceInfo>();

        /// <summary>
        /// Remote folder for the rule file. The local temp copy and the remote file share the same
        /// file name.
        /// </summary>
        private const string AlarmConfigRemotePath = "/SysAlarm";
        private const string AlarmJsonFileName = "AlarmTbInfo.json";
        /// <summary>
        /// Key names of the rule file. IORelateList holds one object per row, keyed Pnt# plus the
        /// row position. Each row has State, Input and Output, and each endpoint carries Gid,
        /// SubId, Ch, the PDO Index/SubIndex, and then DetectVal/ConditionLevel for inputs or
        /// ActVal for outputs.
        /// </summary>
        private const string jsonIOListName = "IORelateList", jsonIOListPntName = "Pnt#", jsonPntStatusName = "State", jsonPntInputName = "Input", jsonPntOutputName = "Output", jsonIOGroupIdName = "Gid", jsonIOChannelName = "Ch", jsonIOSubIdName = "SubId", jsonIOIndexName = "Index", jsonIOSubIdnexName = "SubIndex", jsonInputValueName = "DetectVal", jsonInputTypeName = "ConditionLevel", jsonOutputValueName = "ActVal";
        /// <summary>
        /// Device list read from the most recently compared config file. CompareDeviceInfoWithFile
        /// sets it, and the callers that open the compare dialog read it right afterwards.
        /// </summary>
        private List<FmDeviceInfo> m_deviceListInFile;
        /// <summary>
        /// One settings dialog is reused for every Input/Output cell edit; its events are wired
        /// once, in the constructor.
        /// </summary>
        private AlarmSettingView m_alarmSettingView;
        /// <summary>
        /// Upper bound for counter trigger values on channel 0 and on any channel other than 1;
        /// equals uint.MaxValue.
        /// </summary>
        private uint Counter0BoundaryMax = 4294967295;
        /// <summary>
        /// Upper bound for trigger values on counter channel 1 (65535).
        /// </summary>
        private uint Counter1BoundaryMax = 0xFFFF;

        /// <summary>
        /// Polling state, mirrored to the view. The setter acts only on a change. Switching off
        /// also blanks the second status-bar item and zeroes the scan and fail counters, so the
        /// next run counts from 1 again.
        /// </summary>
        public bool TimerStatus
        {
            get => m_timerStatus;
            set
            {
                if (m_timerStatus != value)
                {
                    m_timerStatus = value;
                    m_view.SetTimerStatus(m_timerStatus);
                    if (!m_timerStatus)
                    {
                        // Items[1] is the status-bar slot this page uses for polling progress.
                        m_statusBarMain.Items[1].BackColor = System.Drawing.Color.White;
                        m_statusBarMain.Items[1].Text = "";
                        m_iScanCount = m_iFailCount = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Shown in the status bar as the polling interval. It is also the wait, in milliseconds,
        /// between enabling FTP and the first FTP operation.
        /// </summary>
        const int m_timerInterval = 1000;
        /// <summary>
        /// Consecutive failed polls; any successful poll resets it to 0.
        /// </summary>
        private int m_iFailCount = 0;
        /// <summary>
        /// Successful polls since polling last switched off; it also paces the forced GC.Collect.
        /// </summary>
        private int m_iScanCount = 0;
        private bool m_timerStatus;

        /// <summary>
        /// Wires all view events, then builds the device lists before InitialAlarmTable, so each
        /// row defaults to the first input and output module (null when a list is empty). The
        /// stored file is read last because parsing it looks up slot names in the lists just built.
        /// </summary>
        public AlarmPres(IAlarmView view, EcatSystem EcatSystem, ref StatusStrip statusBarMain)
        {
            this.m_view = view;
            this.m_ecatSys = EcatSystem;
            this.m_statusBarMain = statusBarMain;
            this.m_view.InputDevice += AlarmSetting_InputDevice;
            this.m_view.OutputDevice += AlarmSetting_OutputDevice;
            this.m_view.InputValue += AlarmSetting_InputValue;
            this.m_view.OutputValue += AlarmSetting_OutputValue;
            this.m_view.ResetSingleAlarm += AlarmSetting_ResetSingleAlarm;
            this.m_view.UpdateTopology += View_UpdateTopology;
            this.m_view.ShowDevicesRecord += View_ShowDevicesRecord;
            this.m_view.SaveAlarmSetting += View_SaveAlarmSetting;
            this.m_view.LoadAlarmSetting += View_LoadAlarmSetting;
            this.m_view.TimerTick += View_OnTimerTick;

            this.m_timerStatus = false;

            InitialDeviceInfo();
            object first_input = m_inputDeviceList.Count > 0 ? (object)m_inputDeviceList.First() : null;
            object first_output = m_outputDeviceList.Count > 0 ? (object)m_outputDeviceList.First() : null;
            this.m_view.InitialAlarmTable(m_alarmCount, first_input, first_output);

            this.m_alarmSettingView = new AlarmSettingView();
            this.m_alarmSettingView.ApplySetting += AlarmSetting_ApplySetting;
            this.m_alarmSettingView.GroupIndexChanged += AlarmSetting_GroupIndexChanged;
            this.m_alarmSettingView.SlotIndexChanged += AlarmSetting_SlotIndexChanged;

            InitialViewFromDeviceFile();
        }

        /// <summary>
        /// Classifies each sub-device whose group id is not in conflict. The input chain takes the
        /// first match in the order AI, DI, counter, power, and the output chain takes AO, then DO.
        /// One module therefore adds at most one entry to each list, and a module with both AI and
        /// AO lands in both. Power modules that report no channels are left out.
        /// </summary>
        private void InitialDeviceInfo()
        {
            // Clearing first keeps a repeat call from adding duplicate entries.
            this.m_inputDeviceList.Clear();
            this.m_outputDeviceList.Clear();
            int subDeviceCount = m_ecatSys.GetSubDeviceCount();
            for (int slotId = 0; slotId < subDeviceCount; slotId++)
            {
                var subDevice = m_ecatSys.GetEcatSubDevice(slotId);
                var info = subDevice.GetDeviceInfo();
                if (!info.IsGroupIdComplict)
                {
                    var mask = subDevice.GetFunctionBitMap();
                    if ((mask & FunctionBitMap.AI) == FunctionBitMap.AI)
                    {
                        var aiModule = (AiModule)m_ecatSys.GetModule(slotId, FunctionBitMap.AI);
                        var chCount = aiModule.GetChannelCount();
                        int rangeCode = 0;
                        // The list entry's value format comes from channel 0's range. Per-channel
                        // formats are looked up again whenever a rule is read or applied.
                        aiModule.GetRange(0, ref rangeCode);
                        var valueFormat = Advantech.AmaxLib.AmaxHelper.GetValueFormatByRange(rangeCode);

                        // slotName reads like "S3: <product type>". GetSettingInfo later recovers
                        // the slot number from the text between the S and the colon.
                        AlarmDeviceInfo deviceInfo = new AlarmDeviceInfo()
                        {
                            groupId = info.GroupId,
                            slot = info.SlotId,
                            slotName = $"S{info.SlotId}: {info.ProductType}",
                            channelCount = (int)chCount,
                            type = FunctionBitMap.AI,
                            valueFormat = valueFormat
                        };
                        this.m_inputDeviceList.Add(deviceInfo);
                    }
                    else if ((mask & FunctionBitMap.DI) == FunctionBitMap.DI)
                    {
                        var diModule = (DiModule)m_ecatSys.GetModule(slotId, FunctionBitMap.DI);
                        var chCount = diModule.GetChannelCount();

                        AlarmDeviceInfo deviceInfo = new AlarmDeviceInfo()
                        {
                            groupId = info.GroupId,
                            slot = info.SlotId,
                            slotName = $"S{info.SlotId}: {info.ProductType}",
                            channelCount = (int)chCount,
                            type = FunctionBitMap.DI,
                            valueFormat = "0"
                        };
                        this.m_inputDeviceList.Add(deviceInfo);
                    }
                    else if ((mask & FunctionBitMap.CNT) == FunctionBitMap.CNT)
                    {
                        var cntModule = (CounterModule)m_ecatSys.GetModule(slotId, FunctionBitMap.CNT);
                        var chCount = cntModule.GetChannelCount();

                        AlarmDeviceInfo deviceInfo = new AlarmDeviceInfo()
                        {
                            groupId = info.GroupId,
                            slot = info.SlotId,
                            slotName = $"S{info.SlotId}: {info.ProductType}",
                            channelCount = (int)chCount,
                            type = FunctionBitMap.CNT,
                            valueFormat = "0"
                        };
                        this.m_inputDeviceList.Add(deviceInfo);
                    }
                    else if ((mask & FunctionBitMap.Power) == FunctionBitMap.Power)
                    {
                        var pwrModule = (PowerModule)m_ecatSys.GetModule(slotId, FunctionBitMap.Power);
                        var chCount = pwrModule.GetChannelCount();
                        if (chCount > 0)
                        {
                            AlarmDeviceInfo deviceInfo = new AlarmDeviceInfo()
                            {
                                groupId = info.GroupId,
                                slot = info.SlotId,
                                slotName = $"S{info.SlotId}: {info.ProductType}",
                                channelCount = (int)chCount,
                                type = FunctionBitMap.Power,
                                valueFormat = "0"
                            };
                            this.m_inputDeviceList.Add(deviceInfo);
                        }
                    }

                    // The output test is a separate if, not part of the input else-if chain, so a
                    // module can be both an input and an output.
                    if ((mask & FunctionBitMap.AO) == FunctionBitMap.AO)
                    {
                        var aoModule = (AoModule)m_ecatSys.GetModule(slotId, FunctionBitMap.AO);
                        var chCount = aoModule.GetChannelCount();
                        int rangeCode = 0;
                        aoModule.GetRange(0, ref rangeCode);
                        var valueFormat = Advantech.AmaxLib.AmaxHelper.GetValueFormatByRange(rangeCode);

                        AlarmDeviceInfo deviceInfo = new AlarmDeviceInfo()
                        {
                            groupId = info.GroupId,
                            slot = info.SlotId,
                            slotName = $"S{info.SlotId}: {info.ProductType}",
                            channelCount = (int)chCount,
                            type = FunctionBitMap.AO,
                            valueFormat = valueFormat
                        };
                        this.m_outputDeviceList.Add(deviceInfo);
                    }
                    else if ((mask & FunctionBitMap.DO) == FunctionBitMap.DO)
                    {
                        var doModule = (DoModule)m_ecatSys.GetModule(slotId, FunctionBitMap.DO);
                        var chCount = doModule.GetChannelCount();

                        AlarmDeviceInfo deviceInfo = new AlarmDeviceInfo()
                        {
                            groupId = info.GroupId,
                            slot = info.SlotId,
                            slotName = $"S{info.SlotId}: {info.ProductType}",
                            channelCount = (int)chCount,
                            type = FunctionBitMap.DO,
                            valueFormat = "0"
                        };
                        this.m_outputDeviceList.Add(deviceInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the table from the rule file stored on the device. A failed read-back and a
        /// topology mismatch both show Unmatched and leave the default rows. On a match the status
        /// reads Matched even if parsing then fails and returns null; in that case the table is
        /// left untouched.
        /// </summary>
        private void InitialViewFromDeviceFile()
        {
            var fileName = AlarmJsonFileName;
            var dir = FtpHelper.GetTempPath();
            // Copies the device's rule file into the local temp folder; the compare and parse
            // steps both read that local copy.
            if (!FtpHelper.ReadBackConfigFromDevice(this.m_ecatSys, dir, fileName, AlarmConfigRemotePath, out string errMsg))
            {
                //show release config to view
                this.m_view.UpdateTopologyStatus(AlarmTopologyState.Unmatched.ToString());
                return;
            }
            

            //step.2 compare topology info with config file
            if (CompareDeviceInfoWithFile(dir + fileName, out List<FmDeviceInfo> deviceListNow) == true)
            {
                //show current status to view
                this.m_view.UpdateTopologyStatus(AlarmTopologyState.Matched.ToString());

                //step.3 read config from file and show config release to view
                ReadAlarmSettingsFromConfigFile(dir + fileName, out List<AlarmSettingInfo> settings);
                if (settings != null)
                    this.m_view.UpdateAlarmTable(settings);
            }
            else
            {
                //show release config to view
                this.m_view.UpdateTopologyStatus(AlarmTopologyState.Unmatched.ToString());
            }

        }

        /// <summary>
        /// Loads the device list recorded in the file into m_deviceListInFile and compares it with
        /// the live list through the helper. The live list comes back through deviceListNow in
        /// either case, ready for the compare dialog.
        /// </summary>
        private bool CompareDeviceInfoWithFile(string fileName, out List<FmDeviceInfo> deviceListNow)
        {
            this.m_deviceListInFile = null;
            JsonDeviceInfoHelper.ReadAlarmDeviceListFromConfigFile(fileName, out m_deviceListInFile);
            deviceListNow = GetCurrentDeviceList();

            if (!JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(deviceListNow, m_deviceListInFile))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lists every sub-device without a group id conflict, whatever its function. Each entry
        /// carries product code, revision, name, group and slot, so the topology check also covers
        /// modules that play no alarm role.
        /// </summary>
        private List<FmDeviceInfo> GetCurrentDeviceList()
        {
            //check device list first
            int subDeviceCount = m_ecatSys.GetSubDeviceCount();
            List<FmDeviceInfo> deviceListNow = new List<FmDeviceInfo>();
            for (int slotId = 0; slotId < subDeviceCount; slotId++)
            {
                var device = m_ecatSys.GetEcatSubDevice(slotId);
                var info = device.GetDeviceInfo();
                if (!info.IsGroupIdComplict)
                {
                    FmDeviceInfo deviceInfo = new FmDeviceInfo()
                    {
                        productCode = info.ProductCode,
                        revisionNumber = info.Revision,
                        deviceName = info.ProductType,
                        groupID = info.GroupId,
                        slotID = info.SlotId
                    };
                    deviceListNow.Add(deviceInfo);
                }
            }
            return deviceListNow;
        }

        /// <summary>
        /// Parses the "IORelateList" object back into rows. Any exception stops parsing and is
        /// swallowed, and settings comes back null so the caller can treat the read as failed. That
        /// includes a rule whose group and slot are not in the live module lists, because FindIndex
        /// returns -1.
        /// </summary>
        private void ReadAlarmSettingsFromConfigFile(string fileName, out List<AlarmSettingInfo> settings)
        {
            settings = new List<AlarmSettingInfo>();
            try
            {
                var fileText = File.ReadAllText(fileName);
                var jsonObj = JObject.Parse(fileText);
                // GetValue returns null for a missing IORelateList key, and calling ToObject on
                // that null throws. The read then ends in the catch with settings null rather than
                // in the message branch below.
                var jsonList = jsonObj.GetValue(jsonIOListName).ToObject<JObject>();

                if (jsonList != null)
                    foreach (var item in jsonList.Properties())
                    {
                        var jsonItem = jsonList.GetValue(item.Name).ToObject<JObject>();
                        if (jsonItem != null)
                        {
                            AlarmSettingInfo setting = new AlarmSettingInfo();

                            //index
                            string strIndex = item.Name;
                            // The row position comes from the property name, so "Pnt#7" becomes 7.
                            // A name that does not reduce to an integer throws and ends the whole
                            // read.
                            strIndex = strIndex.Replace(jsonIOListPntName, "");

                            setting.index = Convert.ToInt32(strIndex);

                            //isEnable
                            string strState = (string)jsonItem[jsonPntStatusName];
                            // Only the exact string "enable" turns a row on; any other text reads
                            // as disabled.
                            setting.isEnable = (strState == "enable") ? true : false;

                            //input
                            var jsonInput = jsonItem.GetValue(jsonPntInputName).ToObject<JObject>();
                            if (jsonInput != null)
                            {
                                setting.inputGroupId = (int)jsonInput[jsonIOGroupIdName];
                                setting.inputSlot = (int)jsonInput[jsonIOSubIdName];
                                var inputIndex = this.m_inputDeviceList.FindIndex(x => x.groupId == setting.inputGroupId && x.slot == setting.inputSlot);
                                setting.inputSlotName = this.m_inputDeviceList[inputIndex].slotName;
                                setting.inputChannel = (int)jsonInput[jsonIOChannelName];
                                setting.inputValue = (double)jsonInput[jsonInputValueName];
                                setting.alarmType = (int)jsonInput[jsonInputTypeName];
                                // For AI the input format comes from the range of the chosen
                                // channel on the live module; the other input types display
                                // integers.
                                switch (this.m_inputDeviceList[inputIndex].type)
                                {
                                    case FunctionBitMap.AI:
                                        // The sub-device id is resolved from group and slot, not
                                        // taken from a list position.
                                        int subDeviceId = this.m_ecatSys.GetSubDeviceId(setting.inputGroupId, setting.inputSlot);
                                        var aiModule = (AiModule)this.m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AI);
                                        int rangeCode = 0;
                                        aiModule.GetRange(setting.inputChannel, ref rangeCode);
                                        setting.inputValueFormat = Advantech.AmaxLib.AmaxHelper.GetValueFormatByRange(rangeCode);
                                        break;
                                    case FunctionBitMap.DI:
                                        setting.inputValueFormat = "0";
                                        break;
                                    case FunctionBitMap.CNT:
                                        setting.inputValueFormat = "0";
                                        break;
                                    case FunctionBitMap.Power:
                                        setting.inputValueFormat = "0";
                                        break;
                                }
                            }

                            //output
                            var jsonOutput = jsonItem.GetValue(jsonPntOutputName).ToObject<JObject>();
                            if (jsonOutput != null)
                            {
                                setting.outputGroupId = (int)jsonOutput[jsonIOGroupIdName];
                                setting.outputSlot = (int)jsonOutput[jsonIOSubIdName];
                                var outputIndex = this.m_outputDeviceList.FindIndex(x => x.groupId == setting.outputGroupId && x.slot == setting.outputSlot);
                                setting.outputSlotName = this.m_outputDeviceList[outputIndex].slotName;
                                setting.outputChannel = (int)jsonOutput[jsonIOChannelName];
                                switch (this.m_outputDeviceList[outputIndex].type)
                                {
                                    case FunctionBitMap.AO:
                                        int subDeviceId = this.m_ecatSys.GetSubDeviceId(setting.outputGroupId, setting.outputSlot);
                                        var aoModule = (AoModule)this.m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
                                        // ActVal holds the raw AO code that MakeAlarmJsonObject
                                        // wrote. It is cast to ushort and scaled back to
                                        // engineering units for the table.
                                        setting.outputValue = aoModule.AoTransferToScaleData(setting.outputChannel, (ushort)jsonOutput[jsonOutputValueName]);
                                        int rangeCode = 0;
                                        aoModule.GetRange(setting.outputChannel, ref rangeCode);
                                        setting.outputValueFormat = Advantech.AmaxLib.AmaxHelper.GetValueFormatByRange(rangeCode);
                                        break;
                                    // DO targets, and any other output type, keep the stored
                                    // number unchanged.
                                    case FunctionBitMap.DO:
                                        setting.outputValue = (double)jsonOutput[jsonOutputValueName];
                                        setting.outputValueFormat = "0";
                                        break;
                                    default:
                                        setting.outputValue = (double)jsonOutput[jsonOutputValueName];
                                        break;
                                }
                            }

                            // Rows are added in file order; the index field carries each row's
                            // position.
                            settings.Add(setting);
                        }
                    }
                else
                {
                    this.m_view.ShowMessage(true, "Failed to get alarm config from Device");
                }
            }
            catch (Exception ex)
            {
                var dumyMsg = ex.Message;
                settings = null;
            }
        }

        /// <summary>
        /// Builds the document used for upload and save. The helper first writes its part into
        /// jsonObj from the live system. Then each table row becomes Pnt#&lt;position&gt;, numbered
        /// from 0 in table order whatever index the row carried. Each endpoint is stored with
        /// group, slot and channel plus the PDO object index and subindex taken from the live
        /// module; these stay 0/0 when the module cannot be found.
        /// </summary>
        private JObject MakeAlarmJsonObject()
        {
            JObject jsonObj = new JObject();
            JsonDeviceInfoHelper.AlarmJsonObject(m_alarmCount, this.m_ecatSys, jsonObj);

            List<AlarmSettingInfo> list = this.m_view.GetAllAlarmSetting();
            JObject jsonSettingsObj = new JObject();
            int i = 0;
            foreach (var setting in list)
            {
                //PDO entry info
                GetInputOdInfo(setting.inputGroupId, setting.inputSlot, setting.inputChannel, out uint inputOdIndex,
                    out uint inputOdSubIndex);


                // The trigger value and condition level are stored exactly as the table holds
                // them.
                JObject inputObj = new JObject
                {
                    { jsonIOGroupIdName, setting.inputGroupId },
                    { jsonIOSubIdName, setting.inputSlot },
                    { jsonIOChannelName, setting.inputChannel },
                    { jsonIOIndexName, inputOdIndex },
                    { jsonIOSubIdnexName, inputOdSubIndex },
                    { jsonInputValueName, setting.inputValue },
                    { jsonInputTypeName, setting.alarmType },
                };

                GetOutputOdInfo(setting.outputGroupId, setting.outputSlot, setting.outputChannel, out uint outputOdIndex,
                    out uint outputOdSubIndex);
                JObject outputObj = new JObject
                {
                    { jsonIOGroupIdName, setting.outputGroupId },
                    { jsonIOSubIdName, setting.outputSlot },
                    { jsonIOChannelName, setting.outputChannel },
                    { jsonIOIndexName, outputOdIndex },
                    { jsonIOSubIdnexName, outputOdSubIndex },
                };

                // AO targets are converted back to the module's raw ushort code, the inverse of
                // the AoTransferToScaleData step in the reader. DO values, and targets whose
                // group/slot matches no output module, are stored as the table value.
                var outputIndex = m_outputDeviceList.FindIndex(x =>
                    x.groupId == setting.outputGroupId && x.slot == setting.outputSlot);
                if (outputIndex >= 0)
                {
                    if (m_outputDeviceList[outputIndex].type == FunctionBitMap.AO)
                    {
                        int subId = m_ecatSys.GetSubDeviceId(setting.outputGroupId, setting.outputSlot);
                        var aoModule = (AoModule)m_ecatSys.GetModule(subId, FunctionBitMap.AO);
                        ushort rawData = aoModule.AoTransferToRawData(setting.outputChannel, setting.outputValue);
                        outputObj.Add(jsonOutputValueName, rawData);
                    }
                    else
                    {
                        outputObj.Add(jsonOutputValueName, setting.outputValue);
                    }
                }
                else
                {
                    outputObj.Add(jsonOutputValueName, setting.outputValue);
                }


                JObject settingObj = new JObject
                {
                    { jsonPntStatusName, (setting.isEnable ? "enable" : "disable") },
                    { jsonPntInputName, inputObj },
                    { jsonPntOutputName, outputObj },
                };

                // Example: the third row in the table is stored as "Pnt#2".
                jsonSettingsObj.Add($"{jsonIOListPntName}{i}", settingObj);
                i++;
            }

            jsonObj.Add(jsonIOListName, jsonSettingsObj);
            return jsonObj;
        }

        /// <summary>
        /// Finds where an input channel's value sits in the sub-device's input PDO. The entry name
        /// depends on the module type: the AI raw-value field under the channel prefix, the DI or
        /// power bit by channel, or a counter name supplied by the module. The name is resolved
        /// through GetInPdoOdEntry. Both outputs stay 0 when the group/slot is not an input module,
        /// the sub-device is null, or no name is built.
        /// </summary>
        private void GetInputOdInfo(int groupId, int slot, int channelIndex, out uint odIndex, out uint odSubIndex)
        {
            odIndex = 0;
            odSubIndex = 0;
            var index = m_inputDeviceList.FindIndex(x => x.groupId == groupId && x.slot == slot);
            if (index >= 0)
            {
                int subId = m_ecatSys.GetSubDeviceId(groupId, slot);
                var device = m_ecatSys.GetEcatSubDevice(subId);
                if (device != null)
                {
                    string pdoName = string.Empty;
                    switch (m_inputDeviceList[index].type)
                    {
                        case FunctionBitMap.AI:
                            pdoName = string.Format(AiModule.AiChannelPrefix, channelIndex) + AiModule.InputPdoFieldRaw;
                            break;
                        case FunctionBitMap.DI:
                            pdoName = string.Format(DiModule.InputPdoFieldDi, channelIndex);
                            break;
                        case FunctionBitMap.CNT:
                            var cntModule = (CounterModule)m_ecatSys.GetModule(subId, FunctionBitMap.CNT);
                            if (cntModule != null)
                            {
                                pdoName = string.Format(cntModule.GetInputPdoEntryName(CounterModule.InputPdoFieldCounterValueColumnName, channelIndex));
                            }
                            break;
                        case FunctionBitMap.Power:
                            pdoName = string.Format(PowerModule.InputPdoFieldDi, channelIndex);
                            break;
                    }

                    if (!string.IsNullOrEmpty(pdoName))
                    {
                        var pdoEntry = device.Pdo.GetInPdoOdEntry(pdoName);
                        odIndex = pdoEntry.Index;
                        odSubIndex = pdoEntry.SubIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Output counterpart of GetInputOdInfo: AO and DO entry names are built per channel and
        /// resolved in the output PDO. Both results stay 0 when the group/slot is not an output
        /// module or the sub-device is null.
        /// </summary>
        private void GetOutputOdInfo(int groupId, int slot, int channelIndex, out uint odIndex, out uint odSubIndex)
        {
            odIndex = 0;
            odSubIndex = 0;
            var index = m_outputDeviceList.FindIndex(x => x.groupId == groupId && x.slot == slot);
            if (index >= 0)
            {
                int subId = m_ecatSys.GetSubDeviceId(groupId, slot);
                var device = m_ecatSys.GetEcatSubDevice(subId);
                if (device != null)
                {
                    string pdoName = string.Empty;
                    switch (m_outputDeviceList[index].type)
                    {
                        case FunctionBitMap.AO:
                            pdoName = string.Format(AoModule.UiControlFieldAoOutput, channelIndex);
                            break;
                        case FunctionBitMap.DO:
                            pdoName = string.Format(DoModule.OutputPdoFieldDo, channelIndex);
                            break;
                    }

                    if (!string.IsNullOrEmpty(pdoName))
                    {
                        var pdoEntry = device.Pdo.GetOutPdoOdEntry(pdoName);
                        odIndex = pdoEntry.Index;
                        odSubIndex = pdoEntry.SubIndex;
                    }
                }
            }
        }

        #region Emit Events of UI

        /// <summary>
        /// Uploads the current table as the device's alarm rules. The JSON is first written to the
        /// temp folder, overwriting any earlier copy, and that file is then sent under the same
        /// name into the remote alarm folder.
        /// </summary>
        private void View_UpdateTopology(object sender, EventArgs e)
        {
            var jsonObj = MakeAlarmJsonObject();
            string ConfigFileName = AlarmJsonFileName;
            string LocalFilePath = FtpHelper.GetTempPath();

            using (var sw = new StreamWriter(LocalFilePath + ConfigFileName))
            {
                JsonSerializerSettings setting = new JsonSerializerSettings
                {
                    Formatting = Formatting.Indented
                };
                string str = JsonConvert.SerializeObject(jsonObj, setting);
                sw.Write(str);
            }

            // FTP must be on for the folder and upload steps. If switching it on fails, nothing is
            // sent and the local file remains.
            if (!this.m_ecatSys.SetFtpState(true))
            {
                this.m_view.ShowMessage(true, "Failed to SetFtpState to enable");
                return;
            }

            // Blocks the UI thread for m_timerInterval (1000 ms) before the first FTP connection.
            Thread.Sleep(m_timerInterval);
            bool transferred = true;
            // The upload is attempted only when the folder step succeeded, because it sits in an
            // else-if.
            if (!FtpHelper.CreateRemoteFolder(this.m_ecatSys.IpAddress, AlarmConfigRemotePath))
            {
                this.m_view.ShowMessage(true, $"Failed to Create folder in Device");
                transferred = false;
            }
            else
            if (!FtpHelper.TransferConfigFileToDevice(this.m_ecatSys.IpAddress, LocalFilePath, ConfigFileName,
                    AlarmConfigRemotePath,
                    ConfigFileName))
            {
                this.m_view.ShowMessage(true, $"Failed to Transfer Config File to Device");
                transferred = false;
            }

            // FTP is turned off even when folder creation or upload failed. In that case the
            // error message shows and the method returns without the notify call or the Matched
            // status.
            if (!this.m_ecatSys.SetFtpState(false))
            {
                this.m_view.ShowMessage(true, "Failed to SetFtpState to disable");
                return;
            }
            if (!transferred)
                return;

            // The device is told to re-check its alarm config, and the status set to Matched, only
            // after a completed upload and a successful FTP shut-down.
            this.m_ecatSys.NotifyCheckAlarmConfig();
            this.m_view.ShowMessage(false, "Apply Config Successfully");
            this.m_view.UpdateTopologyStatus(AlarmTopologyState.Matched.ToString());
        }

        /// <summary>
        /// Opens the compare dialog for the file on the device, with the clear button enabled. A
        /// mismatch shows a warning, but the dialog still opens so both lists can be inspected. A
        /// missing file stops the method before the dialog.
        /// </summary>
        private void View_ShowDevicesRecord(object sender, EventArgs e)
        {
            var fileName = AlarmJsonFileName;
            var dir = FtpHelper.GetTempPath();
            List<FmDeviceInfo> deviceList = new List<FmDeviceInfo>();

            if (!FtpHelper.ReadBackConfigFromDevice(this.m_ecatSys, dir, fileName, AlarmConfigRemotePath, out string errMsg))
            {
                this.m_view.ShowMessage(true, $"No config file found");
                return;
            }

            //step.2 compare topology info with config file
            if (CompareDeviceInfoWithFile(dir + fileName, out List<FmDeviceInfo> deviceListNow) == false)
            {
                this.m_view.ShowMessage(true, $"The current list of sub-devices not match the config file stored in the remote device.");
            }

            ShowCompareListView(deviceListNow, this.m_deviceListInFile, true);
        }

        /// <summary>
        /// The dialog takes the file list first and the live list second. The view is cast to
        /// Control for font scaling, so the IAlarmView implementation has to be a Control or this
        /// cast throws.
        /// </summary>
        private void ShowCompareListView(List<FmDeviceInfo> deviceListNow, List<FmDeviceInfo> deviceListFile, bool enableClearButton)
        {
            FormSubDeviceCompareTable listView = new FormSubDeviceCompareTable(deviceListFile, deviceListNow, enableClearButton);
            Advantech.AdamForm.UtClass.ApplyAutoFontSizeToStandaloneDialog(listView, (Control)this.m_view);

            //add function pointer to clear config file in device
            if (enableClearButton)
            {
                // The clear handler is attached only for the device-file case, so a file loaded
                // from disk cannot be cleared from this dialog.
                listView.ClearFlexibleModeConfigFile += () =>
                {
                    ClearAlarmConfigFile();
                };
            }
            listView.ShowDialog();
        }

        /// <summary>
        /// Deletes the rule file from the device over FTP. After success the device is notified,
        /// the rows return to the first input and output modules, and the status becomes Unmatched,
        /// since no stored file remains to match.
        /// </summary>
        private void ClearAlarmConfigFile()
        {
            var ConfigFileName = AlarmJsonFileName;

            if (!this.m_ecatSys.SetFtpState(true))
            {
                this.m_view.ShowMessage(true, "Failed to Set Ftp State to enable");
                return;
            }
            Thread.Sleep(m_timerInterval);
            bool cleared = true;
            // Because of the &&, the delete runs only for an existing file; a missing file leaves
            // cleared true and counts as success.
            if (FtpHelper.CheckFileExisted(this.m_ecatSys.IpAddress, ConfigFileName, AlarmConfigRemotePath) &&
                !FtpHelper.DeleteFileFromDevice(this.m_ecatSys.IpAddress, ConfigFileName, AlarmConfigRemotePath))
            {
                this.m_view.ShowMessage(true, "Failed to Clear config file");
                cleared = false;
            }

            // FTP is switched off even after a failed delete. A failed switch-off returns before
            // the cleared check, so only that message shows.
            if (!this.m_ecatSys.SetFtpState(false))
            {
                this.m_view.ShowMessage(true, "Failed to Set Ftp State to disable");
                return;
            }
            if (!cleared)
                return;

            this.m_ecatSys.NotifyCheckAlarmConfig();

            object first_input = m_inputDeviceList.Count > 0 ? (object)m_inputDeviceList.First() : null;
            object first_output = m_outputDeviceList.Count > 0 ? (object)m_outputDeviceList.First() : null;
            this.m_view.ResetAlarmTable(first_input, first_output);

            this.m_view.ShowMessage(false, "Apply Setting Successfully");
            this.m_view.UpdateTopologyStatus(AlarmTopologyState.Unmatched.ToString());
        }

        /// <summary>
        /// Writes the same JSON that is uploaded, live PDO addresses included, to a user-chosen
        /// .cfg file. Nothing is written unless the save dialog returns success.
        /// </summary>
        private void View_SaveAlarmSetting(object sender, EventArgs e)
        {
            var filter = "config file (*.cfg)|*.cfg";
            if (ClassBasicFcn.SaveFileProcessYN("Saving alarm config to file", "Save file?", filter,
                    out var FileName) == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                JObject jsonObj = MakeAlarmJsonObject();

                using (var sw = new StreamWriter(FileName))
                {
                    JsonSerializerSettings setting = new JsonSerializerSettings
                    {
                        Formatting = Formatting.Indented
                    };
                    string str = JsonConvert.SerializeObject(jsonObj, setting);
                    sw.Write(str);
                }
                this.m_view.ShowMessage(false, "Save Config Successfully");
            }
        }

        /// <summary>
        /// Loads a .cfg file of the kind View_SaveAlarmSetting writes. Its device list must first
        /// match the live topology; otherwise the compare dialog opens without the clear button and
        /// the table stays as it was. A parse failure is reported and also leaves the table
        /// unchanged. Loading only updates the view; this method sends nothing to the device.
        /// </summary>
        private void View_LoadAlarmSetting(object sender, EventArgs e)
        {
            var filter = "config file (*.cfg)|*.cfg";
            if (ClassBasicFcn.OpenFileProcessYN("Load alarm config into view", "Confirm", filter, out var FileName) ==
                ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                //check device list first
                if (CompareDeviceInfoWithFile(FileName, out List<FmDeviceInfo> deviceListNow) == true)
                {
                    ReadAlarmSettingsFromConfigFile(FileName, out var settings);
                    if (settings == null)
                    {
                        this.m_view.ShowMessage(true, "Failed to read alarm config from file");
                        return;
                    }
                    this.m_view.UpdateAlarmTable(settings);
                    this.m_view.ShowMessage(false, "Load config Successfully");
                }
                else
                {
                    this.m_view.ShowMessage(true, $"The current list of sub-devices not match the config file.");
                    ShowCompareListView(deviceListNow, this.m_deviceListInFile, false);
                }
            }
        }

        /// <summary>
        /// Splits the cell text on " / " and copies the three parts unchanged into the dialog info.
        /// Text that yields any other number of parts leaves those fields as they were.
        /// </summary>
        private void GetSettingInfo(string info, ref IOSettingInfo settingInfo)
        {
            string[] array = new string[]
            {
                " / "
            };
            string[] valList = info.Split(array, StringSplitOptions.RemoveEmptyEntries);
            if (valList.Length == 3)
            {
                settingInfo.groupId = valList[0];
                settingInfo.slot = valList[1];
                settingInfo.channel = valList[2];
            }
        }

        /// <summary>
        /// Parses cell text such as "G1 / S3: &lt;name&gt; / CH2" into 1, 3 and 2. G and CH are
        /// stripped, and the slot is read from the text between the first character and the colon.
        /// All three stay -1 when the text does not split into exactly three parts, and a part that
        /// fails int.TryParse becomes 0.
        /// </summary>
        private void GetSettingInfo(string info, out int groupId, out int slot, out int channel)
        {
            groupId = -1;
            slot = -1;
            channel = -1;
            string[] array = new string[]
            {
                " / "
            };
            string[] valList = info.Split(array, StringSplitOptions.RemoveEmptyEntries);
            if (valList.Length == 3)
            {
                int.TryParse(valList[0].Replace("G", ""), out groupId);
                int.TryParse(valList[1].Substring(1, valList[1].IndexOf(':') - 1), out slot);
                int.TryParse(valList[2].Replace("CH", ""), out channel);
            }
        }

        /// <summary>
        /// Pushes the row's current endpoint and the available groups into the shared dialog, then
        /// blocks until the dialog closes. While it is open, the dialog's events call back into
        /// this class.
        /// </summary>
        private void ShowSettingView(IOSettingInfo settingInfo, List<int> groupIdList)
        {
            m_alarmSettingView.UpdateSetting(settingInfo, groupIdList);
            m_alarmSettingView.ShowDialog();
        }

        /// <summary>
        /// The table row is cleared only when the device reports that the reset succeeded.
        /// </summary>
        private void AlarmSetting_ResetSingleAlarm(object sender, int alarmIndex)
        {
            if (m_ecatSys.ResetSingleAlarmStatus(alarmIndex))
            {
                m_view.ResetSingleAlarmStatus(alarmIndex);
            }
        }

        /// <summary>
        /// Opens the dialog for an input cell. The group choices are the distinct group ids of the
        /// input modules in first-seen order, so groups 0, 0, 1 give [0, 1].
        /// </summary>
        private void AlarmSetting_InputDevice(string info, int rowIndex, int columnIndex)
        {
            IOSettingInfo settingInfo = new IOSettingInfo()
            {
                settingType = SettingType.Input,
                typeIndex = columnIndex,
                alarmIndex = rowIndex,
            };
            GetSettingInfo(info, ref settingInfo);

            List<int> groupIdList = new List<int>();
            foreach (var item in m_inputDeviceList)
            {
                if (!groupIdList.Contains(item.groupId))
                {
                    groupIdList.Add(item.groupId);
                }
            }

            ShowSettingView(settingInfo, groupIdList);
        }

        /// <summary>
        /// Same as the input case, except the groups come from the output modules.
        /// </summary>
        private void AlarmSetting_OutputDevice(string info, int rowIndex, int columnIndex)
        {
            IOSettingInfo settingInfo = new IOSettingInfo()
            {
                settingType = SettingType.Output,
                typeIndex = columnIndex,
                alarmIndex = rowIndex,
            };
            GetSettingInfo(info, ref settingInfo);

            List<int> groupIdList = new List<int>();
            foreach (var item in m_outputDeviceList)
            {
                if (!groupIdList.Contains(item.groupId))
                {
                    groupIdList.Add(item.groupId);
                }
            }

            ShowSettingView(settingInfo, groupIdList);
        }

        /// <summary>
        /// Checks a typed trigger value against the rules for the input module's type. A valid
        /// value is left alone; an invalid one shows the reason and resets the edited cell. Text
        /// whose group/slot matches no input module is not checked at all.
        /// </summary>
        private void AlarmSetting_InputValue(string info, string value, int rowIndex, int columnIndex)
        {
            GetSettingInfo(info, out int groupId, out int slot, out int channel);
            var index = m_inputDeviceList.FindIndex(x => x.groupId == groupId && x.slot == slot);
            if (index >= 0)
            {
                bool isInvalid = false;
                string invalidMsg = string.Empty;
                switch (m_inputDeviceList[index].type)
                {
                    case FunctionBitMap.AI:
                        int subDeviceId = this.m_ecatSys.GetSubDeviceId(groupId, slot);
                        var aiModule = (AiModule)this.m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AI);
                        float high = 1;
                        float low = 0;
                        string unit = string.Empty;
                        // high and low start at 1 and 0 and keep those values unless the module
                        // writes them. Example: with a -10 to 10 range, "12.5" is rejected as out
                        // of range and "abc" as not recognized.
                        aiModule.GetRangeHighLow(channel, ref high, ref low, ref unit);
                        if (float.TryParse(value, out float fSetting))
                        {
                            if (fSetting > high || fSetting < low)
                            {
                                invalidMsg = $"Setting is out of range [ {low} ~ {high} ]";
                                isInvalid = true;
                            }
                        }
                        else
                        {
                            invalidMsg = $"Setting is not recognized. Range [ {low} ~ {high} ]";
                            isInvalid = true;
                        }
                        break;
                    case FunctionBitMap.DI:
                        int maxValue = 1;
                        int minValue = 0;
                        if (int.TryParse(value, out int dSetting))
                        {
                            if (dSetting != maxValue && dSetting != minValue)
                            {
                                invalidMsg = $"Setting is out of range [ {minValue} or {maxValue} ]";
                                isInvalid = true;
                            }
                        }
                        else
                        {
                            invalidMsg = $"Setting is not recognized. Range [ {minValue} or {maxValue} ]";
                            isInvalid = true;
                        }
                        break;
                    case FunctionBitMap.CNT:
                        // Channel 0, and any channel other than 1, allows up to uint.MaxValue;
                        // channel 1 allows up to 65535. uint.TryParse refuses negatives, so "-1"
                        // is reported as not recognized, while "70000" on channel 1 is reported as
                        // out of range.
                        var cntMax = Counter0BoundaryMax;
                        var cntMin = (uint)0;
                        if (channel == 0)
                        {
                            cntMax = Counter0BoundaryMax;
                        }
                        else if (channel == 1)
                        {
                            cntMax = Counter1BoundaryMax;
                        }

                        if (uint.TryParse(value, out uint cSetting))
                        {
                            if (cSetting > cntMax || cSetting < cntMin)
                            {
                                invalidMsg = $"Setting is out of range [ {cntMin} ~ {cntMax} ]";
                                isInvalid = true;
                            }
                        }
                        else
                        {
                            invalidMsg = $"Setting is not recognized. Range [ {cntMin} ~ {cntMax} ]";
                            isInvalid = true;
                        }
                        break;
                    // Power inputs follow the same 0-or-1 rule as DI.
                    case FunctionBitMap.Power:
                        int powerMaxValue = 1;
                        int powerMinValue = 0;
                        if (int.TryParse(value, out int pSetting))
                        {
                            if (pSetting != powerMaxValue && pSetting != powerMinValue)
                            {
                                invalidMsg =
                                    $"Setting is out of range [ {powerMinValue} or {powerMaxValue} ]";
                                isInvalid = true;
                            }
                        }
                        else
                        {
                            invalidMsg =
                                $"Setting is not recognized. Range [ {powerMinValue} or {powerMaxValue} ]";
                            isInvalid = true;
                        }
                        break;
                }

                if (isInvalid)
                {
                    m_view.ShowMessage(true, invalidMsg);
                    m_view.ResetSeletedCell(rowIndex, columnIndex);
                }
            }
        }

        /// <summary>
        /// Checks a typed output value the same way: AO against the channel's range and DO against
        /// 0 or 1. Other module types are accepted without a check.
        /// </summary>
        private void AlarmSetting_OutputValue(string info, string value, int rowIndex, int columnIndex)
        {
            GetSettingInfo(info, out int groupId, out int slot, out int channel);
            var index = m_outputDeviceList.FindIndex(x => x.groupId == groupId && x.slot == slot);
            if (index >= 0)
            {
                bool isInvalid = false;
                string invalidMsg = string.Empty;
                switch (m_outputDeviceList[index].type)
                {
                    case FunctionBitMap.AO:
                        int subDeviceId = this.m_ecatSys.GetSubDeviceId(groupId, slot);
                        var aoModule =
                            (AoModule)this.m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
                        float high = 1;
                        float low = 0;
                        string unit = string.Empty;
                        aoModule.GetRangeHighLow(channel, ref high, ref low, ref unit);
                        if (float.TryParse(value, out float fSetting))
                        {
                            if (fSetting > high || fSetting < low)
                            {
                                invalidMsg = $"Setting is out of range [ {low} ~ {high} ]";
                                isInvalid = true;
                            }
                        }
                        else
                        {
                            invalidMsg = $"Setting is not recognized. Range [ {low} ~ {high} ]";
                            isInvalid = true;
                        }

                        break;
                    case FunctionBitMap.DO:
                        int maxValue = 1;
                        int minValue = 0;
                        if (int.TryParse(value, out int dSetting))
                        {
                            if (dSetting != maxValue && dSetting != minValue)
                            {
                                invalidMsg =
                                    $"Setting is out of range [ {minValue} or {maxValue} ]";
                                isInvalid = true;
                            }
                        }
                        else
                        {
                            invalidMsg = $"Setting is not recognized. Range [ {minValue} or {maxValue} ]";
                            isInvalid = true;
                        }

                        break;
                }

                if (isInvalid)
                {
                    m_view.ShowMessage(true, invalidMsg);
                    m_view.ResetSeletedCell(rowIndex, columnIndex);
                }
            }
        }

        /// <summary>
        /// Handles the dialog's OK. The chosen group, slot and channel text is joined as "group /
        /// slot / channel" and parsed back to numbers to find the module, so the dialog's strings
        /// must keep the G, S-with-colon and CH forms that GetSettingInfo reads. The display format
        /// comes from the channel's range for AI and AO and is "0" otherwise. Text and format then
        /// go to the cell recorded when the dialog opened.
        /// </summary>
        private void AlarmSetting_ApplySetting(IOSettingInfo info)
        {
            string settingText = $"{info.groupId} / {info.slot} / {info.channel}";
            GetSettingInfo(settingText, out int groupId, out int slot, out int channel);
            string valFormat = "0";
            if (info.settingType == SettingType.Input)
            {
                var index = m_inputDeviceList.FindIndex(x => x.groupId == groupId && x.slot == slot);
                if (index >= 0)
                {
                    switch (m_inputDeviceList[index].type)
                    {
                        case FunctionBitMap.AI:
                            int subDeviceId = this.m_ecatSys.GetSubDeviceId(groupId, slot);
                            var aiModule = (AiModule)this.m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AI);
                            int rangeCode = 0;
                            aiModule.GetRange(channel, ref rangeCode);
                            valFormat = Advantech.AmaxLib.AmaxHelper.GetValueFormatByRange(rangeCode);
                            break;
                        case FunctionBitMap.DI:
                            valFormat = "0";
                            break;
                        case FunctionBitMap.CNT:
                            valFormat = "0";
                            break;
                        case FunctionBitMap.Power:
                            valFormat = "0";
                            break;
                    }
                }
            }
            else if (info.settingType == SettingType.Output)
            {
                var index = m_outputDeviceList.FindIndex(x => x.groupId == groupId && x.slot == slot);
                if (index >= 0)
                {
                    switch (m_outputDeviceList[index].type)
                    {
                        case FunctionBitMap.AO:
                            int subDeviceId = this.m_ecatSys.GetSubDeviceId(groupId, slot);
                            var aoModule = (AoModule)this.m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
                            int rangeCode = 0;
                            aoModule.GetRange(channel, ref rangeCode);
                            valFormat = Advantech.AmaxLib.AmaxHelper.GetValueFormatByRange(rangeCode);
                            break;
                        case FunctionBitMap.DO:
                            valFormat = "0";
                            break;
                    }
                }
            }

            m_view.UpdateIOButtonInfo(info.alarmIndex, info.typeIndex, settingText, valFormat);
        }

        /// <summary>
        /// Fills the dialog's slot choices with the slot names of the chosen group, in list order.
        /// An unknown setting type gives an empty list.
        /// </summary>
        private void AlarmSetting_GroupIndexChanged(SettingType type, int groupId)
        {
            List<string> slotNameList = new List<string>();
            if (type == SettingType.Input)
            {
                foreach (var item in m_inputDeviceList)
                {
                    if (item.groupId == groupId)
                    {
                        slotNameList.Add(item.slotName);
                    }
                }
            }
            else if (type == SettingType.Output)
            {
                foreach (var item in m_outputDeviceList)
                {
                    if (item.groupId == groupId)
                    {
                        slotNameList.Add(item.slotName);
                    }
                }
            }

            m_alarmSettingView.UpdateSlotSelection(slotNameList);
        }

        /// <summary>
        /// Resolves the slot name picked in the dialog to its module and sends that module's
        /// channel count; Find returns the first entry with that name.
        /// </summary>
        private void AlarmSetting_SlotIndexChanged(SettingType type, string slotName)
        {
            int chCount = 0;
            if (type == SettingType.Input)
            {
                var item = m_inputDeviceList.Find(x => x.slotName == slotName);
                chCount = item.channelCount;
            }
            else if (type == SettingType.Output)
            {
                var item = m_outputDeviceList.Find(x => x.slotName == slotName);
                chCount = item.channelCount;
            }

            m_alarmSettingView.UpdateChannelSelection(chCount);
        }

        /// <summary>
        /// The view is updated even when the read fails, using whatever the list holds at that
        /// point.
        /// </summary>
        private bool RefreshAlarmStatus()
        {
            List<bool> alarmStatusBoolList = new List<bool>();
            bool ret = m_ecatSys.GetAlarmStatus(ref alarmStatusBoolList);

            m_view.UpdateAlarmStatus(alarmStatusBoolList);
            return ret;
        }

        /// <summary>
        /// Each tick polls alarm status and rewrites the second status-bar item. Success shows lime
        /// with the scan count; failure shows yellow with the failure count.
        /// </summary>
        private void View_OnTimerTick(object sender, EventArgs e)
        {
            m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.Black;
            m_statusBarMain.Items[1].Text = "Polling (Interval=" + m_timerInterval.ToString() + "ms): ";
            if (RefreshAlarmStatus())
            {
                m_iScanCount++;
                m_iFailCount = 0;
                m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Lime;
                m_statusBarMain.Items[1].Text += m_iScanCount.ToString() + " times...";
            }
            else
            {
                m_iFailCount++;
                m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Yellow;
                m_statusBarMain.Items[1].Text += m_iFailCount.ToString() + " failures...";
            }

            // A sixth failure in a row suspends polling. Setting TimerStatus to false first blanks
            // the item's text and zeroes both counters, so the item ends up red showing only "
            // polling suspended!!" when the message box appears.
            if (m_iFailCount > 5)
            {
                TimerStatus = false;
                m_statusBarMain.Items[1].BackColor = System.Drawing.Color.Red;
                m_statusBarMain.Items[1].ForeColor = System.Drawing.Color.White;
                m_statusBarMain.Items[1].Text += $" polling suspended!!";
                System.Windows.Forms.MessageBox.Show("Failed more than 5 times! Please check the physical connection!", "Error",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            // Forces a collection every 50 successful scans. The test also holds while
            // m_iScanCount is 0, so it runs on every tick after a reset until the first success,
            // including the tick that suspends polling.
            if ((m_iScanCount % 50) == 0)
                System.GC.Collect();
        }
        #endregion
    }
}
