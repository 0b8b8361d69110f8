/*
 * Holds XML-serializable settings for analog-output and counter channels, plus helpers that map a
 * module name to an Apax5000Type and read or write a ModuleIOConfig as XML. AO and CNT each carry
 * a total and an array of per-channel records. ApaxModuleIOConfig keeps the AdamSocket given to
 * its constructor, an optional UDP socket and an error callback. Its file helpers are static and
 * need no socket; the reader turns every failure into false, while the writer only does so for
 * failures after the target file is opened.
 */
using Advantech.Adam;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Advantech.AmaxForm
{
    public class AO
    {
        public int AoTotal { get; set; }
        public bool SafetyFunctionEnable { get; set; }
        /// <summary>
        /// XmlElement on an array makes XmlSerializer write each channel as a repeated
        /// AoChannelStatus element directly under AO, with no wrapping array element.
        /// </summary>
        [XmlElement("AoChannelStatus", typeof(AoChannelStatus))]
        public AoChannelStatus[] ChannelStatus { get; set; }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public AO() { }
    }
    public class AoChannelStatus
    {
        public int ChannelNum { get; set; }
        public int RangeCode { get; set; }
        public bool EnableSlewRate { get; set; }
        public int SlewRate { get; set; }
        public bool EnableSafetyValue { get; set; }
        public double SafetyValue { get; set; }
        public float OutputCurrentUnder4mA { get; set; }
        public bool EnableOutputCurrentUnder4mA { get; set; }
    }
    public class CNT
    {
        public int CntTotal { get; set; }
        /// <summary>
        /// Same flat layout as AO: each counter channel becomes a repeated CntChannelStatus
        /// element.
        /// </summary>
        [XmlElement("CntChannelStatus", typeof(CntChannelStatus))]
        public CntChannelStatus[] ChannelStatus { get; set; }
        public CNT() { }
    }
    public class CntChannelStatus
    {
        public int ChannelNum { get; set; }
        public int Mode { get; set; }
        public int Filter { get; set; }
        public int ZpinLatchPolarity { get; set; }
        public int LpinLatchPolarity { get; set; }
        public bool ZpinEnable { get; set; }
        public bool LpinEnable { get; set; }
        public int ZpinFunction { get; set; }
        public int LpinFunction { get; set; }
        public uint SetValue { get; set; }
        public uint Boundary { get; set; }
        public bool BoundaryEnable { get; set; }
        public int FrequencyInput { get; set; } /* Low: 0, High:1 */
        public int ReversionOfRotation { get; set; } /* None: 0, AB2FB1: 1, Z2L1: 2 */
        public int CompareSource { get; set; }
        public int CompareLPinPolarity { get; set; }
        public int CompareOutputPolarity { get; set; }
        public uint CompareOutputWidth { get; set; }
        public uint CompareOffsetValue { get; set; }
        public bool CompareDirection { get; set; } /* False: Negative, true: Postive*/
        public bool CompareEnabled { get; set; } /* False: Disable, true: Enable*/
        public bool PulseTrainOutputEnabled { get; set; } /* False: Disable, true: Enable*/
        public uint PulseTrainPosWidth { get; set; }
        public uint PulseTrainNegWidth { get; set; }
        public uint PulseTrainNumber { get; set; }
        public int PulseGatePolarity { get; set; } /* Active High: 0, Active Low: 1 */
    }
    public class ApaxModuleIOConfig
    {
        /// <summary>
        /// Receives a type label, a value text and an index; PrintErrorMsg forwards to it only when
        /// one is assigned.
        /// </summary>
        public delegate void ErrorMsgCallbackFun(string strType, string strVal, int intIndex);
        public ErrorMsgCallbackFun ErrorMsgCallback = null;
        /// <summary>
        /// Stored for callers; PrintErrorMsg takes its index as a parameter and does not read this
        /// field.
        /// </summary>
        private int intMsgDisplayIndex = 0;
        public int MsgDisplayIndex { get { return intMsgDisplayIndex; } set { intMsgDisplayIndex = value; } }
        
        private AdamSocket adamTCP = null;
        private AdamSocket adamUDP = null;
        public AdamSocket AdamUDP { get { return adamUDP; } set { adamUDP = value; } }

        /// <summary>
        /// Only the socket reference is stored, so reassigning the caller's variable after
        /// construction does not change the socket held here.
        /// </summary>
        public ApaxModuleIOConfig(ref AdamSocket adamTCP)
        {
            this.adamTCP = adamTCP;
        }
        private void PrintErrorMsg(string strType, string strVal, int intIndex)
        {
            // Without a subscriber, error messages are silently dropped.
            if (ErrorMsgCallback != null)
            {
                ErrorMsgCallback(strType, strVal, intIndex);
            }
        }
        private bool CheckControllable()
        {
            return true;
        }
        public static Apax5000Type GetApax5000Type(string i_strModuleName)
        {
            // Exact, case-sensitive matching; any name not listed, including null or "5017h",
            // yields Unknown.
            Apax5000Type apax5000Type = Apax5000Type.Unknown;
            if (i_strModuleName == "5013")
            {
                apax5000Type = Apax5000Type.Apax_5013;
            }
            else if (i_strModuleName == "5017")
            {
                apax5000Type = Apax5000Type.Apax_5017;
            }
            else if (i_strModuleName == "5017H")
            {
                apax5000Type = Apax5000Type.Apax_5017H;
            }
            else if (i_strModuleName == "5017PE")
            {
                apax5000Type = Apax5000Type.Apax_5017PE;
            }
            else if (i_strModuleName == "5017PG")
            {
                apax5000Type = Apax5000Type.Apax_5017PG;
            }
            else if (i_strModuleName == "5017UH")
            {
                apax5000Type = Apax5000Type.Apax_5017UH;
            }
            else if (i_strModuleName == "5017V")
            {
                // "5017V" has no type of its own and maps to Apax_5017, the same result as "5017".
                apax5000Type = Apax5000Type.Apax_5017;
            }
            else if (i_strModuleName == "5018")
            {
                apax5000Type = Apax5000Type.Apax_5018;
            }
            else if (i_strModuleName == "5028")
            {
                apax5000Type = Apax5000Type.Apax_5028;
            }
            else if (i_strModuleName == "5040")
            {
                apax5000Type = Apax5000Type.Apax_5040;
            }
            else if (i_strModuleName == "5040PE")
            {
                apax5000Type = Apax5000Type.Apax_5040PE;
            }
            else if (i_strModuleName == "5045")
            {
                apax5000Type = Apax5000Type.Apax_5045;
            }
            else if (i_strModuleName == "5046")
            {
                apax5000Type = Apax5000Type.Apax_5046;
            }
            else if (i_strModuleName == "5046SO")
            {
                apax5000Type = Apax5000Type.Apax_5046SO;
            }
            else if (i_strModuleName == "5060")
            {
                apax5000Type = Apax5000Type.Apax_5060;
            }
            else if (i_strModuleName == "5060PE")
            {
                apax5000Type = Apax5000Type.Apax_5060PE;
            }
            else if (i_strModuleName == "5080")
            {
                apax5000Type = Apax5000Type.Apax_5080;
            }
            else if (i_strModuleName == "5082")
            {
                apax5000Type = Apax5000Type.Apax_5082;
            }
            else if (i_strModuleName == "5090")
            {
                apax5000Type = Apax5000Type.Apax_5090;
            }
            return apax5000Type;
        }
        /// <summary>
        /// moduleIOConfig is null whenever the result is false.
        /// </summary>
        public static bool GetApaxIoModuleCfgInfo(out ModuleIOConfig moduleIOConfig, string strSourceFilePath)
        {
            bool flagSuccess = true;
            moduleIOConfig = null;
            try
            {
                // Create an instance of the XmlSerializer.
                XmlSerializer mySerializer = new XmlSerializer(typeof(ModuleIOConfig));
                // XmlReader.Create sits inside the try, so a missing or unreadable file is caught
                // and reported as false like malformed XML.
                using (XmlReader reader = XmlReader.Create(strSourceFilePath))
                {
                    // Deserialize the XML file into an object and cast to my type of object.
                    moduleIOConfig = (ModuleIOConfig)mySerializer.Deserialize(reader);
                }
            }
            catch
            {
                // The exception detail is discarded; callers see only false.
                flagSuccess = false;
            }
            return flagSuccess;
        }
        public static bool GenApaxIoModuleCfgFile(ModuleIOConfig moduleIOConfig, string strTargetFilePath)
        {
            bool flagSuccess = true;
            // FileMode.Create truncates an existing file; this call is outside the try, so a
            // failure to open the path throws to the caller instead of returning false.
            FileStream writer = new FileStream(strTargetFilePath, FileMode.Create);
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(ModuleIOConfig));
                s.Serialize(writer, moduleIOConfig);
                // A serialization failure can leave the file truncated or partly written, since it
                // was already created above.
                writer.Flush();
            }
            catch
            {
                flagSuccess = false;
            }
            finally        
            {
                // Runs on success and failure so the file handle is always released.
                writer.Close();
                writer.Dispose();
            }
            return flagSuccess;
        }
    }
}
