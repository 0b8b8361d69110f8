/*
 * Pushes an X.509 setup to a device through an AdamRestfulClient. ConfigureX509OnDevice first
 * writes the decoded CA to a local file, then sends the CA certificate for one MQTT client, the
 * device certificate and the API base URL, in that order. The constructor stores the data object
 * and client that every later step reads, and any failing step shows an error box and stops the
 * sequence.
 */
namespace Advantech.Cloud.Library
{
    using Advantech.AdamForm.AdamRestfulLib;
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;


    /*Set device cert and URL API address to module*/
    internal class ConfigureX509Data
    {
        /// <summary>
        /// Each step decodes Ca and MqttCert from Base64 into UTF-8 text itself, and
        /// Convert.FromBase64String throws FormatException if either is not valid Base64.
        /// </summary>
        public String Ca { get; set; }
        public String MqttCert { get; set; }
        public String ApiUrlBase { get; set; }
    }

    internal class ConfigureX509Helper
    {
        ConfigureX509Data m_configureX509Data;

        AdamRestfulClient m_adamRestfulClient;

        //Constructor
        //It is used to store configureX509Data and adamRestfulClient received, which will be used for the following steps
        public ConfigureX509Helper(ConfigureX509Data configureX509Data, AdamRestfulClient adamRestfulClient)
        {
            this.m_configureX509Data = configureX509Data;
            this.m_adamRestfulClient = adamRestfulClient;
        }

        //Main function
        public bool ConfigureX509OnDevice(int mqttClientIdx)
        {
            // Runs before any device call and is not undone later, so CA.pem is written even if
            // configuration fails; steps already sent to the device are not rolled back either.
            SaveCA(m_configureX509Data.Ca);

            if (!SetX509CACertToDevice(mqttClientIdx, m_configureX509Data.Ca))
            {
                MessageBox.Show("Set  X.509 CA certificate to device failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!SetX509DeviceCertToDevice(m_configureX509Data.MqttCert))
            {
                MessageBox.Show("Set X.509 certificate to device failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!SetUrlApiToDevice(m_configureX509Data.ApiUrlBase))
            {
                MessageBox.Show("Set URL API to device failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        // save CA to local
        private void SaveCA(string cA)
        {
            byte[] InBytes = Convert.FromBase64String(cA);
            string certificateString = Encoding.UTF8.GetString(InBytes);
            // The path is relative, so the file goes to the process's current working directory
            // and overwrites any earlier CA.pem.
            File.WriteAllText("CA.pem", certificateString);
        }

        private bool SetX509DeviceCertToDevice(string mqttCert)
        {
            string deviceCert = null;
            string certificateString = Encoding.UTF8.GetString(Convert.FromBase64String(mqttCert));
            if (certificateString.Contains("-----BEGIN CERTIFICATE-----") && certificateString.Contains("-----END CERTIFICATE-----"))
            {
                // Strips both PEM markers and all line breaks, leaving only the Base64 body on one
                // line; if either marker is missing, deviceCert stays null and null is passed to
                // SetDeviceCertificate.
                deviceCert = certificateString.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "").Replace("\n", "").Replace("\r", "").Trim();
            }
            return m_adamRestfulClient.Certificate.SetDeviceCertificate(deviceCert);
        }
        private bool SetUrlApiToDevice(string urlApi)
        {
            // The URL slot index is fixed at 0, whatever mqttClientIdx was used for the CA
            // certificate.
            return m_adamRestfulClient.Certificate.SetUrlApi(0, urlApi);
        }

        private bool SetX509CACertToDevice(int mqttClientIdx, string mqttCert)
        {
            string cert = Encoding.UTF8.GetString(Convert.FromBase64String(mqttCert));
            // Unlike the device certificate, the CA is sent as the full decoded PEM text, with its
            // markers and line breaks.
            return m_adamRestfulClient.Certificate.SetCaCertificate(mqttClientIdx, cert);
        }
    }
}
