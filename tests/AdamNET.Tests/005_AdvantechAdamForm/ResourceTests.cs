using System.ComponentModel;
using System.Drawing;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class ResourceTests
    {
        [Fact]
        public void FormResourcesHoldTheImagesTheFormsRead()
        {
            var resources = new ComponentResourceManager(typeof(FormUDPSearch));
            Assert.IsType<Icon>(resources.GetObject("$this.Icon"));
            Assert.Null(resources.GetObject("imageList1.ImageStream"));

            var cloud = new ComponentResourceManager(typeof(AdamTCPLocal2Cloud));
            Assert.IsAssignableFrom<Image>(cloud.GetObject("pbxTlsCipherSuites.BackgroundImage"));
        }
    }
}
