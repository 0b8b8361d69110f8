/*
 * Builds two read-only Modbus address trees, one for coils and one for holding registers, from the
 * EtherCAT system's fixed Modbus tables, and exports them to a CSV file. The view raises a load
 * event; the handler clears both trees and refills them group by group through
 * UpdateFixModeTreeView. The tree models are created once and shared with the view, so later
 * refills show up in it. The view's export event writes the coil tree, then the register tree, to
 * CSV. It reads each row's unit and range from the system's modules and writes the system's IP
 * address on every line.
 */
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using static Advantech.AmaxLib.CodesysHelper;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Service;
using Advantech.AmaxLib.Protocol;
using Advantech.IOUserCtl;
using Aga.Controls.Tree;
using Node = Aga.Controls.Tree.Node;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FixedMode
{
    /// <summary>
    /// Presenter that holds the system, the view and the two tree models it fills.
    /// </summary>
    class FixedModePres
    {
        EcatSystem m_ecatSys;
        IFixedModeView m_view;
        /// <summary>
        /// These three labels become the top-level feature nodes of the trees.
        /// </summary>
        const string StandardFeatureName = "Standard Features";
        const string DoPulseOutFeatureName = "Enhanced Feature - DO Pulse Out";
        const string DiCounterFeatureName = "Enhanced Feature - DI Counter";
        const int ModuleInfoReservedRowCount = 4;

        TreeModel m_treeViewModelReg;
        TreeModel m_treeViewModelCoil;

        /// <summary>
        /// Subscribes to both view events before handing the view its two empty tree models, so a
        /// load raised during Init is already handled.
        /// </summary>
        public FixedModePres(IFixedModeView view, EcatSystem EcatSystem)
        {
            m_ecatSys = EcatSystem;

            m_view = view;
            m_view.AmaxModbusAddressSettingLoad += amaxModbusAddressSetting_AmaxModbusAddressSettingLoad;
            m_view.ExportCsv += amaxModbusAddressSetting_ExportCsv;

            m_treeViewModelReg = new TreeModel();
            m_treeViewModelCoil = new TreeModel();
            m_view.Init(m_treeViewModelReg, m_treeViewModelCoil);
        }

        /// <summary>
        /// Clears both trees before refilling them, so a repeated load does not duplicate nodes.
        /// The coil tree gets only the standard 0x table. The register tree gets the standard 4x
        /// table and then the DO pulse and DI counter tables, each under its own feature node, and
        /// only when that table has rows.
        /// </summary>
        private void amaxModbusAddressSetting_AmaxModbusAddressSettingLoad()
        {
            m_treeViewModelReg.Nodes.Clear();
            m_treeViewModelCoil.Nodes.Clear();

            List<GroupInfo> groupInfoList = m_ecatSys.GetGroupInfoList();

            List<SlaveModbusTable> modbusTable;

            //Coil
            m_ecatSys.GetModbusTable0x(out modbusTable);
            UpdateFixModeTreeView(modbusTable, groupInfoList, m_treeViewModelCoil, StandardFeatureName, ModbusCommandType.Coil);

            m_ecatSys.GetModbusTable4x(out modbusTable);
            UpdateFixModeTreeView(modbusTable, groupInfoList, m_treeViewModelReg, StandardFeatureName, ModbusCommandType.HoldRegister);
            m_ecatSys.GetModbusTableDoPulse4x(out modbusTable);
            if (modbusTable != null && modbusTable.Count > 0)
            {
                UpdateFixModeTreeView(modbusTable, groupInfoList, m_treeViewModelReg, DoPulseOutFeatureName, ModbusCommandType.HoldRegister);                
            }

            m_ecatSys.GetModbusTableDiCounter4x(out modbusTable);
            if (modbusTable != null && modbusTable.Count > 0)
            {
                UpdateFixModeTreeView(modbusTable, groupInfoList, m_treeViewModelReg, DiCounterFeatureName, ModbusCommandType.HoldRegister);
            }
        }

        /// <summary>
        /// Walks every group except the invalid and reserved ones and attaches each table entry
        /// whose SubDeviceId lies in the group's inclusive FirstSubDeviceId..LastSubDeviceId range.
        /// Feature and group nodes are found or created only when a matching module exists, so a
        /// feature with no matching modules adds no node. The resulting depth of feature, group,
        /// module and address row is what GenerateFixedModbusFile and CollectDescriptionNames
        /// expect.
        /// </summary>
        private void UpdateFixModeTreeView(List<SlaveModbusTable> modbusTable, List<GroupInfo> groupInfoList, TreeModel treeModel, string featureName, ModbusCommandType modbusType)
        {
            // Suspends redraw of the tree for this command type while nodes are added; EndUpdate
            // at the end resumes it.
            m_view.TreeViewBeginUpdate(modbusType);
            for (int i = 0; i < groupInfoList.Count; i++)
            {
                if (groupInfoList[i].GroupId != EcatSystem.InvalidGroupId && groupInfoList[i].GroupId != EcatSystem.ReservedGroupId)
                {
                    for (int j = 0; j < modbusTable.Count; j++)
                    {
                        if (modbusTable[j].SubDeviceId >= groupInfoList[i].FirstSubDeviceId && modbusTable[j].SubDeviceId <= groupInfoList[i].LastSubDeviceId)
                        {
                            ExtendNode featureNode = FindOrCreateNode(treeModel.Nodes, featureName);
                            ExtendNode groupNode = FindOrCreateNode(featureNode.Nodes, string.Format("Group {0}", groupInfoList[i].GroupId));
                            ExtendNode moduleNode = new ExtendNode(modbusTable[j].ModuleNameWithID);
                            // The module node's Tag holds the int SubDeviceId, which
                            // GenerateFixedModbusFile casts back to look up extended info.
                            moduleNode.Tag = modbusTable[j].SubDeviceId;
                            groupNode.Nodes.Add(moduleNode);

                            for (int k = 0, tableLength = modbusTable[j].ModbusInfoArray.Length; k < tableLength; k++)
                            {
                                // The address row keeps data type, IO type and access in its Tag,
                                // because only offset and length are stored as node text.
                                ModbusInfoBackup modbusInfo = new ModbusInfoBackup()
                                {
                                    DataType = modbusTable[j].ModbusInfoArray[k].dataType,
                                    IoType = modbusTable[j].ModbusInfoArray[k].IoType,
                                    Access = modbusTable[j].ModbusInfoArray[k].Access
                                };

                                ExtendNode extendNode = new ExtendNode(modbusTable[j].ModbusInfoArray[k].name);
                                extendNode.DataOffset = modbusTable[j].ModbusInfoArray[k].addrInfo.ToString();
                                extendNode.DataLength = modbusTable[j].ModbusInfoArray[k].lengthInfo.ToString();
                                extendNode.Tag = modbusInfo;
                                moduleNode.Nodes.Add(extendNode);
                            }
                        }
                    }
                }
            }
            m_view.TreeViewEndUpdate(modbusType);
        }

        /// <summary>
        /// Linear search by DeviceName, appending a new node when none matches. Every node in the
        /// collection is cast to ExtendNode, so it must hold only ExtendNode items.
        /// </summary>
        private ExtendNode FindOrCreateNode(Collection<Node> nodes, string name)
        {
            foreach (var node in nodes)
            {
                if (((ExtendNode)node).DeviceName == name)
                {
                    return (ExtendNode)node;
                }
            }
            var newNode = new ExtendNode(name);
            nodes.Add(newNode);
            return newNode;
        }

        /// <summary>
        /// Asks the user for a target file and writes only when the dialog returns success. The
        /// file is UTF-8 with a byte order mark. It holds one header line, then the coil rows, then
        /// the register rows. Any exception during writing is reported to the user as the file not
        /// opening.
        /// </summary>
        private void amaxModbusAddressSetting_ExportCsv()
        {
            string strFilter = "Comma separated values (*.csv)|*.csv";
            string strSaveFileName = "";

            int saveExcel = ClassBasicFcn.SaveFileProcessYN("Save modbus address setting to csv file", "Save file?", strFilter, out strSaveFileName);

            if (saveExcel == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                try
                {
                    using (var streamWriter = new StreamWriter(strSaveFileName, false, new UTF8Encoding(true)))
                    {
                        streamWriter.WriteLine("StartAddress,AddressLength,DataType,ModuleName,AddressName,DeviceID,Unit,Range High/Low,IO Type,Access Mode,IP Address");
                        // The list starts empty, so while the coil tree is written, no name key is
                        // found for output rows. It is then filled from the coil tree before the
                        // register tree is written, so register output rows are checked against
                        // coil names.
                        List<string> descriptionNameListInCsv = new List<string>();
                        GenerateFixedModbusFile(m_treeViewModelCoil, streamWriter, descriptionNameListInCsv);
                        CollectDescriptionNames(m_treeViewModelCoil, ref descriptionNameListInCsv);
                        GenerateFixedModbusFile(m_treeViewModelReg, streamWriter, descriptionNameListInCsv);
                        streamWriter.Close();
                    }
                }
                catch
                {
                    m_view.ShowMessage("File can't be opened!", true);
                }
            }
            else if (saveExcel == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                m_view.ShowMessage("File can't be opened!", true);
            }
        }

        /// <summary>
        /// Visits every address row at the fourth level of the tree and appends its key from
        /// GetDiscriptionNameByExtendNode to the shared list.
        /// </summary>
        private void CollectDescriptionNames(TreeModel treeModel, ref List<string> descriptionNameListInCsv)
        {
            foreach(Node featureNode in treeModel.Nodes)
            {
                foreach (Node groupNode in featureNode.Nodes)
                {
                    foreach (Node moduleNode in groupNode.Nodes)
                    {
                        foreach (ExtendNode extRow in moduleNode.Nodes)
                        {
                            if(!descriptionNameListInCsv.Contains(extRow.DeviceName))
                            {
                                descriptionNameListInCsv.Add(GetDiscriptionNameByExtendNode(extRow));
                            }
                        }
                    }
                }
            }            
        }
        /// <summary>
        /// Key used both to fill the list and to look it up during export, so both sides must build
        /// it the same way. It is the row's DeviceName concatenated with itself.
        /// </summary>
        private string GetDiscriptionNameByExtendNode(ExtendNode extRow)
        {
            return extRow.DeviceName + extRow.DeviceName;
        }

        /// <summary>
        /// Writes one CSV line per address row in tree order, with 11 fields matching the header,
        /// each followed by a comma. The DeviceID column holds the group id parsed from the module
        /// name.
        /// </summary>
        private void GenerateFixedModbusFile(TreeModel treeModel,StreamWriter streamWriter, List<string> descriptionNameListInCsv)
        {
            string unitName = "";
            string highLow = "";

            foreach (Node featureNode in treeModel.Nodes)
            {
                foreach (Node groupNode in featureNode.Nodes)
                {
                    foreach (Node moduleNode in groupNode.Nodes)
                    {
                        ExtendNode extModuleNode = (ExtendNode)moduleNode;
                        string tmpModuleNameWithId = extModuleNode.DeviceName;
                        string tmpGroupId = ModbusTableGenerator.GetGroupIdFromModuleNameWithId(tmpModuleNameWithId);
                        int tmpSubDeviceId = (int)extModuleNode.Tag;

                        foreach (ExtendNode extAddrRow in moduleNode.Nodes)
                        {
                            ModbusInfoBackup modbusInfoBackup = (ModbusInfoBackup)extAddrRow.Tag;

                            streamWriter.Write(extAddrRow.DataOffset + ",");
                            streamWriter.Write(extAddrRow.DataLength + ",");

                            streamWriter.Write(modbusInfoBackup.DataType + ",");
                            streamWriter.Write(tmpModuleNameWithId + ",");
                            streamWriter.Write(extAddrRow.DeviceName + ",");
                            streamWriter.Write(tmpGroupId + ",");
                            // When no unit or range is known, two empty fields keep the following
                            // columns aligned with the header.
                            if (FixedModeGetModbusExtendedInfo(extAddrRow.DeviceName, tmpSubDeviceId, out unitName, out highLow))
                            {
                                streamWriter.Write(unitName + ",");
                                streamWriter.Write(highLow + ",");
                            }
                            else
                            {
                                streamWriter.Write(",");
                                streamWriter.Write(",");
                            }
                            var ioType = modbusInfoBackup.IoType.ToString();
                            streamWriter.Write(ioType + ",");

                            var access = modbusInfoBackup.Access.ToString();
                            // Output PDO rows whose key is absent from the list are exported as
                            // ReadOnly instead of their stored access. For the coil tree the list
                            // is still empty, so every coil output row is written ReadOnly.
                            if (modbusInfoBackup.IoType == IoType.OutputPDO)
                            {
                                var descriptionName = GetDiscriptionNameByExtendNode(extAddrRow);
                                if (descriptionNameListInCsv.Where(name => name == descriptionName).Count() == 0)
                                {
                                    access = IoNodeAccessMode.ReadOnly.ToString();
                                }
                            }
                            streamWriter.Write(access + ",");

                            streamWriter.Write(m_ecatSys.IpAddress + ",");
                            streamWriter.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the module's function bits in a fixed order of AI, then AO, then Power, so a
        /// module with several bits set is handled by the first match only. AI rows named with
        /// Scale or Raw, and AO rows named with ReadBack or Raw, get unit and range from the
        /// module's channel. The range is written as "low~high", for example low -10 and high 10
        /// give "-10~10". Power modules always return true, with fixed voltage or current values or
        /// empty strings.
        /// </summary>
        private bool FixedModeGetModbusExtendedInfo(string modbusName, int subDeviceId, out string unitName, out string highLow)
        {
            bool retVal = false;
            int channelNum = 0;
            float high = 0;
            float low = 0;

            unitName = "";
            highLow = "";
            FunctionBitMap functionBitMap = m_ecatSys.GetFunctionBitMap(subDeviceId);
            if ((functionBitMap & FunctionBitMap.AI) == FunctionBitMap.AI)
            {
                if (modbusName.IndexOf("Scale") >= 0 || modbusName.IndexOf("Raw") >= 0)
                {
                    GetDeviceInfoFromModbusFieldName(modbusName, ref channelNum);
                    AiModule ai = (AiModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AI);
                    if (ai == null) return retVal;
                    if (ai.GetRangeHighLow(channelNum, ref high, ref low, ref unitName))
                    {
                        highLow = string.Format("{0}~{1}", low, high);
                        retVal = true;
                    }
                }
            }
            else if ((functionBitMap & FunctionBitMap.AO) == FunctionBitMap.AO)
            {
                if (modbusName.IndexOf("ReadBack") >= 0 || modbusName.IndexOf("Raw") >= 0)
                {
                    GetDeviceInfoFromModbusFieldName(modbusName, ref channelNum);
                    AoModule ao = (AoModule)m_ecatSys.GetModule(subDeviceId, FunctionBitMap.AO);
                    if (ao == null) return retVal;
                    if (ao.GetRangeHighLow(channelNum, ref high, ref low, ref unitName))
                    {
                        highLow = string.Format("{0}~{1}", low, high);
                        retVal = true;
                    }
                }
            }
            else if ((functionBitMap & FunctionBitMap.Power) == FunctionBitMap.Power)
            {
                // LastIndexOf > 0 requires the suffix to follow at least one character, so a name
                // that starts with it does not match.
                if (modbusName.LastIndexOf("_Voltage_1") > 0 || modbusName.LastIndexOf("_Voltage_2") > 0)
                {
                    unitName = "V";
                    highLow = "0~30";
                }
                else if (modbusName.LastIndexOf("_Current") > 0)
                {
                    unitName = "A";
                    highLow = "0~2";
                }
                retVal = true;
            }

            return retVal;
        }
        /// <summary>
        /// Takes the text before the first underscore, drops its first two characters and parses
        /// the rest. For example "CH5_Raw" gives "CH5", then "5", so channelNum is 5. A parse
        /// failure sets channelNum to 0. The name must contain an underscore with at least two
        /// characters before it.
        /// </summary>
        private void GetDeviceInfoFromModbusFieldName(string fieldName, ref int channelNum)
        {
            fieldName = fieldName.Remove(fieldName.IndexOf("_"));
            fieldName = fieldName.Substring(2);
            Int32.TryParse(fieldName, out channelNum);
        }
    }
}
