using Advantech.Adam;
using System;
using System.Collections.Generic;

namespace Advantech.AmaxLib
{
    /// <summary>
    /// Builds the list of module types a coupler accepts, which depends on the coupler type and its
    /// firmware.
    /// </summary>
    internal class SupportedDeviceList
    {
        /// <summary>
        /// Minimum coupler firmware for each module; compared through AmaxHelper.CheckFwSupport.
        /// </summary>
        private const string amax5070FwVersionSupportingAmax5081 = "v1.3.0_70.1.021"; // AMAX-5081 has supported in v1.3.0_70.1.021.
        private const string amax5070FwVersionSupportingAmax5090 = "v1.3.0_70.1.022";

        #region "8000 series base device type"

        private static List<string> m_Base_DeviceSupportList = new List<string> {
            "AMAX-4870",
            "AMAX-5074", "AMAX-5001",
            "AMAX-5051", "AMAX-5052",
            "AMAX-5056", "AMAX-5056SO",
            "AMAX-5057", "AMAX-5057SO",
            "AMAX-5015", "AMAX-5017V",
            "AMAX-5017C", "AMAX-5017H",
            "AMAX-5018", "AMAX-5024",
            "AMAX-5080", "AMAX-5060",
            "QS-V-H6", "AMAX-5017VW",
            "QS-SW"
        };
        #endregion

        #region "support significant revisions to distinguish different device products
        /// <summary>
        /// These types are rejected when their revision has the DC mode bit set.
        /// </summary>
        private static List<string> m_ignoreDeviceListForDcMode = new List<string> {
            "AMAX-5051","AMAX-5052",
            "AMAX-5056","AMAX-5056SO",
            "AMAX-5057","AMAX-5057SO"
        };

        #endregion

        private AdamType m_amaxCouplerType;
        private string m_firmwareVer;
        private List<string> m_currentSupportedList = new List<string>();

        public SupportedDeviceList(AdamType amaxCouplerType, string firmwareVer)
        {
            m_amaxCouplerType = amaxCouplerType;
            m_firmwareVer = firmwareVer;
        }

        /// <summary>
        /// A non-null custom list replaces the built-in list completely, and no firmware gating is
        /// applied. Call this before IsDeviceSupported, because the list starts empty.
        /// </summary>
        public void Refresh(List<string> customSupportList)
        {
            // Always clear the list.
            m_currentSupportedList.Clear();

            if (customSupportList == null) // this time we do not want to take the custom list.
            {
                if (m_amaxCouplerType == AdamType.Amax5070)
                {
                    m_currentSupportedList.AddRange(m_Base_DeviceSupportList.ToArray());
                    // An unknown firmware version counts as supporting the newer modules, so they
                    // are added.
                    if (m_firmwareVer == null ||
                        AmaxHelper.CheckFwSupport(m_firmwareVer, amax5070FwVersionSupportingAmax5081))
                    {
                        // 5081 device is added since amax5070 fw v1.3.0_70.1.021.
                        m_currentSupportedList.Add("AMAX-5081");
                    }

                    if (m_firmwareVer == null ||
                        AmaxHelper.CheckFwSupport(m_firmwareVer, amax5070FwVersionSupportingAmax5090))
                    {
                        // 5090 device is added since amax5070 fw v1.3.0_70.1.022.
                        m_currentSupportedList.Add("AMAX-5090");
                    }
                }
                else
                {
                    // Other coupler types never get AMAX-5081 or AMAX-5090.
                    m_currentSupportedList.AddRange(m_Base_DeviceSupportList.ToArray());
                }
            }
            else
            {
                m_currentSupportedList.AddRange(customSupportList.ToArray());
            }
        }

        private bool IsDcModeDeviceTypeInIgnoredList(string deviceType)
        {
            var ret = false;
            if (m_ignoreDeviceListForDcMode.Contains(deviceType))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Three checks in turn: the type must be listed, DC mode must not be set on an ignored
        /// type, and the high 16 bits of the revision must not equal 0x10.
        /// </summary>
        public bool IsDeviceSupported(string deviceType, uint revision)
        {
            // Check if the specified device is supported or not.
            if (!m_currentSupportedList.Contains(deviceType))
                return false;

            // Check if the specified device is a DC mode device and is in the ignored list. 
            // When DC mode device is ignored, ignore also its discrete part of CoE Direct PDO I/O.
            var dcMode = 0x00001000u;
            if ((revision & dcMode) == dcMode && IsDcModeDeviceTypeInIgnoredList(deviceType))
            {
                return false;
            }

            // Check if the specified device is in an incorrect format.
            if ((revision / 0x00010000u) == 0x10u)
            {
                return false;
            }

            return true;
        }
    }
}
