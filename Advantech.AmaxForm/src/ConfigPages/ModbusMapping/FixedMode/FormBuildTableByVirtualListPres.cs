/*
 * Builds a Modbus mapping table from a virtual list of modules chosen in the view. On load it
 * builds the EcatSystem from an empty virtual list only to fetch the module names offered, and a
 * change of name fetches that module's versions. A refresh rebuilds the EcatSystem from the chosen
 * modules and rejects the table if any module fails IsModuleSupportModbus. It then refills two
 * tree models, coils and holding registers, each with feature, group, module and entry levels.
 * Export walks those four levels into a CSV file, so the file reflects the last successful
 * refresh.
 */
using Advantech.AmaxForm.ConfigPages.ModbusMapping.VirtualMode;
using Advantech.AmaxForm.ConfigPages.ModbusMapping.FixedMode;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Protocol;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using Advantech.IOUserCtl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;
using System.IO;
using System.Text.RegularExpressions;

namespace Advantech.AmaxForm.ConfigPages.ModbusMapping.FixedMode
{
    public class FormBuildTableByVirtualListPres
    {
        /// <summary>
        /// Top-level node names: standard entries go under StandardFeatureName, and the two
        /// optional 4x tables under their own names.
        /// </summary>
        const string StandardFeatureName = "Standard Features";
        const string DoPulseOutFeatureName = "Enhanced Feature - DO Pulse Out";
        const string DiCounterFeatureName = "Enhanced Feature - DI Counter";

        private readonly IFormBuildTableByVirtualListView m_view;
        private readonly EcatSystem m_ecatSystem;
        /// <summary>
        /// The coil tree holds only the standard 0x table; the register tree holds the standard 4x
        /// table plus the DO pulse and DI counter tables when they are non-empty.
        /// </summary>
        private readonly TreeModel m_treeViewModelCoil;
        private readonly TreeModel m_treeViewModelReg;

        public FormBuildTableByVirtualListPres(IFormBuildTableByVirtualListView view, EcatSystem ecatSystem)
        {
            m_view = view;
            m_ecatSystem = ecatSystem;

            m_view.BuildTableByVirtualListLoad += OnLoad;
            m_view.ModuleNameChanged += OnModuleNameChanged;
            m_view.RefreshTableClick += OnRefreshTableClick;
            m_view.ExportTableClick += OnExportTableClick;
            m_view.ApplyModbusFuncSupportClick += OnApplyModbusFuncSupportClick;

            m_treeViewModelCoil = new TreeModel();
            m_treeViewModelReg = new TreeModel();
            // The view receives both models once, here; later refreshes only change their nodes.
            m_view.Init(m_treeViewModelCoil, m_treeViewModelReg);
        }

        private void OnLoad()
        {
            //build an empty list for getting the supported module list
            m_ecatSystem.BuildFromVirtualDeviceList(new List<ECatModuleArg>());

            List<KeyValuePair<string, string>> keyValuePairs;
            m_ecatSystem.GetSupportList(out keyValuePairs);
            m_view.SetModuleNameOptions(keyValuePairs);
        }

        /// <summary>
        /// Only forwards the three flags to the EcatSystem; neither tree is rebuilt here.
        /// </summary>
        private void OnApplyModbusFuncSupportClick(bool supportDiCounter, bool supportDoPulseOut, bool supportDisableOutputPdo)
        {
            m_ecatSystem.SetVirtualModbusFuncSupport(supportDiCounter, supportDoPulseOut, supportDisableOutputPdo);
        }

        private void OnModuleNameChanged(string productType)
        {
            var argList = m_ecatSystem.GetSupportedDeviceVersions(productType);
            m_view.SetModuleVersionOptions(argList);
        }

        /// <summary>
        /// Returns false for a module whose bitmap is exactly COM or that has the CNT
        /// bit. Any other combination, including an empty bitmap, counts as supported.
        /// </summary>
        private static bool IsModuleSupportModbus(FunctionBitMap functionBitMap)
        {
            var Is5000TypeModule = (functionBitMap == FunctionBitMap.COM);
            var Is5000CounterType = (functionBitMap & FunctionBitMap.CNT) == FunctionBitMap.CNT;
            if (Is5000TypeModule || Is5000CounterType)
                return false;

            return true;
        }

