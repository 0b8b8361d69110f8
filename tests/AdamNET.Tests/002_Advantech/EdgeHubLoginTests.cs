using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.EdgeHub;
using Advantech.EdgeHub.Library;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    public class EdgeHubLoginTests
    {
        private const string LoginAnswer = "{\"tenant\":[{\"tenantId\":\"T-1\",\"name\":\"Plant\",\"org\":[{\"orgId\":7,\"name\":\"Line A\"}]}]}";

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

            Assert.Equal("Line A", ClickLogin(lib, "pw"));
            Assert.Equal(0, lib.GetSelectedTenantIdx());
            Assert.Equal(11, lib.GetProductId("ADAM-6050"));
        }

        [Fact]
        public void CreateDeviceForm_FindsTheImagesItsDesignerLoads()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEdgeHubCreateDevice));
            foreach (string name in new[] { "pbxImageInfo.Image", "pictureBox3.Image", "pictureBox2.Image" })
                Assert.IsAssignableFrom<System.Drawing.Image>(resources.GetObject(name));
        }
    }
}
