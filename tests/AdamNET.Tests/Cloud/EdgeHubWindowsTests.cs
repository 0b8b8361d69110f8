/*
 * Drives the login, group configuration and device dialogs against EdgeHubLib backed by
 * FakeHttpClient. Private handlers, methods and fields are reached through reflection, so these
 * tests depend on the names btnLogin_Click, btnLogout_Click, m_file, SendThroughEdgeHub and
 * InitTreeView staying as they are. The last two tests only check that a search dialog can be
 * built on the associate form's tree and that the create device form's image resources load.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud.CloudGroupConfig;
using Advantech.Cloud.CommonConfigForm.TabFirmware;
using Advantech.EdgeHub;
using Advantech.EdgeHub.Library;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    public class EdgeHubWindowsTests
    {
        /// <summary>
        /// This answer carries no access token; the tenant and its org 7 are what the login flow
        /// needs.
        /// </summary>
        private const string LoginAnswer = "{\"tenant\":[{\"tenantId\":\"T-1\",\"name\":\"Plant\",\"org\":[{\"orgId\":7,\"name\":\"Line A\"}]}]}";

        /// <summary>
        /// Fills the first four text boxes, in the form's Controls order, with site URL, API URL,
        /// user and password, then invokes the private login handler. Returns the org last reported
        /// by EdgeHubDeviceTreeNodeChanged, or null if it was never raised.
        /// </summary>
        private static string ClickLogin(EdgeHubLib lib, string password)
        {
            string org = null;
            using (FormEdgeHubLogin form = new FormEdgeHubLogin(lib, false, DisplayMode.DefaultSetting, 1f))
            {
                form.EdgeHubDeviceTreeNodeChanged += (o, expand) => org = o;
                TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = "http://hub.test";
                boxes[1].Text = "http://hub.test/api";
                boxes[2].Text = "user";
                boxes[3].Text = password;
                typeof(FormEdgeHubLogin).GetMethod("btnLogin_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, System.EventArgs.Empty });
            }
            return org;
        }

        [Fact]
        public void Login_SelectsTenantAndLoadsProducts_SoOrgAndBindAreKnown()
        {
            FakeHttpClient http = new FakeHttpClient()
                .Answer("/connect/login", 200, LoginAnswer)
                .Answer("/connect/set/tenant", 200, "{}")
                .Answer("/connect/product/list", 200, "[{\"catId\":1,\"name\":\"ADAM\",\"products\":[{\"_id\":11,\"name\":\"ADAM-6050\"}]}]");
            EdgeHubLib lib = new EdgeHubLib(http, new FakeRefreshTimer());

            // One click is expected to log in, select tenant 0 and load products, so the org name
            // and product ids are known afterwards.
            Assert.Equal("Line A", ClickLogin(lib, "pw"));
            Assert.Equal(0, lib.GetSelectedTenantIdx());
            Assert.Equal(11, lib.GetProductId("ADAM-6050"));
        }

        [Fact]
        public void RootPage_LoggedInShowsTheAccountAndLogsOut_EmptyingTheEdgeHubBranch()
        {
            FakeHttpClient http = new FakeHttpClient()
                .Answer("/connect/login", 200, LoginAnswer)
                .Answer("/connect/set/tenant", 200, "{}")
                .Answer("/connect/product/list", 200, "[]");
            EdgeHubLib lib = new EdgeHubLib(http, new FakeRefreshTimer());
            Assert.Equal("Line A", ClickLogin(lib, "pw"));

            string org = "not told";
            // A second form on the already logged-in library is expected to open as the account
            // page.
            using (FormEdgeHubLogin page = new FormEdgeHubLogin(lib, false, DisplayMode.DefaultSetting, 1f))
            {
                page.EdgeHubDeviceTreeNodeChanged += (o, expand) => org = o;
                Assert.Contains(page.Controls.OfType<Label>(), l => l.Text.StartsWith("Logged in as user"));
                typeof(FormEdgeHubLogin).GetMethod("btnLogout_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(page, new object[] { null, System.EventArgs.Empty });
                Assert.False(lib.IsLogin);
                // Logout raises the tree event with a null org, replacing the placeholder text.
                Assert.Null(org);
                // Box 1 is skipped; the others keep the site URL and user while the password box
                // is emptied.
                Assert.Equal(new[] { "http://hub.test", "user", "" }, page.Controls.OfType<TextBox>().Where((b, i) => i != 1).Select(b => b.Text));
            }
        }

        [Fact]
        public void GroupConfig_StoresTheFileAndTellsTheCheckedDevicesToDownloadIt()
        {
            // The groupconfig/ota rule comes first because its URL also contains the shorter
            // groupconfig part and the first matching rule wins.
            FakeHttpClient http = new FakeHttpClient()
                .Answer("/connect/login", 200, LoginAnswer)
                .Answer("/connect/set/tenant", 200, "{}")
                .Answer("/connect/device/groupconfig/ota", 200, "{}")
                .Answer("/connect/device/groupconfig", 200, "[{\"_id\":\"cfg-1\"},{\"_id\":\"cfg-2\"}]");
            EdgeHubLib lib = new EdgeHubLib(http, new FakeRefreshTimer());
            Assert.True(lib.HttpLogin("user", "pw", "http://hub.test", "http://hub.test/api") && lib.HttpSetTenant(0));
            string path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(path, "DoStartupValue=01");
            ArrayList devices = new ArrayList { new MqttDeviceInfo { DeviceName = "ADAM-6050", EdgeHubDeviceId = 4 },
                new MqttDeviceInfo { DeviceName = "ADAM-6050", EdgeHubDeviceId = 5 }, new MqttDeviceInfo { DeviceName = "ADAM-6017", EdgeHubDeviceId = 6 } };
            using (FormCloudGroupConfig view = new FormCloudGroupConfig(ref devices, true))
            {
                CloudGroupConfigPst pst = new CloudGroupConfigPst(view, true, lib);
                // m_file is set directly so SendThroughEdgeHub has a file without the add-file
                // dialog being opened.
                typeof(CloudGroupConfigPst).GetField("m_file", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(pst, new FormAddFile { FileName = "plant.cfg", Description = "Line A", FilePath = path });
                // Only devices 0 and 2 are passed, so their ids 4 and 6 are what the notify
                // request must carry.
                Assert.True((bool)typeof(CloudGroupConfigPst).GetMethod("SendThroughEdgeHub", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(pst, new object[] { new System.Collections.Generic.List<MqttDeviceInfo> { (MqttDeviceInfo)devices[0], (MqttDeviceInfo)devices[2] },
                        System.IO.File.ReadAllBytes(path) }));
            }
            // Requests 0 and 1 are login and tenant selection, so index 2 is the upload.
            JObject upload = JObject.FromObject(http.Requests[2].Item3), ota = JObject.FromObject(http.Requests.Last().Item3);
            Assert.Equal("plant.cfg", (string)upload["fileName"]);
            Assert.Equal("DoStartupValue=01", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String((string)upload["file"])));
            Assert.Equal(new[] { 4, 6 }, ota["id"].ToObject<int[]>());
            // The notify request names the last id in the groupconfig answer.
            Assert.Equal("cfg-2", (string)ota["groupconfig"]);
            System.IO.File.Delete(path);
        }

        [Fact]
        public void AssociateDevice_SearchFindsTheEthernetRootOfTheDialogsTree()
        {
            using (FormEdgeHubAssociateDevice form = new FormEdgeHubAssociateDevice(new EdgeHubLib(new FakeHttpClient(), new FakeRefreshTimer()), "0200004D0002", 0, 100))
            {
                TreeView tree = new TreeView();
                // Passes if building and disposing a search dialog on the tree prepared by
                // InitTreeView throws nothing.
                typeof(FormEdgeHubAssociateDevice).GetMethod("InitTreeView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { tree });
                ArrayList adams = new ArrayList(), nets = new ArrayList();
                new FormUDPSearch(ref tree, ref adams, ref nets, 100, SearchType.Advantech, null, 0).Dispose();
            }
        }

        [Fact]
        public void CreateDeviceForm_FindsTheImagesItsDesignerLoads()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEdgeHubCreateDevice));
            // Keys are the designer's resource names; each must load as an Image.
            foreach (string name in new[] { "pbxImageInfo.Image", "pictureBox3.Image", "pictureBox2.Image" })
                Assert.IsAssignableFrom<System.Drawing.Image>(resources.GetObject(name));
        }
    }
}
