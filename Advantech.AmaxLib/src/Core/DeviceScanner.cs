/*
 * Identifies each sub-device over an ASCII command link, matches it against the loaded ESI
 * descriptions and ENI configuration, and builds an EcatSubDevice from the result. InitEcatModule
 * drives the flow. It reads the identity with one GPRV query or with separate SM and SR queries,
 * chosen by _supportReadBackVendorId. It then searches the ESI list for a matching product code
 * and revision, fills a DeviceInfo, and keeps an ENI slave entry only if it agrees with the
 * hardware. Finally it constructs the sub-device and, for one product type, marks it as a coupler.
 * GetSubDeviceCount is a separate query, and the three fields are set once in the constructor and
 * only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Advantech.Adam;
using EthercatTool.EtherCAT.ESI;
using EthercatTool.EtherCAT.ENI;

namespace Advantech.AmaxLib.Core
{
    /// <summary>
    /// 設備掃描器 - 負責掃描和識別 EtherCAT 子設備
    /// </summary>
    class DeviceScanner
    {
        /// <summary>
        /// ESI descriptions are searched in list order, and the first file containing a match
        /// supplies the device, vendor id and reference.
        /// </summary>
        private readonly List<EtherCATInfo> _etherCatInfoList;
        private readonly SupportedDeviceList _supportedDeviceList;
        /// <summary>
        /// When true, identity is read with a single query that also returns the vendor id;
        /// otherwise product code and revision are queried separately and the vendor id is fixed at
        /// "0".
        /// </summary>
        private bool _supportReadBackVendorId;

        internal DeviceScanner(List<EtherCATInfo> etherCatInfoList, 
                              SupportedDeviceList supportedDeviceList,
                              bool supportReadBackVendorId)
        {
            _etherCatInfoList = etherCatInfoList;
            _supportedDeviceList = supportedDeviceList;
            _supportReadBackVendorId = supportReadBackVendorId;
        }

        /// <summary>
        /// 1=EIO與ERB類別模組：GetSubDeviceCount
        /// </summary>
        internal bool GetSubDeviceCount(AdamSocket adamUdp, out int slaveCount)
        {
            // Stays 0 whenever false is returned.
            slaveCount = 0;
            string bufferCmd = "$01SN\r";
            string dataBuf;

            // The length check runs only after a successful transaction, and a reply of 4
            // characters or fewer counts as failure.
            if (adamUdp.AdamTransaction(bufferCmd, out dataBuf) && dataBuf.Length > 4)
            {
                // Drops the three leading characters and the final one; for example, an
                // 8-character reply leaves the 4 characters starting at index 3.
                string countInHex = dataBuf.Substring(3, dataBuf.Length - 4);
                // Non-hex characters in the trimmed text make int.Parse throw a FormatException,
                // which is not caught here.
                slaveCount = int.Parse(countInHex, System.Globalization.NumberStyles.HexNumber);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 1.1=EIO與ERB類別模組：GetModuleIdentification
        /// </summary>
        internal bool GetModuleIdentification(AdamSocket adamUdp, int slaveId, ref ECatModuleArg eCatModuleArg)
        {
            // The slave id becomes two uppercase hex digits, so 10 gives "0A"; ids above 255
            // produce more digits.
            string bufferCmd = "$" + slaveId.ToString("X02") + "GPRV\r";
            string dataBuf = "";

            if (adamUdp.AdamTransaction(bufferCmd, out dataBuf))
            {
                // Requires a '!' anywhere in the reply and more than 27 characters, so at least 24
                // remain after trimming 4, enough for three 8-character fields.
                if (dataBuf.IndexOf("!") != -1 && dataBuf.Length > 27)
                {
                    string tempBuf = dataBuf.Substring(3, dataBuf.Length - 4);
                    // The three fields stay hex text and are parsed later in
                    // CreateDeviceInfoForSubDevice.
                    eCatModuleArg.VendorId = tempBuf.Substring(0, 8);
                    eCatModuleArg.ProductCode = tempBuf.Substring(8, 8);
                    eCatModuleArg.Revision = tempBuf.Substring(16, 8);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 1.1=EIO與ERB類別模組：GetSlaveProductCode
        /// </summary>
        internal bool GetSlaveProductCode(AdamSocket adamUdp, int slaveId, ref string productCode)
        {
            string bufferCmd = "";
            string dataBuf = "";
            string tempBuf = "";

            bufferCmd = "$" + slaveId.ToString("X02") + "SM\r";
            if (adamUdp.AdamTransaction(bufferCmd, out dataBuf))
            {
                // More than 11 characters guarantees at least 8 after trimming, which the two
                // 4-character substrings below need.
                if (dataBuf.IndexOf("!") != -1 && dataBuf.Length > 11)
                {
                    tempBuf = dataBuf.Substring(3, dataBuf.Length - 4);
                    // Swaps the two 4-character halves, so a payload beginning "ABCD1234" yields
                    // "1234ABCD".
                    productCode = tempBuf.Substring(4, 4) + tempBuf.Substring(0, 4);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 1.1=EIO與ERB類別模組：GetSlaveRevision
        /// </summary>
        internal bool GetSlaveRevision(AdamSocket adamUdp, int slaveId, ref string revision)
        {
            string bufferCmd = "";
            string dataBuf = "";
            string tempBuf = "";

            bufferCmd = "$" + slaveId.ToString("X02") + "SR\r";
            if (adamUdp.AdamTransaction(bufferCmd, out dataBuf))
            {
                if (dataBuf.IndexOf("!") != -1 && dataBuf.Length > 11)
                {
                    tempBuf = dataBuf.Substring(3, dataBuf.Length - 4);
                    // Applies the same half swap as GetSlaveProductCode.
                    revision = tempBuf.Substring(4, 4) + tempBuf.Substring(0, 4);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 2.GetDeviceEtherCatInfo
        /// </summary>
        internal EtherCATInfoDescriptionsDevice GetDeviceEtherCatInfo(EtherCATInfo etherCatInfo, 
            string productCode, string revision)
        {
            int deviceCount = etherCatInfo.Descriptions.Devices.Length;
            // Matching is exact string equality against ESI text with a "#x" prefix, so case and
            // leading zeros must agree; "0000ABCD" matches only "#x0000ABCD".
            productCode = "#x" + productCode;
            revision = "#x" + revision;

            for (int j = 0; j < deviceCount; j++)
            {
                EtherCATInfoDescriptionsDevice myEtherCatInfoDesDevice = etherCatInfo.Descriptions.Devices[j];
                if (myEtherCatInfoDesDevice.Type.ProductCode == productCode &&
                    myEtherCatInfoDesDevice.Type.RevisionNo == revision)
                {
                    return myEtherCatInfoDesDevice;
                }
            }
            // Null tells InitEcatModule to try the next ESI file.
            return null;
        }

        /// <summary>
        /// 3.找出子設備資訊
        /// </summary>
        internal DeviceInfo CreateDeviceInfoForSubDevice(EtherCATInfoDescriptionsDevice deviceEtherCatInfo, 
                                                          ECatModuleArg ecatModuleArg)
        {
            DeviceInfo deviceInfo = default(DeviceInfo);
            bool foundDeviceInfo = false;
            
            // Hex text is parsed to a number; the "0" fallback gives 0, and non-hex text throws
            // FormatException.
            deviceInfo.ProductCode = Convert.ToUInt32(ecatModuleArg.ProductCode, 16);
            deviceInfo.Revision = Convert.ToUInt32(ecatModuleArg.Revision, 16);
            deviceInfo.SubDeviceId = ecatModuleArg.SlaveId;
            deviceInfo.VendorId = ecatModuleArg.VendorId;
            if (deviceEtherCatInfo != null)
            {
                deviceInfo.ProductType = deviceEtherCatInfo.Type.Value;
                // An ESI match alone is not enough; the type name and revision must also appear in
                // the supported list.
                if (_supportedDeviceList.IsDeviceSupported(deviceInfo.ProductType, deviceInfo.Revision))
                {
                    // Only the first Name entry is used; if there is none, Description keeps its
                    // default.
                    if (deviceEtherCatInfo.Name.Length != 0)
                    {
                        deviceInfo.Description = deviceEtherCatInfo.Name[0].Value;
                    }
                    foundDeviceInfo = true;
                }
            }

            // Reached when there is no ESI match or the device is not supported, and both cases
            // are reported as "Unknown".
            if (!foundDeviceInfo)
            {
                deviceInfo.ProductType = "Unknown";
                deviceInfo.Description = "Unknown";
            }
            
            return deviceInfo;
        }

        /// <summary>
        /// 2.3=EIO與ERB類別模組：初始化 ECAT 子設備（非靜態方法）
        /// </summary>
        internal void InitEcatModule(out EcatSubDevice ecatSlave, int subDeviceId, 
                                     AdamSocket adamUdp, EtherCATConfig masterEniConfig)
        {
            // Stays null only if something throws before the constructor call below.
            ecatSlave = null;
            ECatModuleArg ecatModuleArg = default(ECatModuleArg);
            ecatModuleArg.SlaveId = subDeviceId;

            if (_supportReadBackVendorId)
            {
                if (!GetModuleIdentification(adamUdp, subDeviceId, ref ecatModuleArg))
                {
                    // After a failed identity read, all three values fall back to "0", which
                    // becomes 0 in DeviceInfo and normally matches no ESI entry.
                    ecatModuleArg.VendorId = "0";
                    ecatModuleArg.ProductCode = "0";
                    ecatModuleArg.Revision = "0";
                }
            }
            else
            {
                ecatModuleArg.VendorId = "0";
                // Each query falls back independently, so a good product code can be paired with a
                // "0" revision.
                if (!GetSlaveProductCode(adamUdp, subDeviceId, ref ecatModuleArg.ProductCode))
                {
                    ecatModuleArg.ProductCode = "0";
                }
                if (!GetSlaveRevision(adamUdp, subDeviceId, ref ecatModuleArg.Revision))
                {
                    ecatModuleArg.Revision = "0";
                }
            }
            
            //-----2. 依照讀回之ProductCode與Revision檢索ESI XML檔的內容
            EtherCATInfoDescriptionsDevice deviceEtherCatInfo = null;
            EtherCATInfo etherCatInfoRef = null;
            string vendorId = "";
            // When no file matches, vendorId stays empty and both ESI references stay null; the
            // sub-device is still created with "Unknown" info.
            foreach (EtherCATInfo etherCatInfo in _etherCatInfoList)
            {
                deviceEtherCatInfo = GetDeviceEtherCatInfo(etherCatInfo, ecatModuleArg.ProductCode, ecatModuleArg.Revision);
                if (deviceEtherCatInfo != null)
                {
                    vendorId = etherCatInfo.Vendor.Id;
                    etherCatInfoRef = etherCatInfo;
                    break;
                }
            }
            
            //-----3. 填入ECAT模組資訊
            DeviceInfo deviceInfo = CreateDeviceInfoForSubDevice(deviceEtherCatInfo, ecatModuleArg);

            // 在建立 EtherCAT 模組之前，先找找EniConfig是否有該sub device的匹配資訊
            EtherCATConfigConfigSlave matchedSubDevice = null;
            if (masterEniConfig != null)
            {
                // The ENI entry is selected by auto-increment address equal to the sub-device id,
                // and FirstOrDefault takes the first such entry.
                matchedSubDevice = masterEniConfig.Config.Slave.FirstOrDefault(
                    slave => slave.Info.AutoIncAddr == subDeviceId);
                
                if (matchedSubDevice != null)
                {
                    // 檢查ENI中的Subdevice描述是否與實體設備一致
                    if (matchedSubDevice.Info.ProductCode != deviceInfo.ProductCode ||
                        matchedSubDevice.Info.RevisionNo != deviceInfo.Revision)
                    {
                        // Comparing numeric values means the ENI configuration is applied only
                        // when it describes the hardware actually found.
                        matchedSubDevice = null; // 產品代碼或修訂版不匹配，視為無效
                    }
                }
            }

            // 讀取module 的 ESI相關資訊，並依此建立ECAT模組。
            var moduleEsiInfo = new ModuleEsiInfo()
            {
                EtherCatInfoRef = etherCatInfoRef,
                EtherCatDeviceInfoRef = deviceEtherCatInfo,
                EniSubDeviceCfg = matchedSubDevice
            };

            ecatSlave = new EcatSubDevice(vendorId, moduleEsiInfo, ref adamUdp, deviceInfo, false);

            // 特殊處理的部份。將 productType 含有 EcatSystem.ProductNameOfAmax5074 的設備設定為 EtherCAT Coupler 模組
            if (deviceInfo.ProductType.Contains(EcatSystem.ProductNameOfAmax5074))
            {
                object tempObject = null;
                // Device_ID is read only after a successful input PDO read; otherwise "-1" is
                // passed on, and Convert.ToInt32 turns it into -1.
                if (ecatSlave.ReadInputPdoToBuffer() == AmaxErr.AmaxSuccess)
                {
                    ecatSlave.GetInputPdoField("Device_ID", out tempObject);
                }
                else
                {
                    tempObject = "-1";
                }
                ecatSlave.SetModuleAsCoupler(Convert.ToInt32(tempObject));
            }
        }
    }
}
