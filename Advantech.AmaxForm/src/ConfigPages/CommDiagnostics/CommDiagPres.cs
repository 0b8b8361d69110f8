using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Advantech.AmaxLib.Modules;
using Advantech.IOUserCtl;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxForm.ConfigPages.CommDiagnostics
{
    /// <summary>
    /// Reads, tests and resets the communication-counter block at 0x300 and the watchdog block at
    /// 0x400 for every sub device, and updates the grid and tree icons from the results.
    /// </summary>
    class CommDiagPres
    {
        ICommDiagView m_view;
        TreeNode selNode;
        EcatSystem m_ecatSys = null;

        const int m_commStatusDvgRowOffset = 0;

        const uint m_commAddrStart = 0x300;
        /// <summary>
        /// Lengths come from the description arrays, so the number of registers read or cleared
        /// equals the number of entries, undefined ones included: 20 for comm and 68 for watchdog.
        /// </summary>
        byte m_commAddrLen = (byte)m_commDescriptions.Length;

        const uint m_watchDogAddrStart = 0x400;
        byte m_watchDogAddrLen = (byte)m_watchDogDescriptions.Length;
        /// <summary>
        /// The grid row where watchdog rows begin. It equals the number of shown comm rows and is
        /// set in InitVaulable.
        /// </summary>
        int m_watchDogStatusDvgRowOffset;

        List<int> m_commStatusSkipItemList;
        List<int> m_watchDogStatusSkipItemList;

        public CommDiagPres(ICommDiagView view, EcatSystem EcatSystem, TreeNode selNode)
        {
            m_view = view;
            m_view.GetDiagnosisStatusEvent += new CommDiagView.EventHandler_GetDiagnosisStatus(view_GetDiagnosisStatus);
            m_view.MarkCommStatusEvent += new CommDiagView.EventHandler_MarkCommStatus(view_MarkCommStatus);
            m_view.ResetCommStatusEvent += new CommDiagView.EventHandler_ResetCommStatus(view_ResetCommStatus);
            m_view.TestCommStatusEvent += new CommDiagView.EventHandler_TestCommStatus(view_TestCommStatus);
            m_view.EnableFtpEvent += view_EnableFtp;

            m_ecatSys = EcatSystem;
            this.selNode = selNode;

            InitVaulable();
        }

        private void view_EnableFtp()
        {
            if(!m_ecatSys.SetFtpState(true))
            {
                m_view.ShowMessage("Enable FTP failed!", true);
            }
        }

        /// <summary>
        /// Null descriptions become skip indexes and get no grid row. Each shown row is labelled
        /// with its register address, start plus index, for example 0x300 + 16 = 0x310.
        /// </summary>
        private void InitVaulable()
        {
            int subDeviceCount = m_ecatSys.GetSubDeviceCount();
            
            m_commStatusSkipItemList = new List<int>();
            m_watchDogStatusSkipItemList = new List<int>();

            ArrayList descriptionArry = new ArrayList();
            ArrayList addressStrArry = new ArrayList();
            for (int i = 0; i < m_commDescriptions.Length; i++)
            {
                if (m_commDescriptions[i] == null)
                {
                    m_commStatusSkipItemList.Add(i);
                    continue;
                }

                descriptionArry.Add(m_commDescriptions[i]);
                addressStrArry.Add("0x" + Convert.ToString(m_commAddrStart + i, 16));
            }

            m_watchDogStatusDvgRowOffset = descriptionArry.Count;
            for (int i = 0; i < m_watchDogDescriptions.Length; i++)
            {
                if (m_watchDogDescriptions[i] == null)
                {
                    m_watchDogStatusSkipItemList.Add(i);
                    continue;
                }

                descriptionArry.Add(m_watchDogDescriptions[i]);
                addressStrArry.Add("0x" + Convert.ToString(m_watchDogAddrStart + i, 16));
            }

            // All sub device columns share this one zero array, which is the initial value shown
            // in the grid.
            object[] zeroStatus = new object[descriptionArry.Count];
            for (int i = 0; i < descriptionArry.Count; i++)
            {
                zeroStatus[i] = (byte)0;
            }

            var valueForRow = new List<object[]>();
            valueForRow.Add((string[])addressStrArry.ToArray(typeof(string)));
            valueForRow.Add((string[])descriptionArry.ToArray(typeof(string)));
            for (int i = 0; i < subDeviceCount; i++)
            {
                valueForRow.Add(zeroStatus);
            }

            m_view.InitCommDiagView(subDeviceCount, valueForRow, descriptionArry.Count);
        }

        private bool view_TestCommStatus()
        {
            bool ret = false;

            try
            {
                List<byte[]> statusList;
                if (GetTestCommStatus(out statusList))
                {
                    m_view.UpdateCommStatusToDataTable(statusList, m_commStatusSkipItemList, m_commAddrLen, m_commStatusDvgRowOffset);

                    var subDeviceCount = m_ecatSys.GetSubDeviceCount();
                    var commStatusSumErrorList = m_view.GetCommStatusErrorFromDataTableForAllSubDevice(subDeviceCount);
                    // Position i in the list from GetAllSubDeviceTreeNode has to line up with sub
                    // device i. GetAllSubDeviceTreeNode leaves out the 5070 and 5072 nodes but
                    // keeps their children so this holds.
                    var allSubDeviceNodeList = GetAllSubDeviceTreeNode();
                    for (int i = 0; i < commStatusSumErrorList.Count; i++)
                    {
                        var subDevice = m_ecatSys.GetEcatSubDevice(i);
                        if (subDevice != null)
                        {
                            subDevice.RefreshModuleErrorState();
                            var deviceInfo = subDevice.GetDeviceInfo();
                            m_view.UpdateIconByCommStatusErrorSum(allSubDeviceNodeList[i], commStatusSumErrorList[i], deviceInfo.IsCoupler, deviceInfo.CurrentState != ErrSubDeviceState.ErrorFree);
                        }
                    }
                    ret = true;
                }
            }
            catch { }

            return ret;
        }

        private bool view_ResetCommStatus()
        {
            bool retW = false;

            // The extra single registers are cleared only after the comm block reset succeeds, and
            // the reset stops at the first failure.
            retW = ResetDiagnosisStatus(m_commAddrStart, m_commAddrLen);

            if(retW)
            {
                uint[] goldenFingerResetAddressGroup = new uint[] { 1090, 1091 };

                foreach (var addr in goldenFingerResetAddressGroup)
                {
                    retW = ResetDiagnosisStatus(addr, 1);
                    if(!retW)
                    {
                        break;
                    }
                }
            }
            
            return retW;
        }

        /// <summary>
        /// Writes zeros over regAddrLength registers on each sub device in turn and stops at the
        /// first failed write. An exception is swallowed and still returns true.
        /// </summary>
        bool ResetDiagnosisStatus(uint regStartAddr, byte regAddrLength)
        {
            int subDeviceCount = m_ecatSys.GetSubDeviceCount();

            GeneralModule goldenModule;
            byte[] writeData = new byte[regAddrLength];
            bool ret = true;
            try
            {
                var statusList = new List<byte[]>();
                for (int i = 0; i < subDeviceCount; i++)
                {
                    m_ecatSys.GetGeneralModule(i, out goldenModule);
                    if (!goldenModule.WriteRegister(regStartAddr, writeData))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            catch { }

            return ret;
        }

        bool GetSubDeviceInfo(out List<DeviceInfo> deviceInfoList)
        {
            bool ret = false;
            int subDeviceCount = m_ecatSys.GetSubDeviceCount();

            deviceInfoList = new List<DeviceInfo>();
            for (int i = 0; i < subDeviceCount; i++)
            {
                var subDevice = m_ecatSys.GetEcatSubDevice(i);
                if (subDevice != null)
                {
                    // Stops at the first module whose refresh fails, so the list can then be
                    // shorter than the number of sub devices. With no sub devices this returns
                    // false.
                    ret = subDevice.RefreshModuleErrorState();
                    if (!ret)
                    {
                        break;
                    }

                    var info = subDevice.GetDeviceInfo();
                    deviceInfoList.Add(info);
                }
                else
                {
                    // A missing sub device keeps its place, as one not in the normal state.
                    deviceInfoList.Add(new DeviceInfo { CurrentState = ErrSubDeviceState.ScanBusy });
                }
            }

            return ret;
        }

        void GetDiagnosisStatus(List<DeviceInfo> deviceInfoList, uint regStartAddr, byte regAddrLen, out List<byte[]> statusList)
        {
            statusList = new List<byte[]>();
            GeneralModule goldenModule;
            byte[] retByteValue;
            try
            {
                for (int i = 0; i < deviceInfoList.Count; i++)
                {
                    // A module that is not in the normal state is not read. It gets a zero-filled
                    // entry so the list positions stay in line with the devices.
                    if (deviceInfoList[i].CurrentState != Advantech.AmaxLib.ErrSubDeviceState.ErrorFree)
                    {
                        statusList.Add(new byte[regAddrLen]);
                        continue;
                    }


                    m_ecatSys.GetGeneralModule(i, out goldenModule);
                    if (goldenModule.ReadRegister(regStartAddr, regAddrLen, out retByteValue))
                    {
                        statusList.Add(retByteValue);
                    }
                    else
                    {
                        m_view.ShowMessage("Can't Get Communication Status of Module S" + i.ToString(), true);
                        statusList.Add(new byte[regAddrLen]);
                    }
                }
            }
            catch { }
        }

        private bool view_MarkCommStatus()
        {
            List<DeviceInfo> deviceInfoList;
            if (!GetSubDeviceInfo(out deviceInfoList))
            {
                m_view.ShowMessage("Communication timeout!", true);
                return false;
            }

            UpdateDiagnosticsStatusToView(deviceInfoList);

            var subDeviceCount = m_ecatSys.GetSubDeviceCount();
            var commStatusSumErrorList = m_view.GetCommStatusErrorFromDataTableForAllSubDevice(subDeviceCount);
            var allSubDeviceNodeList = GetAllSubDeviceTreeNode();
            for (int i = 0; i < commStatusSumErrorList.Count; i++)
            {
                m_view.UpdateIconByCommStatusErrorSum(allSubDeviceNodeList[i], commStatusSumErrorList[i], deviceInfoList[i].IsCoupler, deviceInfoList[i].CurrentState != ErrSubDeviceState.ErrorFree);
            }

            return true;
        }

        private void UpdateDiagnosticsStatusToView(List<DeviceInfo> deviceInfoList)
        {
            List<byte[]> statusList;
            GetDiagnosisStatus(deviceInfoList, m_commAddrStart, m_commAddrLen, out statusList);
            m_view.UpdateCommStatusToDataTable(statusList, m_commStatusSkipItemList, m_commAddrLen, m_commStatusDvgRowOffset);

            GetDiagnosisStatus(deviceInfoList, m_watchDogAddrStart, m_watchDogAddrLen, out statusList);
            m_view.UpdateCommStatusToDataTable(statusList, m_watchDogStatusSkipItemList, m_watchDogAddrLen, m_watchDogStatusDvgRowOffset);
        }

        private bool view_GetDiagnosisStatus()
        {
            List<DeviceInfo> deviceInfoList;
            if (!GetSubDeviceInfo(out deviceInfoList))
            {
                m_view.ShowMessage("Communication timeout!", true);
                return false;
            }

            UpdateDiagnosticsStatusToView(deviceInfoList);

            return true;
        }

        /// <summary>
        /// Builds fixed test data: devices 2 and 3 get error values, devices 4 and 8 get alert
        /// values, and all others get zeros. Within each pattern, indexes 0 to 2 are set and index
        /// 3 is left at zero.
        /// </summary>
        private bool GetTestCommStatus(out List<byte[]> commStatusList)
        {
            int subDeviceCount = m_ecatSys.GetSubDeviceCount();

            int addrCount = m_commAddrLen;
            commStatusList = new List<byte[]>();
            byte[] goldenCommStatus = new byte[addrCount];
            byte[] goldenErrCommStatus;
            byte[] goldenCommAlertStatus = new byte[addrCount];

            goldenErrCommStatus = new byte[addrCount];
            for(int i = 0; i < addrCount; i++)
            {
                if(i < 3)
                {
                    goldenErrCommStatus[i] = 100;
                    goldenCommAlertStatus[i] = 50;
                }
                if(i > 3)
                {
                    goldenErrCommStatus[i] = 200;
                }
            }

            try
            {
                for (int i = 0; i < subDeviceCount; i++)
                {
                    if (i == 2 || i == 3)//Error
                    {
                        commStatusList.Add(goldenErrCommStatus);
                    }
                    else if (i == 4 || i == 8)//Warning
                    {
                        commStatusList.Add(goldenCommAlertStatus);
                    }
                    else//Normal
                    {
                        commStatusList.Add(goldenCommStatus);
                    }
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Coupler nodes named 5070 or 5072 are left out themselves, but their child module nodes
        /// are added, in tree order.
        /// </summary>
        private List<TreeNode> GetAllSubDeviceTreeNode()
        {
            var treeNodeList = new List<TreeNode>();
            var subDevNodeCol = selNode.Nodes;
            foreach (TreeNode subDevNode in selNode.Nodes)
            {
                if (!subDevNode.Text.Contains(EcatSystem.ProductNameOfAmax5070) 
                    && !subDevNode.Text.Contains("AMAX-5072"))
                {
                    treeNodeList.Add(subDevNode);
                }

                foreach (TreeNode clientNode in subDevNode.Nodes)
                {
                    treeNodeList.Add(clientNode);
                }
            }
            return treeNodeList;
        }

        static string NotDefined = null;
        /// <summary>
        /// The position in this array is the offset from 0x300. Null entries keep the offsets in
        /// place and are hidden from the grid.
        /// </summary>
        private static string[] m_commDescriptions = 
        {
            "Invalid frame counter of Port0",
            "RX Error counter of Port0",
            "Invalid frame counter of Port1",
            "RX Error counter of Port1",
            "Invalid frame counter of Port2",
            "RX Error counter of Port2",
            "Invalid frame counter of Port3",
            "RX Error counter of Port3",
            "Forwarded RX error counter of Port0",
            "Forwarded RX error counter of Port1",
            "Forwarded RX error counter of Port2",
            "Forwarded RX error counter of Port3",
            "ECAT Processing Unit Error Counter",
            "PDI Error Counter",
            "PDI Error Code",
            NotDefined,
            "Lost Link Counter port0",
            "Lost Link Counter port1",
            "Lost Link Counter port2",
            "Lost Link Counter port3"
        };
        /// <summary>
        /// The position in this array is the offset from 0x400. The null runs keep the named
        /// entries at offsets 0, 16, 32 and 64 through 67.
        /// </summary>
        private static string[] m_watchDogDescriptions = 
        {
            "Register Watchdog Divider(Low Byte)",
            "Register Watchdog Divider(High Byte)",
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            "Watchdog Time PDI(Low Byte)",
            "Watchdog Time PDI(High Byte)",
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            "Watchdog Time Process Data(Low Byte)",
            "Watchdog Time Process Data(High Byte)",
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            NotDefined,
            "Watchdog Status Process Data(Low Byte)",
            "Watchdog Status Process Data(High Byte)",
            "Watchdog Counter Process Data",
            "Watchdog Counter PDI"
        };
    }
}
