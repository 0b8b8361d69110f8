/*
 * Holds the data for one flexible-mode group: register and coil device-view catalog lists and
 * group info, which start null and are set directly by callers, plus a private list of device
 * infos filled through AddDevice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Advantech.AmaxLib;
namespace Advantech.AmaxForm.ConfigPages
{
    public class FlexibleModeGroupInfo
    {
        public List<FmCatalog> m_deviceViewRegCatalogList;
        public List<FmCatalog> m_deviceViewCoilCatalogList;
        private List<FmDeviceInfo> m_deviceInfo;
        public GroupInfo m_groupInfo;


        public FlexibleModeGroupInfo()
        {
            m_deviceViewRegCatalogList = null;
            m_deviceViewCoilCatalogList = null;
            m_deviceInfo = new List<FmDeviceInfo>();
        }

        public void AddDevice(FmDeviceInfo deviceInfo)
        {
            m_deviceInfo.Add(deviceInfo);
        }

        public int GetDeviceCount()
        {
            return m_deviceInfo.Count();
        }

        /// <summary>
        /// An index at or past the end gives default(FmDeviceInfo) instead of an exception.
        /// </summary>
        public FmDeviceInfo GetDeviceInfo(int index)
        {
            FmDeviceInfo result = default(FmDeviceInfo);
            if (index < m_deviceInfo.Count())
                result = m_deviceInfo[index];
            return result;
        }

        /// <summary>
        /// Compares the stored devices with a list read from a file, through JsonDeviceInfoHelper.
        /// </summary>
        public bool VerifyDeviceListMatch(List<FmDeviceInfo> deviceInfoInFile)
        {
            return JsonDeviceInfoHelper.VerifyDeviceListMatchHelper(m_deviceInfo, deviceInfoInFile);
        }

    }
}
