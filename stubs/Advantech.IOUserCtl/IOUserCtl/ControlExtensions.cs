// Stand-in for Advantech.IOUserCtl.ControlExtensions of the outside user-control library: turns on
// double buffering of a control (a list view that refreshes often) from outside the control.
using System.Reflection;
using System.Windows.Forms;

namespace Advantech.IOUserCtl
{
    public static class ControlExtensions
    {
        /// <summary>Sets the control's protected DoubleBuffered property.</summary>
        public static void DoubleBuffering(this Control control, bool enable)
        {
            PropertyInfo property = typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            property.SetValue(control, enable, null);
        }
    }
}
