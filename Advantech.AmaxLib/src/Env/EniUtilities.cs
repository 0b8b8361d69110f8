using System.IO;
using System.Xml.Serialization;
using EthercatTool.EtherCAT.ENI;

namespace Advantech.AmaxLib.Env
{
    /// <summary>
    /// Reads and writes EtherCAT network information (ENI) files.
    /// </summary>
    public static class EniUtilities
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(EtherCATConfig));

        /// <summary>
        /// Returns null when the file is missing or is not an ENI document.
        /// </summary>
        public static EtherCATConfig LoadEni(string eniFilePath)
        {
            try
            {
                using (FileStream stream = File.OpenRead(eniFilePath))
                {
                    return (EtherCATConfig)serializer.Deserialize(stream);
                }
            }
            catch
            {
                return null;
            }
        }

        public static void SaveEni(EtherCATConfig eniConfig, string eniFilePath)
        {
            using (FileStream stream = File.Create(eniFilePath))
            {
                serializer.Serialize(stream, eniConfig);
            }
        }
    }
}