        /// <summary>
        /// The system is rebuilt and each module checked before any tree is cleared, so a build
        /// failure or an unsupported module leaves the previous trees in place. Checking stops at
        /// the first unsupported module.
        /// </summary>
        private void OnRefreshTableClick(List<ECatModuleArg> selections)
        {
            if (!m_ecatSystem.BuildFromVirtualDeviceList(selections))
            {
                m_view.ShowMessage("Failed to build the modbus table from the virtual device list.", true);
                return;
            }

            for (int i = 0; i < m_ecatSystem.GetSubDeviceCount(); i++)
            {
                var ecatSubDevice = m_ecatSystem.GetEcatSubDevice(i);
                if (!IsModuleSupportModbus(ecatSubDevice.GetFunctionBitMap()))
                {
                    m_view.ShowMessage(string.Format("The device {0} is not supported.",
                        ecatSubDevice.GetDeviceInfo().UniqueDeviceName), true);
                    return;
                }
            }

            // Clearing is needed because FindOrCreateNode reuses existing feature and group nodes,
            // which would otherwise collect modules a second time.
            m_treeViewModelCoil.Nodes.Clear();
            m_treeViewModelReg.Nodes.Clear();
            
            List<SlaveModbusTable> modbusTableList;
            List<GroupInfo> groupInfoList = m_ecatSystem.GetGroupInfoList();

            m_ecatSystem.GetModbusTable0x(out modbusTableList);
            UpdateModbusTreeView(modbusTableList, groupInfoList, m_treeViewModelCoil, StandardFeatureName, ModbusCommandType.Coil);

            m_ecatSystem.GetModbusTable4x(out modbusTableList);
            UpdateModbusTreeView(modbusTableList, groupInfoList, m_treeViewModelReg, StandardFeatureName, ModbusCommandType.HoldRegister);

            // The optional tables are added only when non-empty, so no empty feature node appears.
            m_ecatSystem.GetModbusTableDoPulse4x(out modbusTableList);
            if(modbusTableList != null && modbusTableList.Count > 0)
            {
                UpdateModbusTreeView(modbusTableList, groupInfoList, m_treeViewModelReg, DoPulseOutFeatureName, ModbusCommandType.HoldRegister);
            }

            m_ecatSystem.GetModbusTableDiCounter4x(out modbusTableList);
            if(modbusTableList != null && modbusTableList.Count > 0)
            {
                UpdateModbusTreeView(modbusTableList, groupInfoList, m_treeViewModelReg, DiCounterFeatureName, ModbusCommandType.HoldRegister);
            }
        }

        /// <summary>
        /// For each group other than the invalid and reserved ids, adds every table entry whose
        /// SubDeviceId lies between the group's first and last id, inclusive. Feature and group
        /// nodes are created only when a module matches, so an empty group gets no node, and a
        /// module outside every valid group is left out. Example: a group 1 spanning ids 0 to 2
        /// puts modules 0, 1 and 2 under "Group 1", while module 5 appears only if another group
        /// covers it.
        /// </summary>
        private void UpdateModbusTreeView(List<SlaveModbusTable> modbusTable, List<GroupInfo> groupInfoList, TreeModel treeModel, string featureName, ModbusCommandType modbusType)
        {
            m_view.TreeViewBeginUpdate(modbusType);
            foreach (var groupInfo in groupInfoList)
            {
                if (groupInfo.GroupId != EcatSystem.InvalidGroupId && groupInfo.GroupId != EcatSystem.ReservedGroupId)
                {
                    for (int i = 0; i < modbusTable.Count; i++)
                    {
                        if (modbusTable[i].SubDeviceId >= groupInfo.FirstSubDeviceId && modbusTable[i].SubDeviceId <= groupInfo.LastSubDeviceId)
                        {
                            var featureNode = FindOrCreateNode(treeModel.Nodes, featureName);
                            var groupNode = FindOrCreateNode(featureNode.Nodes, string.Format("Group {0}", groupInfo.GroupId));

                            //add device name node
                            var slaveNode = new ExtendNode(modbusTable[i].ModuleNameWithID);
                            // The module node's Tag holds its SubDeviceId, which GenerateModbusCsv
                            // casts back to int to look up the function bitmap.
                            slaveNode.Tag = modbusTable[i].SubDeviceId;
                            groupNode.Nodes.Add(slaveNode);
                            for (int j = 0; j < modbusTable[i].ModbusInfoArray.Length; j++)
                            {
                                var modbus = new ExtendNode(modbusTable[i].ModbusInfoArray[j].name);
                                // Offset and length are kept as strings and the data type in Tag;
                                // these become the first three CSV columns.
                                modbus.DataOffset = modbusTable[i].ModbusInfoArray[j].addrInfo.ToString();
                                modbus.DataLength = modbusTable[i].ModbusInfoArray[j].lengthInfo.ToString();
                                modbus.Tag = modbusTable[i].ModbusInfoArray[j].dataType;
                                slaveNode.Nodes.Add(modbus);
                            }
                        }
                    }
                }
            }
            m_view.TreeViewEndUpdate(modbusType);
        }

