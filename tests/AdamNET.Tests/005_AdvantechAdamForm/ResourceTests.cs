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
            var images = new System.Windows.Forms.ImageList();
            images.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            Assert.Equal(9, images.Images.Count); // InitializeComponent names images 0 to 8

            var cloud = new ComponentResourceManager(typeof(AdamTCPLocal2Cloud));
            Assert.IsAssignableFrom<Image>(cloud.GetObject("pbxTlsCipherSuites.BackgroundImage"));
        }
    }
}
