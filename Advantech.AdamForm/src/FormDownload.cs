namespace Advantech.AdamForm
{
    /// <summary>
    /// Sends a firmware, web page or Java file to an Ethernet module that an init command ("$01D",
    /// "$01D0", "$01D1", "$01D2", "$01DA1") has put into transfer mode. The transfer is the ROM
    /// monitor upload of FormDownload2; the last argument (0 when left out) goes to the module in
    /// the download-init packet, as FormDownload2's start index does. The firmware type names
    /// what is sent. Succeed tells the caller whether the module took the whole file.
    /// </summary>
    public class FormDownload : FormDownload2
    {
        public FormDownload(string i_szFilePath, string i_szIP, Adam_FirmwareType i_firmwareType)
            : this(i_szFilePath, i_szIP, i_firmwareType, 0)
        {
        }

        public FormDownload(string i_szFilePath, string i_szIP, Adam_FirmwareType i_firmwareType, int i_iIndex)
            : base(i_szFilePath, i_szIP, true, i_iIndex)
        {
            Text = "Download " + i_firmwareType;
        }
    }
}
