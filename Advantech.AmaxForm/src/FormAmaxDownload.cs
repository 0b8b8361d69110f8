/*
 * Modal progress dialog that uploads files over FTP to the device behind an EcatSystem, doing the
 * work on a worker thread. For an image, the worker parses a packed file (header, segment table,
 * payload), checks its checksum, appends a generated ver_info.json and uploads every part into
 * /recovery/. Device firmware or EEPROM data is uploaded as one file into /modulefw/ or
 * /moduleEEPROM/. Each upload switches the device's FTP server on, pauses, creates the folder,
 * sends the data and switches FTP off again. The worker posts progress to the UI thread with
 * BeginInvoke, stores the outcome in m_lastErr and closes the form with DialogResult.OK, so the
 * caller learns the result from m_lastErr.
 */
using Advantech.AmaxLib.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Advantech.AmaxLib.Utility;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml;
using Newtonsoft.Json;

namespace Advantech.AmaxForm
{
    public partial class FormAmaxDownload : Form
    {
        /// <summary>
        /// Device codes held in the image header's deviceType byte; ReadFirmwareFromFile compares
        /// them with the connected device's type.
        /// </summary>
        private enum DeviceType : byte
        {
            Amax5070 = 0,
            Amax5072 = 2
        }

        //
        // structure order have to be same as app
        //
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct FileHeader
        {
            /// <summary>
            /// With sequential layout, Marshal.SizeOf gives 12 bytes (4 + 2 + 1 + 1 + 2 + 2,
            /// already aligned), and that is how many bytes ReadFirmwareFromFile reads and maps
            /// onto this header.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] Identifier; // 4 chars, equals to "AMAX"
            public UInt16 HeaderLength; // header length
            public byte flags;
            public byte deviceType;     // 0: device is 5070, 2: device is 5072.
            public UInt16 Reserve;
            public UInt16 TotalSegmentsInPayload; // number of total segment in payload
        }

        /// <summary>
        /// One entry of the segment table that follows the header, giving the name and byte length
        /// of one payload file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct SegmentInfo
        {
            /// <summary>
            /// With CharSet.Ansi each of the 32 chars is marshalled from a single byte, so one
            /// entry takes 32 bytes for the name plus 4 for the length, 36 in all. A name shorter
            /// than 32 chars ends at its first NUL, which FilenameCharToString trims off.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public char[] FileNameOfSegment; // segment file name
            public UInt32 DataLengthOfSegment;
        }

        /// <summary>
        /// Created in FormAmaxDownload_Load; it does all file and network work so the UI thread
        /// stays free to repaint the progress bar.
        /// </summary>
        private System.Threading.Thread m_loadthread = null;

        private Advantech.AmaxLib.Core.EcatSystem m_ecatSys = null;
        private string m_fwFileFullPath = null;
        private AmaxDlType m_amaxDlType;

        /// <summary>
        /// Written by the worker thread before it closes the form; public so the caller can read
        /// the real outcome once the dialog has closed.
        /// </summary>
        public AmaxDlErr m_lastErr = AmaxDlErr.Success;
        /// <summary>
        /// These wrappers touch the progress bar control, so they must run on the UI thread; the
        /// worker reaches them only through BeginInvoke.
        /// </summary>
        private void UpdateProgressBarTitle(string title)
        {
            progressBar.UpdateTitle(title);
        }
        private void UpdateProcessString(string processString)
        {
            progressBar.UpdateProcessString(processString);
        }
        private void UpdateProgressBarValue(int value, int max, int min)
        {
            progressBar.UpdateValue(value, max, min);
        }
        /// <summary>
        /// Called from the worker's BeginInvoke callback, so the dialog closes on the UI thread
        /// after DialogResult has been set.
        /// </summary>
        private void Cleanup()
        {
            Close();
        }
        // Create the dialog
        public FormAmaxDownload(Advantech.AmaxLib.Core.EcatSystem EcatSystem, string fwFullFilePath, AmaxDlType amaxDlType)
        {
            InitializeComponent();

            // The constructor only stores its arguments; no work starts until the Load event runs.
            m_ecatSys = EcatSystem;
            m_fwFileFullPath = fwFullFilePath;
            m_amaxDlType = amaxDlType;
        }

        /// <summary>
        /// Turns FtpHelper.CreateRemoteFolder's bool into an error code; there, a folder that
        /// already exists counts as success.
        /// </summary>
        private AmaxDlErr CreateRemoteFolder(string remoteFolder)
        {
            if (!FtpHelper.CreateRemoteFolder(m_ecatSys.IpAddress, remoteFolder))
                return AmaxDlErr.CreateRemoteFolderFailed;

            return AmaxDlErr.Success;
        }

