using System.Collections.Generic;

namespace Advantech.AdamForm
{
    /// <summary>
    /// One step of a group configuration: a plain command string sent to each module, or, for the
    /// MQTT host, the named parameters the step is built from.
    /// </summary>
    public class GroupConfigCommand
    {
        public GroupConfigType Type { get; set; }
        public string CommandStr { get; set; }
        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
    }
}
