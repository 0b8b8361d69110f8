using System;

namespace Advantech.AmaxLib.Win
{
    /// <summary>
    /// Marks a panel with the tree node that opens it: its path, key, image and tool tip (resource
    /// keys).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AdsTreeNodeAttribute : Attribute
    {
        public string FullPath { get; set; }

        public int ImageIndex { get; set; }

        public string Key { get; set; }

        public string ToolTipText { get; set; }
    }
}
