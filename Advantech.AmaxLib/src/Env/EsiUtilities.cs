using System.IO;
using System.Xml.Serialization;
using EthercatTool.EtherCAT.ESI;

namespace Advantech.AmaxLib.Env
{
    /// <summary>
    /// Reads EtherCAT slave information (ESI) files.
    /// </summary>
    public static class EsiUtilities
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(EtherCATInfo));

        /// <summary>
        /// Returns null when the file is missing or is not an ESI document.
        /// </summary>
        public static EtherCATInfo LoadEsi(string esiFilePath)
        {
            try
            {
                using (FileStream stream = File.OpenRead(esiFilePath))
                {
                    return (EtherCATInfo)serializer.Deserialize(stream);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
