// Stand-in for an I/O module: a serial ADAM-4000 module's download mode, which the module window's
// Update firmware button switches to and the download page (FormAdam41XX_DL) talks to:
//   #AAOS         switches between normal and download mode: "!AA"
//   $AA?ModuleName in download mode the family's name, "40XX" or "41XX", which the search lists
//   $AA2          in download mode "!" + the model in 4 digits + the baud code + the format
//   %AA0000bbff   in download mode a new baud code only: "!AA"
// The download itself ($AAD, #AADL packets) is GroupConfig.cs's; the firmware version is the core's.
using System.Globalization;

namespace AdamDeviceSim
{
    partial class Module
    {
        public bool DownloadMode;

        /// <summary>The switch and the download mode's answers; null leaves the line to the others.</summary>
        private string DownloadModeAnswer(char lead, string aa, string rest)
        {
            if (!Serial || Model.Number / 1000 != 4)
                return null;
            if (lead == '#' && rest == "OS")
            {
                DownloadMode = !DownloadMode;
                Program.Log("module " + aa + (DownloadMode ? " in download mode" : " back in normal mode"));
                return "!" + aa;
            }
            if (!DownloadMode)
                return null;
            if (lead == '$' && rest == "?ModuleName")
                return "!" + aa + (Model.Number / 100).ToString(CultureInfo.InvariantCulture) + "XX";
            if (lead == '$' && rest == "2")
                return "!" + Model.Number.ToString("0000", CultureInfo.InvariantCulture) + BaudCode.ToString("X2") + (ChecksumOn ? "40" : "00");
            if (lead == '%' && rest.Length == 8 && rest.StartsWith("0000") && IsHex(rest))
            {
                BaudCode = int.Parse(rest.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return "!" + aa;
            }
            return null;
        }
    }
}
