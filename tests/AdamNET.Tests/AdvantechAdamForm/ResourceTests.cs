/*
 * Checks that two forms which read images end up showing them. The UDP search form is stepped
 * through its private animation, then its picture box must hold an image. The local-to-cloud TCP
 * form must have a background image on its TLS cipher-suite picture box right after construction.
 * Private members are reached by reflection, and both forms are disposed before the test ends.
 */
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class ResourceTests
    {
        /// <summary>
        /// Reads a private instance field by name. GetField returns null for a name it does not
        /// know, so a renamed field makes the test fail with a NullReferenceException.
        /// </summary>
        private static object Field(object form, string name)
        {
            return form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void FormsBuildWithTheImagesTheyRead()
        {
            TreeView tree = new TreeView();
            tree.Nodes.Add(MainNodeID.EthernetNode.ToString(), "Ethernet");
            ArrayList list = new ArrayList(), netList = new ArrayList();
            using (FormUDPSearch search = new FormUDPSearch(ref tree, ref list, ref netList, 100, SearchType.Local, null, 0))
            {
                // UpdateAnimate is private and takes no parameters, so it is invoked by reflection
                // with a null argument list.
                MethodInfo animate = typeof(FormUDPSearch).GetMethod("UpdateAnimate", BindingFlags.Instance | BindingFlags.NonPublic);
                for (int i = 0; i < 17; i++)
                    animate.Invoke(search, null);       // the search's animation shows images 0 to 8
                Assert.NotNull(((PictureBox)Field(search, "pictureBox1")).Image);
            }

            StatusStrip bar = new StatusStrip();
            bar.Items.AddRange(new[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            // Gives the cloud form one module entry whose name and id bytes match the Adam6050
            // type passed to it. The hardware type is two zero bytes.
            list.Add(new AdamInformation { DeviceName = "6050", DeviceID = new byte[] { 0x60, 0x50 }, HardwareType = new byte[2] });
            using (AdamTCPLocal2Cloud cloud = new AdamTCPLocal2Cloud(new AdamSocket(), Adam6000Type.Adam6050, ref bar, 0, ref list, new[] { 100, 100, 100, 100 }))
                Assert.NotNull(((PictureBox)Field(cloud, "pbxTlsCipherSuites")).BackgroundImage);
        }
    }
}
