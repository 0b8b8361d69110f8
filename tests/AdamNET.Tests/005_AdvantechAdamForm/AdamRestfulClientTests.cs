using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class AdamRestfulClientTests
    {
        /// <summary>
        /// Records each request and answers with the status and body set for the test.
        /// </summary>
        private class RecordingHttpClient : IAdvHttpClient
        {
            public readonly List<string> Requests = new List<string>();
            public int Status = 200;
            public string Body = "";

            private HttpResponse Answer(string method, string url, object content)
            {
                Requests.Add(method + " " + url + (content == null ? "" : " " + content));
                return new HttpResponse(Status, Body);
            }

            public HttpStatusCode LastStatusCode { get { return (HttpStatusCode)Status; } }
            public void ClearCookies() { }
            public bool SetAuthorization(string user, string password) { return true; }
            public HttpResponse Delete(string url) { return Answer("DELETE", url, null); }
            public HttpResponse Delete(string url, object requestContent) { return Answer("DELETE", url, requestContent); }
            public Task<HttpResponse> DeleteAsync(string url) { return Task.FromResult(Delete(url)); }
            public Task<HttpResponse> DeleteAsync(string url, object requestContent) { return Task.FromResult(Delete(url, requestContent)); }
            public void Dispose() { }
            public HttpResponse Get(string url) { return Answer("GET", url, null); }
            public Task<HttpResponse> GetAsync(string url) { return Task.FromResult(Get(url)); }
            public HttpResponse Patch(string url, object requestBody) { return Answer("PATCH", url, requestBody); }
            public Task<HttpResponse> PatchAsync(string url, object requestBody) { return Task.FromResult(Patch(url, requestBody)); }
            public HttpResponse Post(string url, object requestContent, TimeSpan? customTimeout = null) { return Answer("POST", url, requestContent); }
            public HttpResponse Post(string url, string fieldName, string fileName, string certString, IDictionary<string, string> extraFields = null, TimeSpan? customTimeout = null) { return Answer("POST", url, fileName); }
            public Task<HttpResponse> PostAsync(string url, object requestContent, TimeSpan? customTimeout) { return Task.FromResult(Post(url, requestContent)); }
            public HttpResponse Put(string url, object requestContent) { return Answer("PUT", url, requestContent); }
            public Task<HttpResponse> PutAsync(string url, object requestContent) { return Task.FromResult(Put(url, requestContent)); }
        }

        private static AdamRestfulClient NewClient(RecordingHttpClient http)
        {
            return new AdamRestfulClient("127.0.0.1", "00:D0:C9:00:00:01", http, false);
        }

        [Fact]
        public void ProfileIsReadFromTheSensorProfileResource()
        {
            var http = new RecordingHttpClient { Body = "{\"Id\":\"ADAM-6250\",\"FwVer\":\"6.01 B02\",\"DIn\":8,\"DOn\":7}" };

            Assert.True(NewClient(http).Sensor.GetProfileSettings(out JsonProfile profile));

            Assert.Equal("GET http://127.0.0.1/cfg/sensor/profile", http.Requests[0]);
            Assert.Equal("ADAM-6250", profile.Id);
            Assert.Equal(8, profile.DIn);
            Assert.Equal(7, profile.DOn);
        }

        [Fact]
        public void ProfileReadFailsOnErrorStatusOrBadJson()
        {
            var http = new RecordingHttpClient { Status = 500, Body = "{\"DIn\":8}" };
            Assert.False(NewClient(http).Sensor.GetProfileSettings(out _));

            http = new RecordingHttpClient { Body = "not json" };
            Assert.False(NewClient(http).Sensor.GetProfileSettings(out JsonProfile profile));
            Assert.Null(profile);
        }

        [Fact]
        public void NetworkSettingsArePostedToTheControlResource()
        {
            var http = new RecordingHttpClient();
            var client = NewClient(http);

            Assert.True(client.NetworkSetting.SetNetworkSettings("{\"ipMd\":1}"));
            Assert.Equal("POST http://127.0.0.1/ctl/NetworkSetting {\"ipMd\":1}", http.Requests[0]);

            http.Status = 401;
            Assert.False(client.NetworkSetting.SetNetworkSettings("{\"ipMd\":1}"));
        }

        [Fact]
        public void CertificateListIsSplitByLine()
        {
            var http = new RecordingHttpClient { Body = "a.der\r\nb.der\r\n\r\n" };

            Assert.True(NewClient(http).Certificate.GetCertificationList(CertificationStatus.Rejected, out string[] names));

            Assert.Equal(new[] { "a.der", "b.der" }, names);
            Assert.Contains("/?DIR(//pki/DefaultApplicationGroup/rejected/certs/)", http.Requests[0]);
        }

        [Fact]
        public void AccessControlSettingsRoundTripAsJson()
        {
            var http = new RecordingHttpClient { Body = "{\"CtlMd\":1,\"EN0\":1,\"MAC0\":\"00D0C9000001\"}" };
            var client = NewClient(http);

            Assert.True(client.AccessControl.GetAccessControlSettings(out JsonAccessCtrlCfg cfg));
            Assert.Equal(1, cfg.CtlMd);
            Assert.Equal("00D0C9000001", cfg.MAC0);
            Assert.True(client.AccessControl.SetAccessControlSettings("{\"CtlMd\":0}"));
            Assert.Equal("POST http://127.0.0.1/ctl/AccessControl {\"CtlMd\":0}", http.Requests[1]);
        }
    }
}
