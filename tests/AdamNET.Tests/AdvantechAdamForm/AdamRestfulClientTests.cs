/*
 * Checks AdamRestfulClient's sub-clients against RecordingHttpClient, which answers with a set
 * status and body. Judging by the assertions, it logs each request as one string of method, URL
 * and any body. Each test calls one Get or Set method and checks the returned bool, the parsed
 * JSON object and the logged request. The last test runs a failing call through
 * DeviceSessionManager to see how an expired login is signalled.
 */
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
        private static AdamRestfulClient NewClient(RecordingHttpClient http)
        {
            // Every request URL below is built from the address given here, with plain http.
            return new AdamRestfulClient("127.0.0.1", "00:D0:C9:00:00:01", http, false);
        }

        [Fact]
        public void ProfileIsReadFromTheSensorProfileResource()
        {
            var http = new RecordingHttpClient { Body = "{\"Id\":\"ADAM-6250\",\"FwVer\":\"6.01 B02\",\"DIn\":8,\"DOn\":7}" };

            // With no status set, the call succeeds and the body's JSON fields fill JsonProfile by
            // name.
            Assert.True(NewClient(http).Sensor.GetProfileSettings(out JsonProfile profile));

            Assert.Equal("GET http://127.0.0.1/cfg/sensor/profile", http.Requests[0]);
            Assert.Equal("ADAM-6250", profile.Id);
            Assert.Equal(8, profile.DIn);
            Assert.Equal(7, profile.DOn);
        }

        [Fact]
        public void ProfileReadFailsOnErrorStatusOrBadJson()
        {
            // An error status makes the call return false even though the body is valid JSON.
            var http = new RecordingHttpClient { Status = 500, Body = "{\"DIn\":8}" };
            Assert.False(NewClient(http).Sensor.GetProfileSettings(out _));

            http = new RecordingHttpClient { Body = "not json" };
            // A success status with a body that does not parse also fails, and the out value is
            // left null.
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

            // The same client answered with 401: the setter returns false rather than throwing.
            http.Status = 401;
            Assert.False(client.NetworkSetting.SetNetworkSettings("{\"ipMd\":1}"));
        }

        [Fact]
        public void CertificateListIsSplitByLine()
        {
            // Blank lines, including the trailing one, are dropped, so only the two names come
            // back.
            var http = new RecordingHttpClient { Body = "a.der\r\nb.der\r\n\r\n" };

            Assert.True(NewClient(http).Certificate.GetCertificationList(CertificationStatus.Rejected, out string[] names));

            Assert.Equal(new[] { "a.der", "b.der" }, names);
            // Rejected selects the rejected certificates folder in the DIR query.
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
            // Index 1, because the GET above was request 0.
            Assert.Equal("POST http://127.0.0.1/ctl/AccessControl {\"CtlMd\":0}", http.Requests[1]);
        }

        [Fact]
        public void AnExpiredSessionIsReportedOnce()
        {
            // The module answers 401 once the login has lapsed; a call that then fails marks the session expired.
            var http = new RecordingHttpClient { Status = 401 };
            DeviceSessionManager sessions = SecureIoPagesTests.Sessions(http);
            int reported = 0;
            sessions.SessionExpired += (s, e) => reported++;

            // The 401 comes out of ExecuteWithSession as SessionExpiredException, and the event
            // fires exactly once for the one failed call.
            Assert.Throws<SessionExpiredException>(() => sessions.ExecuteWithSession("00:D0:C9:00:00:01", c =>
            {
                c.Sensor.GetProfileSettings(out JsonProfile profile);
                return profile.Id;
            }));
            Assert.Equal(1, reported);
        }
    }
}