        private AmaxDlErr TransferConfigFileToDevice(byte[] data, string remoteFolder, string fileName)
        {
            string ftpServerIP = "ftp://";
            ftpServerIP = String.Format("ftp://{0}:21", m_ecatSys.IpAddress);
            string ftpFolder = ftpServerIP + remoteFolder;

            try
            {
                // create request
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(ftpFolder + fileName);

                // set commands
                ftpWebRequest.Method = WebRequestMethods.Ftp.UploadFile;
                ftpWebRequest.Credentials = new NetworkCredential(FtpHelper.ftpUsername, FtpHelper.ftpPassword);
                // With KeepAlive off, the control connection closes after this request, so each
                // file opens a fresh FTP session.
                ftpWebRequest.KeepAlive = false;

                ftpWebRequest.ContentLength = data.Length;
                using (Stream ftpStream = ftpWebRequest.GetRequestStream())
                {
                    // 分批寫入數據
                    int bufferSize = 65536; // 每次寫入塊大小設置為 65536 字节
                    byte[] buffer = new byte[bufferSize];
                    int totalBytesSent = 0;
                    int bytesToSend = data.Length;
                    int bytesWritten = 0;

                    while (bytesWritten < bytesToSend)
                    {
                        // Math.Min shortens the last slice so Array.Copy and Write stay within
                        // data's bounds.
                        int currentBatchSize = Math.Min(bufferSize, bytesToSend - bytesWritten);
                        Array.Copy(data, bytesWritten, buffer, 0, currentBatchSize);

                        ftpStream.Write(buffer, 0, currentBatchSize);
                        bytesWritten += currentBatchSize;
                        totalBytesSent += currentBatchSize;

                        // Float division keeps the fraction until the cast truncates it; integer
                        // division would give 0 for every slice except the last. The value is a
                        // new local in each pass, so every queued lambda captures its own
                        // percentage.
                        int progressBarValue = (int)(((float)bytesWritten / (float)bytesToSend * 100));
                        // BeginInvoke only queues the update, so the upload never waits for the UI
                        // thread.
                        this.BeginInvoke(new Action(() => {
                            UpdateProgressBarValue(progressBarValue, 100, 0);
                        }));
                    }
                }

                // get response and close connection
                FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
                // GetResponse waits for the server's completion reply, and an error status there
                // throws into the catch below.
                ftpWebResponse.Close();
            }
            catch (Exception ex)
            {
                return AmaxDlErr.TransferFileToDeviceFailed;
            }

            return AmaxDlErr.Success;
        }

        /// <summary>
        /// Turns a fixed-size, NUL-padded name into a string: {'a','.','b','\0',...} gives "a.b",
        /// while a name that fills the whole array, with no NUL, is used whole.
        /// </summary>
        private String FilenameCharToString(char[] fileName)
        {
            int nullCharIndex = Array.IndexOf(fileName, '\0');
            string result;

            if (nullCharIndex >= 0)
            {
                // If the null char is found, create a string of the desired length and copy the contents from the source array until the null char.
                result = new string(fileName, 0, nullCharIndex);
            }
            else
            {
                // If the null char is not found, convert the char array to a string using the built-in char-to-string constructor.
                result = new string(fileName);
            }
            return result;
        }

