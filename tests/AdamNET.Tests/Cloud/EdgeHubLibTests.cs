/*
 * Exercises the HTTP side of EdgeHubLib through FakeHttpClient and FakeRefreshTimer: login, tenant
 * and org selection, device and product lists, token expiry, device creation and firmware OTA
 * calls. The fake records every request, so tests assert on the exact URLs and bodies sent as well
 * as on the results. Most tests start from LoggedIn, which leaves the library logged in with
 * tenant 0 selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Advantech.EdgeHub.Library;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    public class EdgeHubLibTests
    {
        private const string Api = "http://hub.test/api";
        /// <summary>
        /// One tenant holding one org with id 7; that id is what later device list and create
        /// requests must carry.
        /// </summary>
        private const string LoginAnswer = "{\"accessToken\":\"t\",\"tenant\":[{\"tenantId\":\"T-1\",\"name\":\"Plant\",\"org\":[{\"orgId\":7,\"name\":\"Line A\"}]}]}";

        private static EdgeHubLib LoggedIn(FakeHttpClient http, FakeRefreshTimer timer)
        {
            // These rules are appended after any the test registered, and both calls must succeed
            // before the test body runs.
            http.Answer("/connect/login", 200, LoginAnswer).Answer("/connect/set/tenant", 200, "{}");
            EdgeHubLib lib = new EdgeHubLib(http, timer);
            Assert.True(lib.HttpLogin("user", "pw", "http://hub.test", Api));
            Assert.True(lib.HttpSetTenant(0));
            return lib;
        }

        [Fact]
        public void Login_KeepsTenantsAndStartsTokenRefresh()
        {
            FakeHttpClient http = new FakeHttpClient();
            FakeRefreshTimer timer = new FakeRefreshTimer();
            EdgeHubLib lib = LoggedIn(http, timer);

            List<string> tenants, orgs;
            lib.GetTenantList(out tenants);
            lib.GetOrgList(out orgs);
            Assert.True(lib.IsLogin);
            Assert.True(timer.Enabled);
            Assert.Equal(new[] { "Plant" }, tenants);
            Assert.Equal(new[] { "Line A" }, orgs);
            // The login request goes to the API URL, not the site URL passed alongside it.
            Assert.Equal(Api + "/connect/login", http.Requests[0].Item2);
            // Selecting tenant 0 posts that tenant's id from the login answer.
            Assert.Equal("T-1", JObject.FromObject(http.Requests[1].Item3)["tenant"].ToString());

            lib.Logout();
            Assert.False(lib.IsLogin);
            // Logout disables the refresh timer that login enabled.
            Assert.False(timer.Enabled);
        }

        [Fact]
        public void DeviceList_FiltersOnSupportedProductsOfSelectedOrg()
        {
            FakeHttpClient http = new FakeHttpClient()
                .Answer("/connect/product/list", 200, "[{\"catId\":1,\"name\":\"ADAM\",\"products\":[{\"_id\":11,\"name\":\"ADAM-6050\"},{\"_id\":12,\"name\":\"ADAM-6051\"}]}]")
                .Answer("/connect/device/list", 200, "[{\"devid\":5,\"name\":\"Pump\",\"type\":\"ADAM-6051\",\"mac\":\"00D0C9000001\",\"active\":1}]");
            EdgeHubLib lib = LoggedIn(http, new FakeRefreshTimer());

            Assert.True(lib.HttpGetAdamSupportList());
            Assert.True(lib.HttpGetDeviceList(0));
            List<AdvDevice> devices;
            lib.GetDeviceList(out devices);

            // The query carries org 7 from the selected tenant, page 1, and every product name
            // from the support list joined by commas.
            Assert.Equal(Api + "/connect/device/list?orgId=7&page=1&type=ADAM-6050,ADAM-6051", http.Requests.Last().Item2);
            Assert.Equal(5, devices.Single().Devid);
            Assert.Equal(12, lib.GetProductId("ADAM-6051"));
            Assert.Equal(-1, lib.GetProductId("ADAM-6017"));
        }

        [Fact]
        public void DeviceList_NeedsSelectedTenantAndKnownOrg()
        {
            FakeHttpClient http = new FakeHttpClient().Answer("/connect/login", 200, LoginAnswer);
            EdgeHubLib lib = new EdgeHubLib(http, new FakeRefreshTimer());
            Assert.True(lib.HttpLogin("user", "pw", "http://hub.test", Api));

            // With no tenant selected the list fails. No set/tenant rule exists here, so
            // HttpSetTenant(0) gets a 404 and fails, while index 1 is out of range with one
            // tenant.
            Assert.False(lib.HttpGetDeviceList(0));
            Assert.False(lib.HttpSetTenant(1));
            Assert.False(lib.HttpSetTenant(0));
            Assert.Equal(0, lib.GetSelectedTenantIdx());
            // Org index 1 does not exist, and the final assert shows each failure is decided
            // before any device list request is sent.
            Assert.False(lib.HttpGetDeviceList(1));
            Assert.DoesNotContain(http.Requests, r => r.Item2.Contains("/connect/device/list"));
        }

        [Fact]
        public void RejectedToken_IsReportedAsExpired()
        {
            FakeHttpClient http = new FakeHttpClient().Answer("/connect/device/profile/", 401, "{\"message\":\"expired\"}");
            EdgeHubLib lib = LoggedIn(http, new FakeRefreshTimer());

            Assert.False(lib.HttpGetDeviceProfile(3));
            // A 401 answer marks the token as expired and keeps the status code and body for later
            // reading.
            Assert.True(lib.IsTokenExpired());
            Assert.Equal(HttpStatusCode.Unauthorized, lib.GetLastErrorStatus());
            Assert.Contains("expired", lib.GetLastErrorContent());
        }

        [Fact]
        public void CreateDevice_SendsProductIdAndWrappedCsr()
        {
            FakeHttpClient http = new FakeHttpClient()
                .Answer("/connect/product/list", 200, "[{\"name\":\"ADAM\",\"products\":[{\"_id\":11,\"name\":\"ADAM-6050\"}]}]")
                .Answer("/connect/device/create", 200, "{}");
            EdgeHubLib lib = LoggedIn(http, new FakeRefreshTimer());
            Assert.True(lib.HttpGetAdamSupportList());

            Assert.True(lib.HttpCreateDevice(0, "ADAM", "ADAM-6050", "Pump", "00D0C9000001", null, true, "Q1NS\r\n"));

            CreateDeviceBody body = (CreateDeviceBody)http.Requests.Last().Item3;
            Assert.Equal(new[] { 11 }, body.prod_id);
            Assert.Equal(7, body.orgId);
            Assert.True(body.useX509);
            // The CSR text is wrapped in certificate request header and footer lines and sent
            // Base64 encoded.
            Assert.Equal("-----BEGIN CERTIFICATE REQUEST-----\r\nQ1NS\r\n-----END CERTIFICATE REQUEST-----\r\n",
                Encoding.UTF8.GetString(System.Convert.FromBase64String(body.x509CsrRmq)));
        }

        [Fact]
        public void FirmwareOta_ReturnsOtaIdsAndFindsTheirRecord()
        {
            // The per-device URL is registered first because it also contains the shorter part,
            // and the fake answers from the first matching rule.
            FakeHttpClient http = new FakeHttpClient()
                .Answer("/connect/device/firmware/ota/dev/9", 200, "{\"data\":[{\"_id\":\"ota-1\"},{\"_id\":\"ota-2\"}]}")
                .Answer("/connect/device/firmware/ota", 200, "{\"_id\":[\"ota-2\"]}");
            EdgeHubLib lib = LoggedIn(http, new FakeRefreshTimer());

            string[] otaIds;
            Assert.True(lib.HttpNotifyDeviceToUpgradeFw(new[] { 9 }, "fw-1", 1, out otaIds));
            Assert.Equal(new[] { "ota-2" }, otaIds);

            OtaRecord record;
            Assert.True(lib.HttpGetDeviceFwOtaRecord(9, otaIds[0], out record));
            Assert.Equal("ota-2", record.Id);
            // An id absent from the device's record list returns false with a null record.
            Assert.False(lib.HttpGetDeviceFwOtaRecord(9, "ota-9", out record));
            Assert.Null(record);
        }
    }
}
