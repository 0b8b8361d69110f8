using System;

namespace DeviceIoControlNetwork.Classes.PanelClasses
{
    /// <summary>
    /// Marks a panel with the image of its tab and the resource key of the tab's tool tip.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AdsTabIconAttribute : Attribute
    {
        public int ImageIndex { get; set; }

        public string TabPageToolTip { get; set; }
    }
}
