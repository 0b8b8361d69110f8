using Aga.Controls.Tree;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Tree node of the mapping views. The text columns bind to DeviceName, DataOffset and
    /// DataLength by name; DataBitStart and DataBitLength keep the bit address and size the
    /// offset text was made from.
    /// </summary>
    public class ExtendNode : Node
    {
        private string m_dataOffset = "";
        private string m_dataLength = "";

        public ExtendNode(string deviceName) : base(deviceName)
        {
        }

        public string DeviceName
        {
            get { return Text; }
            set { Text = value; }
        }

        public string DataOffset
        {
            get { return m_dataOffset; }
            set
            {
                m_dataOffset = value;
                NotifyModel();
            }
        }

        public string DataLength
        {
            get { return m_dataLength; }
            set
            {
                m_dataLength = value;
                NotifyModel();
            }
        }

        public uint DataBitStart { get; set; }

        public uint DataBitLength { get; set; }
    }
}