        /// <summary>
        /// Uploads each segment's data under its own name, in table order, inside one window in
        /// which the FTP server is switched on. segmentInfos and fileDataList must be parallel
        /// lists of equal length. The first failed upload stops the loop, and its error is
        /// returned.
        /// </summary>
        private AmaxDlErr DownloadMultipleFileToDevice(string remoteFolder, List<SegmentInfo> segmentInfos, List<byte[]> fileDataList)
        {
            // enable FTP server first
            if (!m_ecatSys.SetFtpState(true))
                return AmaxDlErr.EnableFtpFailed;

            // The one-second pause sits between switching the FTP server on and the first request
            // to it; every FTP sequence in this code has the same pause.
            Thread.Sleep(1000);

            AmaxDlErr retVal = AmaxDlErr.Success;
            // Folder creation is skipped only for the root "/".
            if (remoteFolder != "/")
            {
                retVal = CreateRemoteFolder(remoteFolder);
            }

            if (retVal == AmaxDlErr.Success)
            {
                int downloadCount = segmentInfos.Count();

                for (int i = 0; i < downloadCount; i++)
                {
                    // fileName is a new local in each pass, so each queued progress message shows
                    // its own file name.
                    string fileName = FilenameCharToString(segmentInfos[i].FileNameOfSegment);
                    this.BeginInvoke(new Action(() => {
                        UpdateProcessString("Downloading " + fileName + " ...");
                    }));

                    retVal = TransferConfigFileToDevice(fileDataList[i], remoteFolder, fileName);
                    if (retVal != AmaxDlErr.Success)
                    {
                        break;
                    }
                }
            }

            // disable FTP server
            if (!m_ecatSys.SetFtpState(false))
            {
                MessageBox.Show("Failed to SetFtpState to disable", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // FTP is switched off even after a failed upload. A failure to switch it off
                // replaces the result only when everything before it succeeded, so the first error
                // is the one returned.
                if (retVal == AmaxDlErr.Success)
                {
                    retVal = AmaxDlErr.DisableFtpFailed;
                }
            }

            return retVal;
        }


        /// <summary>
        /// Single-file form of DownloadMultipleFileToDevice, with the same steps: switch FTP on,
        /// pause, create the folder, upload, switch FTP off.
        /// </summary>
        private AmaxDlErr DownloadFileToDevice(string remoteFolder, byte[] data, string fileName)
        {
            // enable FTP server first
            if (!m_ecatSys.SetFtpState(true))
                return AmaxDlErr.EnableFtpFailed;

            Thread.Sleep(1000);

            AmaxDlErr retVal = AmaxDlErr.Success;
            if (remoteFolder != "/")
            {
                retVal = CreateRemoteFolder(remoteFolder);
            }

            if (retVal == AmaxDlErr.Success)
            {
                this.BeginInvoke(new Action(() => {
                    UpdateProcessString("Downloading " + fileName + " ...");
                }));
                retVal = TransferConfigFileToDevice(data, remoteFolder, fileName);
            }

            // disable FTP server
            if (!m_ecatSys.SetFtpState(false))
            {
                MessageBox.Show("Failed to SetFtpState to disable", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (retVal == AmaxDlErr.Success)
                {
                    retVal = AmaxDlErr.DisableFtpFailed;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the image file in order: the header, TotalSegmentsInPayload table entries, two
        /// Int32 words, then the payloads back to back in table order. The file is rejected if its
        /// identifier is not the ASCII text AMAX or it has no segments. It is also rejected if the
        /// connected device is a 5070 or 5072 and the header's deviceType does not match; other
        /// device types skip the type check.
        /// </summary>
        private AmaxDlErr ReadFirmwareFromFile(string filePath, out List<SegmentInfo> segmentInfos, out List<byte[]> fileDataList)
        {
            FileHeader fileHeader = new FileHeader();
            fileHeader.Identifier = new byte[4];
            fileHeader.HeaderLength = 0;
            fileHeader.flags = 0;
            fileHeader.deviceType = 0;
            fileHeader.Reserve = 0;
            fileHeader.TotalSegmentsInPayload = 0;
            // The out lists are created first so they are non-null on every return path, including
            // the early format errors.
            fileDataList = new List<byte[]>();
            segmentInfos = new List<SegmentInfo>();
            using (var stream = System.IO.File.Open(filePath, System.IO.FileMode.Open))
            {
                var reader = new System.IO.BinaryReader(stream);

                // Reads exactly the header's marshalled size, pins the byte array so
                // PtrToStructure can read it through a pointer, and frees the pin right after.
                var fileHeaderHandle = GCHandle.Alloc(reader.ReadBytes(Marshal.SizeOf(fileHeader)), GCHandleType.Pinned);
                fileHeader = (FileHeader)Marshal.PtrToStructure(fileHeaderHandle.AddrOfPinnedObject(), typeof(FileHeader));
                fileHeaderHandle.Free();
                if (Encoding.ASCII.GetString(fileHeader.Identifier) != "AMAX" || fileHeader.TotalSegmentsInPayload == 0)
                {
                    return AmaxDlErr.IncorrectFileFormat;
                }

                if (m_ecatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5070 && fileHeader.deviceType != (UInt16)DeviceType.Amax5070)
                {
                    return AmaxDlErr.IncorrectFileFormat;
                }

                if (m_ecatSys.AdamDeviceType == Advantech.Adam.AdamType.Amax5072 && fileHeader.deviceType != (UInt16)DeviceType.Amax5072)
                {
                    return AmaxDlErr.IncorrectFileFormat;
                }

                // Each 36-byte table entry is read and marshalled the same way as the header.
                int segmentSize = Marshal.SizeOf(default(SegmentInfo));
                for (int i = 0; i < fileHeader.TotalSegmentsInPayload; i++)
                {
                    SegmentInfo segment = new SegmentInfo();
                    var segmentHandle = GCHandle.Alloc(reader.ReadBytes(segmentSize), GCHandleType.Pinned);
                    segment = (SegmentInfo)Marshal.PtrToStructure(segmentHandle.AddrOfPinnedObject(), typeof(SegmentInfo));
                    segmentInfos.Add(segment);
                    segmentHandle.Free();
                }

                int signatureStart = BitConverter.ToInt32(reader.ReadBytes(4), 0);
                // This word holds the value that the payload checksum below must equal.
                int checksumStart = BitConverter.ToInt32(reader.ReadBytes(4), 0);

                // The checksum is the plain sum of every payload byte across all segments, each
                // byte added as 0 to 255: segments {1, 2} and {255} give 258.
                int checksum32 = 0;
                for (int i = 0; i < fileHeader.TotalSegmentsInPayload; i++)
                {
                    // Each payload is read to the length given in its table entry and kept in
                    // fileDataList at the same index as that entry.
                    byte[] fileData = reader.ReadBytes((int)segmentInfos[i].DataLengthOfSegment);
                    fileDataList.Add(fileData);
                    for (int j = 0; j < fileData.Length; j++)
                    {
                        checksum32 += fileData[j];
                    }
                }
                // On a mismatch the lists filled so far are still handed back through the out
                // parameters, together with IncorrectCheckSum.
                if (checksum32 != checksumStart)
                {

                    //checksum failed
                    return AmaxDlErr.IncorrectCheckSum;
                }
            }
            return AmaxDlErr.Success;
        }

        /// <summary>
        /// Adds a generated ver_info.json as one more segment after those read from the file, so it
        /// is uploaded last. Its name is a char array of its own length, 13 chars rather than 32,
        /// so FilenameCharToString finds no NUL and uses the whole array.
        /// </summary>
        private void AppendFileInfo(ref List<SegmentInfo> segmentInfos, ref List<byte[]> fileDataList)
        {
            string verInfoFileName = "ver_info.json";
            var verInfo_object = new
            {
                version = 5,
                model = "amax5070",
                dtb = "am335x-amax5070.dtb"
            };
            // Indented JSON text of the anonymous object, encoded as UTF-8 bytes so its length can
            // go into the segment entry.
            string verInfoText = JsonConvert.SerializeObject(verInfo_object, Newtonsoft.Json.Formatting.Indented);
            byte[] verInfoData = Encoding.UTF8.GetBytes(verInfoText);
            fileDataList.Add(verInfoData);

            SegmentInfo verInfoSegment = new SegmentInfo();
            verInfoSegment.DataLengthOfSegment = (UInt32)verInfoData.Length;
            verInfoSegment.FileNameOfSegment = verInfoFileName.ToCharArray();
            segmentInfos.Add(verInfoSegment);
        }

        /// <summary>
        /// Image path: parse and check the file, append ver_info.json, then upload everything to
        /// /recovery/. The form is closed on the UI thread whatever the outcome.
        /// </summary>
        private void DownloadImageProcess()
        {
            List<byte[]> fileDataList;
            List<SegmentInfo> segmentInfos;
            m_lastErr = ReadFirmwareFromFile(m_fwFileFullPath, out segmentInfos, out fileDataList);
            if (m_lastErr == AmaxDlErr.Success)
            {
                AppendFileInfo(ref segmentInfos, ref fileDataList);
                string remoteFolder = "/recovery/";
                m_lastErr = DownloadMultipleFileToDevice(remoteFolder, segmentInfos, fileDataList);
            }
            this.BeginInvoke(new Action(() => {
                this.DialogResult = DialogResult.OK;
                Cleanup();
            }));
        }

        /// <summary>
        /// Firmware or EEPROM path: reads the whole file into memory and uploads it under its own
        /// file name. Any exception inside the try, including a missing local file, is reported as
        /// IncorrectFileFormat.
        /// </summary>
        private void DownloadDeviceFwProcess()
        {
            try
            {
                byte[] data = System.IO.File.ReadAllBytes(m_fwFileFullPath);
                string fileName = System.IO.Path.GetFileName(m_fwFileFullPath);
                string remoteFolder = "/modulefw/";
                // EEPROM data goes to its own folder; the DeviceFw type goes to /modulefw/.
                if (m_amaxDlType == AmaxDlType.DeviceEeprom)
                    remoteFolder = "/moduleEEPROM/";
                m_lastErr = DownloadFileToDevice(remoteFolder, data, fileName);
            }
            catch (Exception ex)
            {
                m_lastErr = AmaxDlErr.IncorrectFileFormat;
            }
            this.BeginInvoke(new Action(() => {
                this.DialogResult = DialogResult.OK;
                Cleanup();
            }));
        }

        /// <summary>
        /// Picks the worker by download type and starts it only once the form has loaded, so the
        /// window and progress bar exist before the worker posts BeginInvoke calls to them.
        /// </summary>
        private void FormAmaxDownload_Load(object sender, EventArgs e)
        {
            if (m_amaxDlType == AmaxDlType.Image)
            {
                m_loadthread = new Thread(DownloadImageProcess);
            }
            else if (m_amaxDlType == AmaxDlType.DeviceFw || m_amaxDlType == AmaxDlType.DeviceEeprom)
            {
                m_loadthread = new Thread(DownloadDeviceFwProcess);
            }
            m_loadthread.Start();
        }
    }
}
