/*
 * Checks the model and firmware gates of the EdgeHub support list. It also checks the X.509 setup,
 * which writes a CA certificate, a device certificate and an API URL to a module through
 * AdamRestfulClient over a FakeHttpClient that records each request. The certificates are held as
 * Base64 of PEM text, the form in which ConfigureX509Data carries them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud.CloudIoPage.Cloud6x17Series;
using Advantech.Cloud.EdgeHubEntry;
using Advantech.Cloud.Library;
using Advantech.EdgeHub.Library;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    public class CloudDeviceTests
    {
        [Fact]
        public void ModuleSupportList_ChecksModelAndFirmware()
        {
            // The model code is given as the two bytes the support list takes.
            byte[] adam6050 = { 0x60, 0x50 };
            string minVer;

            Assert.True(FormEdgeHubModuleSupportList.IsModelSupported(adam6050));
            Assert.False(FormEdgeHubModuleSupportList.IsModelSupported(new byte[] { 0x60, 0x15 }));
            // The limited feature set needs 6.15 B02 and the full set 6.15 B07; each call reports
            // the minimum version in minVer even when the check fails.
            Assert.True(FormEdgeHubModuleSupportList.IsFwVerSupportLimitedFeature(adam6050, "6.15 B02", out minVer));
            Assert.Equal("6.15 B02", minVer);
            Assert.False(FormEdgeHubModuleSupportList.IsFwVerSupportLimitedFeature(adam6050, "6.14 B09", out minVer));
            Assert.False(FormEdgeHubModuleSupportList.IsFwVerSupportAllFeatures(adam6050, "6.15 B06", out minVer));
            Assert.Equal("6.15 B07", minVer);
            // An unsupported model fails whatever its firmware and reports no minimum version.
            Assert.False(FormEdgeHubModuleSupportList.IsFwVerSupportLimitedFeature(new byte[] { 0x60, 0x15 }, "9.99 B99", out minVer));
            Assert.Equal("", minVer);
        }

        /// <summary>
        /// The CA PEM uses \n line ends and the device cert uses \r\n; the device cert's two body
        /// lines, joined together, give the bare Base64 expected in the SetCert request.
        /// </summary>
        private const string CaPem = "-----BEGIN CERTIFICATE-----\nQ0E=\n-----END CERTIFICATE-----\n";
        private const string CertPem = "-----BEGIN CERTIFICATE-----\r\nREVW\r\nQ0VSVA==\r\n-----END CERTIFICATE-----\r\n";

        private static string B64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void X509_WritesCaThenBareDeviceCertThenApiUrl()
        {
            // Each listed path is answered with the given status and body; only SetB0URLAPI
            // answers with a body, Done.
            FakeHttpClient http = new FakeHttpClient()
                .Answer("/AddB1TrustCert", 200, "")
                .Answer("/SetCert", 200, "")
                .Answer("/SetB0URLAPI", 200, "Done");
            ConfigureX509Data data = new ConfigureX509Data { Ca = B64(CaPem), MqttCert = B64(CertPem), ApiUrlBase = "http://hub.test/api" };
            ConfigureX509Helper helper = new ConfigureX509Helper(data, new AdamRestfulClient("module.test", "00:D0:C9:00:00:01", http, false));
            try
            {
                Assert.True(helper.ConfigureX509OnDevice(1));
                // ConfigureX509OnDevice also writes the decoded CA to CA.pem in the working
                // directory; the finally block deletes it even when an assertion fails.
                Assert.Equal(CaPem, File.ReadAllText("CA.pem"));
            }
            finally
            {
                File.Delete("CA.pem");
            }

            // Each request holds its path in Item2 and its body in Item3, in send order. First
            // comes the CA PEM whole, then the device cert with its header, footer and line breaks
            // removed, then the API URL.
            Assert.Equal(3, http.Requests.Count);
            Assert.Equal(CaPem, http.Requests[0].Item3);
            Assert.Equal("REVWQ0VSVA==", http.Requests[1].Item3);
            Assert.EndsWith("/SetB0URLAPI", http.Requests[2].Item2);
            Assert.Equal("http://hub.test/api", http.Requests[2].Item3);
        }

        [Fact]
        public void X509_BadCaStopsBeforeTheModule()
        {
            FakeHttpClient http = new FakeHttpClient();
            ConfigureX509Data data = new ConfigureX509Data { Ca = "not base64!", MqttCert = B64(CertPem), ApiUrlBase = "x" };
            ConfigureX509Helper helper = new ConfigureX509Helper(data, new AdamRestfulClient("module.test", "00:D0:C9:00:00:01", http, false));

            // Decoding the bad CA throws before any request is made, so the module receives
            // nothing.
            Assert.Throws<FormatException>(() => helper.ConfigureX509OnDevice(0));
            Assert.Empty(http.Requests);
        }
    }
}
