namespace Advantech.AdamForm
{
    /// <summary>
    /// The device profile read from /cfg/sensor/profile (and from the cloud device profile): the
    /// module's id, firmware version and its count of each channel kind.
    /// </summary>
    public class JsonProfile
    {
        public string Id { get; set; }
        public string IId { get; set; }
        public string FwVer { get; set; }
        public string BVer { get; set; }
        public int MCh { get; set; }
        public int SL { get; set; }
        public int DFS { get; set; }
        public int FCS { get; set; }
        public int DIn { get; set; }
        public int DOn { get; set; }
        public int AIn { get; set; }
        public int AOn { get; set; }
        public int UIn { get; set; }
        public int Cntn { get; set; }
        public int RL { get; set; }
        public int RLAN { get; set; }
    }
}
