using System.IO;
using System.Windows.Forms;
using Advantech.AdamForm;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Outcome of a coupler image update: whether it ran, the message box to show when it did not,
    /// and how the wait for the rescan that follows ended.
    /// </summary>
    public class AmaxImageUpdateResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public string Title { get; set; }
        public MessageBoxIcon Icon { get; set; }
        public TaskWaitingStatus WaitingStatus { get; set; }
    }

    /// <summary>
    /// Updates the coupler image: the file goes to the device's image folder over FTP (enabled
    /// only for the transfer), the update command starts it, and a wait dialog polls the given
    /// check until the device has rescanned its bus or the wait runs out.
    /// </summary>
    public class AmaxImageUpdateService
    {
        private const string ImageRemotePath = "/Image";
        private const int MaxUpdateWaitTime = 300000;
        private readonly EcatSystem m_ecatSys;

        public AmaxImageUpdateService(EcatSystem ecatSystem)
        {
            m_ecatSys = ecatSystem;
        }

        private static AmaxImageUpdateResult Failure(string message)
        {
            return new AmaxImageUpdateResult
            {
                IsSuccess = false,
                Message = message,
                Title = "Firmware Download",
                Icon = MessageBoxIcon.Error,
                WaitingStatus = TaskWaitingStatus.Failed
            };
        }

        public AmaxImageUpdateResult RunImageUpdate(string fileName, bool erasePreviousData,
            FormWaitFoStatus.EventHandler_GetStatus checkScanFinished, Control owner)
        {
            if (!File.Exists(fileName))
                return Failure("The image file does not exist.");
            if (!m_ecatSys.SetFtpState(true))
                return Failure("Failed to SetFtpState to enable");

            string localPath = Path.GetDirectoryName(Path.GetFullPath(fileName)) + Path.DirectorySeparatorChar;
            string localFileName = Path.GetFileName(fileName);
            bool isTransferred = FtpHelper.CreateRemoteFolder(m_ecatSys.IpAddress, ImageRemotePath) &&
                FtpHelper.TransferConfigFileToDevice(m_ecatSys.IpAddress, localPath, localFileName, ImageRemotePath, localFileName);
            if (!m_ecatSys.SetFtpState(false) || !isTransferred)
                return Failure(isTransferred ? "Failed to SetFtpState to disable" : "Failed to transfer the image file to the device.");

            if (!m_ecatSys.ImageFwUpdate(erasePreviousData))
                return Failure("The device did not accept the image update command.");

            var formWaitFoStatus = new FormWaitFoStatus(0, MaxUpdateWaitTime, true);
            formWaitFoStatus.GetStatus += checkScanFinished;
            if (owner != null)
                UtClass.ApplyAutoFontSizeToStandaloneDialog(formWaitFoStatus, owner);
            formWaitFoStatus.ShowDialog();
            TaskWaitingStatus waitingStatus = formWaitFoStatus.WaitingStatus;
            formWaitFoStatus.Dispose();

            var result = new AmaxImageUpdateResult { IsSuccess = true, WaitingStatus = waitingStatus, Title = "Firmware Download" };
            if (waitingStatus == TaskWaitingStatus.Timeout)
            {
                result.IsSuccess = false;
                result.Message = "Waiting for the device to restart timed out.";
                result.Icon = MessageBoxIcon.Warning;
            }
            return result;
        }
    }
}
