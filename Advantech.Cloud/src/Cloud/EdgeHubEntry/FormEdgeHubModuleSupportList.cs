/*
 * Holds a fixed table of supported device models and answers two kinds of question for a two-byte
 * device ID: whether the model is listed, and whether a module firmware version string meets that
 * model's minimum for limited features or for all features. The static checks search modelInfos in
 * order and build a minimum-version string from the matching entry's three version bytes. They
 * then pass that string and the module's version to UtClass.ChkFwDetailVersionSupport. The form
 * itself only displays the same table, one row per entry, when it is constructed.
 */
namespace Advantech.Cloud.EdgeHubEntry
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Advantech.AdamForm;
    using Advantech.AdamForm.AdamRestfulLib;


    public partial class FormEdgeHubModuleSupportList : Form
    {
        /// <summary>
        /// Public, static and mutable, so the form's grid and every static check read this one
        /// shared list; an entry added here appears in the grid and becomes matchable by ID.
        /// Lookups stop at the first entry whose first two ID bytes match, so a duplicate ID later
        /// in the list is never reached.
        /// </summary>
        public static List<ModelInfo> modelInfos = new List<ModelInfo>
        {
            // model name, ID, firmware version with full features, firmware version with limited features
            new ModelInfo {Name = "ADAM-6017-D", Id = new byte[] { 0x60, 0x17 }, FwWithAllFeatures = new byte[] { 0x06, 0x14, 0x03 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x14, 0x01 }},
            new ModelInfo {Name = "ADAM-6018P-D", Id = new byte[] { 0x60, 0x18 }, FwWithAllFeatures = new byte[] { 0x06, 0x04, 0x03 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x04, 0x01 }},
            new ModelInfo {Name = "ADAM-6024-D", Id = new byte[] { 0x60, 0x24 }, FwWithAllFeatures = new byte[] { 0x06, 0x04, 0x01 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x04, 0x00 }},
            new ModelInfo {Name = "ADAM-6050-D", Id = new byte[] { 0x60, 0x50 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6051-D", Id = new byte[] { 0x60, 0x51 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6052-D", Id = new byte[] { 0x60, 0x52 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6060-D", Id = new byte[] { 0x60, 0x60 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6066-D", Id = new byte[] { 0x60, 0x66 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6217-B", Id = new byte[] { 0x62, 0x17 }, FwWithAllFeatures = new byte[] { 0x06, 0x14, 0x03 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x14, 0x01 }},
            new ModelInfo {Name = "ADAM-6224-B", Id = new byte[] { 0x62, 0x24 }, FwWithAllFeatures = new byte[] { 0x06, 0x04, 0x01 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x04, 0x00 }},
            new ModelInfo {Name = "ADAM-6250-B", Id = new byte[] { 0x62, 0x50 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6251-B", Id = new byte[] { 0x62, 0x51 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6256-B", Id = new byte[] { 0x62, 0x56 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6260-B", Id = new byte[] { 0x62, 0x60 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
            new ModelInfo {Name = "ADAM-6266-B", Id = new byte[] { 0x62, 0x66 }, FwWithAllFeatures = new byte[] { 0x06, 0x15, 0x07 }, FwWithLimitedFeatures = new byte[] { 0x06, 0x15, 0x02 }},
        };

        /// <summary>
        /// Id needs at least two bytes and each version array at least three; the lookups and the
        /// formatting index them directly and throw IndexOutOfRangeException on shorter arrays.
        /// </summary>
        public class ModelInfo
        {
            public string Name { get; set; }
            public byte[] Id { get; set; }
            public byte[] FwWithAllFeatures { get; set; }
            public byte[] FwWithLimitedFeatures { get; set; }
        }

        private static ModelInfo GetModelInfo(byte[] deviceId)
        {
            foreach (var modelInfo in modelInfos)
            {
                // Only the first two bytes of deviceId are compared and any extra bytes are
                // ignored; a deviceId shorter than two bytes throws instead of returning null.
                if (modelInfo.Id[0] == deviceId[0] && modelInfo.Id[1] == deviceId[1])
                {
                    return modelInfo;
                }
            }
            return null;
        }

        public static bool IsModelSupported(byte[] deviceId)
        {
            return GetModelInfo(deviceId) != null;
        }

        public static bool IsFwVerSupportLimitedFeature(byte[] deviceId, string fwVerOfModule, out string minSupportedVer)
        {
            bool isFwVerSupported = false;
            // Stays empty when no entry matches, so an unknown model returns false with an empty
            // minSupportedVer, while a listed model always gets this string filled.
            minSupportedVer = "";
            foreach (var modelInfo in modelInfos)
            {
                if (modelInfo.Id[0] == deviceId[0] && modelInfo.Id[1] == deviceId[1])
                {
                    // The first byte is written in hex without padding and the other two are
                    // padded to two hex digits, e.g. bytes {0x1, 0x2A, 0x5} give "1.2A B05".
                    minSupportedVer = String.Format("{0:X}.{1:X2} B{2:X2}", modelInfo.FwWithLimitedFeatures[0], modelInfo.FwWithLimitedFeatures[1], modelInfo.FwWithLimitedFeatures[2]);
                    isFwVerSupported = UtClass.ChkFwDetailVersionSupport(fwVerOfModule, minSupportedVer);
                    break;
                }
            }
            return isFwVerSupported;
        }

        public static bool IsFwVerSupportAllFeatures(byte[] deviceId, string fwVerOfModule, out string minSupportedVer)
        {
            bool isFwVerSupported = false;
            minSupportedVer = "";
            foreach (var modelInfo in modelInfos)
            {
                if (modelInfo.Id[0] == deviceId[0] && modelInfo.Id[1] == deviceId[1])
                {
                    // Same string shape as the limited-feature check, but built from
                    // FwWithAllFeatures, so the two checks can report different minimums for one
                    // model.
                    minSupportedVer = String.Format("{0:X}.{1:X2} B{2:X2}", modelInfo.FwWithAllFeatures[0], modelInfo.FwWithAllFeatures[1], modelInfo.FwWithAllFeatures[2]);
                    isFwVerSupported = UtClass.ChkFwDetailVersionSupport(fwVerOfModule, minSupportedVer);
                    break;
                }
            }
            return isFwVerSupported;
        }

        public FormEdgeHubModuleSupportList()
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
            // The grid is filled only here, so later changes to modelInfos show up only in a newly
            // constructed form.
            RefreshSupportedModelList(dgvSupportedModule, modelInfos);
        }

        private void RefreshSupportedModelList(DataGridView dgvSupportedModule, List<ModelInfo> lstModelInfo)
        {
            dgvSupportedModule.Rows.Clear();
            int index = 0;
            foreach (var modelInfo in lstModelInfo)
            {
                // Rows are numbered from 0 in list order. The version column shows the
                // limited-feature minimum with a leading "V" that the check methods'
                // minSupportedVer lacks, e.g. "V1.2A B05" here versus "1.2A B05" there.
                dgvSupportedModule.Rows.Add(
                    index++, 
                    modelInfo.Name, 
                    String.Format("V{0:X}.{1:X2} B{2:X2}", modelInfo.FwWithLimitedFeatures[0],modelInfo.FwWithLimitedFeatures[1],modelInfo.FwWithLimitedFeatures[2])
                );
            }
        }
    }
}
