using System.Windows.Forms;
using Advantech.AdamForm;

namespace AdamNET
{
    /// <summary>Lets the main window rescale a dialog's fonts as controls.ResizeFont(scale).</summary>
    internal static class ControlCollectionExtensions
    {
        public static void ResizeFont(this Control.ControlCollection controls, float scaleFactor)
        {
            UtClass.ResizeFont(controls, scaleFactor);
        }
    }
}
