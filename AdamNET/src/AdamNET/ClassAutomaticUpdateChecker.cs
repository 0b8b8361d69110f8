using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;

namespace AdamNET
{
    /// <summary>
    /// Asks an update service whether a newer release of the utility exists. The service address
    /// is the "UpdateCheckAddress" application setting (AdamNET.exe.config); when it is empty, or
    /// the service cannot be reached or answers nonsense, the answer is "no update" and nothing is
    /// reported. The service answers with one line "version;download address".
    /// </summary>
    public class ClassAutomaticUpdateChecker
    {
        public class CommonRevisionInfo
        {
            public bool bUpdatesAvailable;
            public string sCurrentVersion = string.Empty;
            public string sLatestVersion = string.Empty;
            public string sDownloadAddress = string.Empty;
        }

        private readonly string m_szAddress;

        public ClassAutomaticUpdateChecker()
            : this(ConfigurationManager.AppSettings["UpdateCheckAddress"])
        {
        }

        public ClassAutomaticUpdateChecker(string address)
        {
            m_szAddress = address ?? string.Empty;
        }

        public CommonRevisionInfo Check()
        {
            CommonRevisionInfo info = new CommonRevisionInfo();
            info.sCurrentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (m_szAddress.Trim() == string.Empty)
                return info;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_szAddress);
                request.Timeout = 5000;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return Parse(reader.ReadLine(), info);
                }
            }
            catch
            {
                return info;
            }
        }

        /// <summary>Fills the latest version and address from an answer line; an update is
        /// available only when the answer's version is a valid version above the current one.</summary>
        public static CommonRevisionInfo Parse(string answer, CommonRevisionInfo info)
        {
            Version latest, current;
            string[] parts = (answer ?? string.Empty).Split(';');
            if (parts.Length >= 2 && Version.TryParse(parts[0].Trim(), out latest) && Version.TryParse(info.sCurrentVersion, out current))
            {
                info.sLatestVersion = latest.ToString();
                info.sDownloadAddress = parts[1].Trim();
                info.bUpdatesAvailable = latest > current;
            }
            return info;
        }
    }
}