        /// <summary>
        /// Searches the given level linearly by DeviceName, casting each node to ExtendNode. If
        /// nothing matches, a new node is appended and returned, so names stay unique within one
        /// level.
        /// </summary>
        private ExtendNode FindOrCreateNode(Collection<Aga.Controls.Tree.Node> nodes, string name)
        {
            foreach(var node in nodes)
            {
                var extendNode = (ExtendNode)node;
                if(extendNode.DeviceName == name)
                {
                    return extendNode;
                }
            }

            var newNode = new ExtendNode(name);
            nodes.Add(newNode);
            return newNode;
        }

        /// <summary>
        /// Returns silently when the save dialog reports anything but success. The file is
        /// overwritten, since append is false, and written as UTF-8 with a byte-order mark. The
        /// header has eight columns, and coil rows come before register rows.
        /// </summary>
        private void OnExportTableClick()
        {
            var filter = "Comma separated values (*.csv)|*.csv";
            string filename;
            if (ClassBasicFcn.SaveFileProcessYN("Save modbus address setting to csv file", "Save file?", filter, out filename) != ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                return;
            }

            try
            {
                using (var f = new StreamWriter(filename, false, new UTF8Encoding(true)))
                {
                    string title = "StartAddress,AddressLength,DataType,ModuleName,AddressName,DeviceID,Unit,Range High/Low";
                    f.WriteLine(title);
                    GenerateModbusCsv(m_treeViewModelCoil, f);
                    GenerateModbusCsv(m_treeViewModelReg, f);
                }
            }
            catch
            {
                // Any exception, whether from opening the file or from writing the rows, shows
                // this same message.
                m_view.ShowMessage("File can't be opened!", true);
            }
        }

        /// <summary>
        /// Walks the feature, group and module levels down to the entry nodes and writes one line
        /// per entry. The DeviceID column holds the group id that ModbusTableGenerator derives from
        /// the module name, not the sub-device id.
        /// </summary>
        private void GenerateModbusCsv(TreeModel treeModel, StreamWriter streamWriter)
        {
            foreach(var node in treeModel.Nodes)
            {
                foreach(var childNode in node.Nodes)
                {
                    foreach (var leafNode in childNode.Nodes)
                    {
                        ExtendNode leafExtendNode = (ExtendNode)leafNode;
                        string ModuleNameWithId = leafExtendNode.DeviceName;
                        string strGroupId = ModbusTableGenerator.GetGroupIdFromModuleNameWithId(ModuleNameWithId);

                        // Module nodes carry the int SubDeviceId set in UpdateModbusTreeView.
                        int subDeviceId = (int)(leafExtendNode.Tag);

                        foreach (ExtendNode modbusNode in leafNode.Nodes)
                        {
                            streamWriter.Write(modbusNode.DataOffset + ",");
                            streamWriter.Write(modbusNode.DataLength + ",");
                            streamWriter.Write(modbusNode.Tag?.ToString() + ",");
                            streamWriter.Write(ModuleNameWithId + ",");
                            streamWriter.Write(modbusNode.DeviceName + ",");
                            streamWriter.Write(strGroupId + ",");

                            // Six fields with trailing commas are already written. The first
                            // branch adds unit and range; the second adds a single comma, so the
                            // line still has eight columns with the last two empty.
                            string unitName, highLow;
                            if (GetVirtualModbusExtendedInfo(modbusNode.DeviceName, subDeviceId, out unitName, out highLow))
                            {
                                streamWriter.Write(unitName + ",");
                                streamWriter.Write(highLow);
                            }
                            else
                            {
                                streamWriter.Write(",");
                            }

                            streamWriter.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for every entry of a module with the Power bit, even when the name matches
        /// neither the voltage nor the current suffix. In that case the unit and range stay empty.
        /// </summary>
        private bool GetVirtualModbusExtendedInfo(string modbusName, int subDeviceId, out string unitName, out string highLow)
        {
            unitName = "";
            highLow = "";

            var functionBitMap = m_ecatSystem.GetFunctionBitMap(subDeviceId);
            if ((functionBitMap & FunctionBitMap.Power) == FunctionBitMap.Power)
            {
                // LastIndexOf > 0 needs at least one character before the suffix: "AI_Voltage_1"
                // gives V and 0~30, while a name that is only "_Current" gives index 0 and no
                // unit.
                if (modbusName.LastIndexOf("_Voltage_1") > 0 || modbusName.LastIndexOf("_Voltage_2") > 0)
                {
                    unitName = "V";
                    highLow = "0~30";
                }
                else if( modbusName.LastIndexOf("_Current") > 0)
                {
                    unitName = "A";
                    highLow = "0~2";
                }

                return true;
            }
            return false;
        }

    }

}
