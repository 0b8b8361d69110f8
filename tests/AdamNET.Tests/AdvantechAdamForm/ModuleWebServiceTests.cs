/*
 * Checks what the program asks of a module's web service, with no real module present. The
 * certificate page runs over a recording HTTP client whose response body depends on the URL. The
 * group-configuration upload talks to a one-request HTTP responder on a loopback TCP port. The
 * responder hands back the raw request, so the test can look for the credentials, the multipart
 * fields and the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>What the program asks of a module's web service: the network page's certificate page and group configuration's file jobs.</summary>
    public class ModuleWebServiceTests
    {
        [Fact]
        public void CertificatePageShowsTheModesAndListsAndTrustsARejectedCertificate()
        {
            // PKIinfo answers with mode numbers, each certificate folder listing returns one file
            // name, and the trust command answers "Done"; anything else gets an empty body.
            var http = new RecordingHttpClient
            {
                BodyFor = url => url.EndsWith("/PKIinfo") ? "{\"SupSer\":7,\"Md\":2}"
                    : url.Contains("trusted/certs/)") ? "plant-ca.der\r\n" : url.Contains("rejected/certs/)") ? "client01.der\r\n"
                    : url.Contains("?TRUSTED(") ? "Done" : "",
            };
            using (var page = new SettingCertificate("", EthernetModulePagesTests.NewStatusStrip()))
            {
                // The sessions come from SecureIoPagesTests.Sessions over the recording client, so
                // the presenter's requests can be checked in http.Requests.
                var presenter = new SettingCertificatePres(page, SecureIoPagesTests.Sessions(http), "00:D0:C9:00:00:01") { CerManageSelfSignSupported = true };
                presenter.RefreshCertManagement();

                ComboBox mode = EthernetModulePagesTests.Field<ComboBox>(page, "cbxMode");
                Assert.Equal(new[] { "None", "DevSelfSignedCertificate", "DevRegUsingCSR" }, mode.Items.Cast<string>());
                Assert.Equal("DevSelfSignedCertificate", mode.SelectedItem);
                ListView clients = EthernetModulePagesTests.Field<ListView>(page, "lvClient");
                // Each row shows the folder in subitem 1 and the file name in subitem 2, with
                // trusted files listed before rejected ones.
                Assert.Equal(new[] { "Trusted plant-ca.der", "Rejected client01.der" }, clients.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + " " + i.SubItems[2].Text));

                var trust = (Delegate)typeof(SettingCertificate).GetField("TrustClientCertificate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                trust.DynamicInvoke("client01.der");
                // Trusting sends a TRUSTED command naming the file's path under the rejected
                // folder.
                Assert.Contains("GET http://127.0.0.1/?TRUSTED(//pki/DefaultApplicationGroup/rejected/certs/client01.der)", http.Requests);
            }
        }

        // A module taking one request on a loopback port: it answers with the status given and hands back the request.
        private static Task<string> Module(TcpListener listener, int status)
        {
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream s = client.GetStream();
                    StringBuilder head = new StringBuilder();
                    // The head is read one byte at a time up to the blank line, so no body bytes
                    // are consumed with it.
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                        head.Append((char)s.ReadByte());
                    // A client that sends Expect: 100-continue waits for this interim answer
                    // before sending the body.
                    if (head.ToString().Contains("100-continue"))
                    {
                        byte[] go = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                        s.Write(go, 0, go.Length);
                    }
                    // Substring(15) skips "Content-Length:", which is 15 characters, leaving the
                    // number. The body is then read until exactly that many bytes have arrived.
                    int length = int.Parse(head.ToString().Split('\n').First(l => l.StartsWith("Content-Length:")).Substring(15).Trim());
                    byte[] body = new byte[length];
                    for (int got = 0; got < length; )
                        got += s.Read(body, got, length - got);
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " X\r\nContent-Length: 4\r\nConnection: close\r\n\r\nDone");
                    s.Write(reply, 0, reply.Length);
                    return head + Encoding.ASCII.GetString(body);
                }
            });
        }

        [Fact]
        public void GroupConfigurationSendsTheFileWithItsTypeLengthAndThePasswordAndTakesTheModulesAnswer()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "configuration of the module");
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/file_xfer";
                // Each status gets its own accepted connection on the same listener; port 0 above
                // lets the system pick a free port.
                foreach (int status in new[] { 200, 401 })
                {
                    Task<string> module = Module(listener, status);
                    var upload = new FormGroupConfig.HttpUploadFileHelper(url, file, 4, "root", "00000000")
                    {
                        SetExternalProgressBarMaximumUpdate = max => { }, UpdateExternalProgressBar = value => { }, UpdateExternalLabPercent = value => { },
                    };
                    upload.StartUploadFile();
                    string request = module.Result;
                    Assert.Contains("Authorization: Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("root:00000000")), request);
                    // 27 is the file's length: "configuration of the module" is 27 ASCII
                    // characters.
                    Assert.Contains("name=\"length\"\r\n\r\n27\r\n", request);
                    Assert.Contains("name=\"type\"\r\n\r\n4\r\n", request);
                    Assert.Contains("\r\n\r\nconfiguration of the module\r\n--", request);
                    // Only 200 counts as success; with 401 the upload reports a failed HTTP
                    // response.
                    Assert.Equal(status == 200, upload.UploadResult);
                    Assert.Equal(status == 200 ? FormGroupConfig.HttpUploadFileHelper.FileUploadStatus.HTTP_Response_Ok
                        : FormGroupConfig.HttpUploadFileHelper.FileUploadStatus.HTTP_Response_Failed, upload.UploadStatus);
                }
            }
            finally
            {
                listener.Stop();
                File.Delete(file);
            }
        }
    }
}
