/*
 * Static FTP helpers that move files between this PC and a device's FTP server on port 21. Every
 * request uses FtpWebRequest with the same credentials and with KeepAlive off. Upload, download,
 * existence check, delete and folder creation are single requests that report success as a bool.
 * The ReadBack methods wrap downloads in the device-side sequence of switching FTP on through
 * EcatSystem, pausing one second, transferring, and switching FTP off again. Paths are joined by
 * plain string concatenation, so callers must supply the slashes and local folder separators.
 */
using Advantech.AmaxLib.Core;
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using Advantech.AmaxLib.Utility;
using System.Windows.Forms;
using System.Threading;


namespace Advantech.AmaxForm
{
    public class FtpHelper
    {
        /// <summary>
        /// The user name and password are stored Base64-encoded; the properties below decode them
        /// as UTF-8 each time they are read.
        /// </summary>
        private static string encodedUsername = "cm9vdA=="; // "root" encode
        private static string encodedPassword = "";

        public static string ftpUsername
        {
            get { return Encoding.UTF8.GetString(Convert.FromBase64String(encodedUsername)); }
        }

        public static string ftpPassword
        {
            get { return Encoding.UTF8.GetString(Convert.FromBase64String(encodedPassword)); }
        }

        /// <summary>
        /// Returns a per-user folder under local application data whose path ends in a backslash,
        /// so file names can be appended directly. CreateDirectory also creates any missing parent
        /// folders.
        /// </summary>
        public static string GetTempPath()
        {
            string path_app = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Temp\\AmaxCoupler\\";
            if (!Directory.Exists(path_app))
            {
                // 目錄不存在時創建目錄
                Directory.CreateDirectory(path_app);
            }

            return path_app;
        }


        public static bool TransferConfigFileToDevice(string ipAddr, string localPath, string localFileName, string remotePath, string remoteFileName) 
        {
            string ftpServerIP = "ftp://";
            ftpServerIP = String.Format("ftp://{0}:21", ipAddr);
            string ftpFolder = ftpServerIP + remotePath;

            bool retVal = false;

            FtpWebRequest ftpWebRequest = null;

            try
            {
                // create request

                ftpWebRequest = (FtpWebRequest)FtpWebRequest.Create(ftpFolder + "/" + remoteFileName);

                // set commands

                ftpWebRequest.Method = WebRequestMethods.Ftp.UploadFile;

                ftpWebRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                ftpWebRequest.KeepAlive = false;

                byte[] fileData = File.ReadAllBytes(localPath + localFileName);
                ftpWebRequest.ContentLength = fileData.Length;
                using (Stream ftpStream = ftpWebRequest.GetRequestStream())
                {
                    ftpStream.Write(fileData, 0, fileData.Length);
                    
                }

                // get response and close connection

                FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
                ftpWebResponse.Close();

                retVal = true;


            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
 
            }

            return retVal;
        }

        /// <summary>
        /// Sends a make-directory request for the URL. A 550 reply (ActionNotTakenFileUnavailable)
        /// is taken to mean the folder already exists and counts as success; any other WebException
        /// returns false.
        /// </summary>
        public static bool CreateRemoteFolder(string ipAddr, string remoteFolder)
        {
            string ftpServerIP = "ftp://";
            ftpServerIP = String.Format("ftp://{0}:21", ipAddr);
            string ftpUrl = ftpServerIP + remoteFolder;

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpUrl);

            request.Method = WebRequestMethods.Ftp.MakeDirectory;

            request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
            
            request.KeepAlive = false;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    Console.WriteLine("create folder, resonpsed from server：" + response.StatusDescription);
                }
            }
            catch(WebException wEx)
            {
                FtpWebResponse errResponse = wEx.Response as FtpWebResponse;
                if (errResponse != null && errResponse.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    Console.WriteLine("Folder is existed：" + remoteFolder);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        // return true: to read back config success
        // return false: and return reason in out string 
        public static bool ReadBackConfigFromDevice(EcatSystem EcatSystem, string filePath, string fileName, string remotePath, out string errMsg)
        {
            // errMsg keeps the last failure, so a failure to switch FTP off overwrites the
            // not-found message. FTP is switched off whether or not the download worked; only a
            // failure to switch it on returns at once.
            errMsg = "";

            // enable FTP server
            if (!EcatSystem.SetFtpState(true))
            {
                errMsg = "Failed to SetFtpState to enable";
                return false;
            }

            Thread.Sleep(1000);

            bool retVal = true; 


                // transfer file from Device
                if (!TransferConfigFileFromDevice(EcatSystem.IpAddress, filePath, fileName, remotePath))
                {
                    errMsg = "No config file found.";
                retVal = false;
                }

            // disable FTP server
            if (!EcatSystem.SetFtpState(false))
            {
                errMsg = "Failed to SetFtpState to disable";
                retVal = false;
            }

            return retVal;
        }

        // return true: to read back config success
        // return false: and return reason in out string 
        // out bool[] filesExisted: the found file existed state for each fileName
        public static bool ReadBackMultiConfigsFromDevice(EcatSystem EcatSystem, string filePath, string[] fileName, string remotePath, out string errMsg, out bool[] filesExisted)
        {
            // filesExisted[i] tells whether fileName[i] was downloaded. The call returns true when
            // at least one file arrives and FTP is switched off again, so a partial set still
            // succeeds: three names with only the second on the device give {false, true, false}
            // and true.
            filesExisted = new bool[fileName.Length];
            errMsg = "";

            // enable FTP server
            if (!EcatSystem.SetFtpState(true))
            {
                errMsg = "Failed to SetFtpState to enable";
                return false;
            }

            Thread.Sleep(1000);

            bool retVal = true;

            int foundFiles = 0;

            for (int i = 0; i < fileName.Length; i++)
            {
                filesExisted[i] = false;
                // transfer file from Device
                if (TransferConfigFileFromDevice(EcatSystem.IpAddress, filePath, fileName[i], remotePath))
                {
                    foundFiles++;
                    filesExisted[i] = true;
                }
            }
            if (foundFiles == 0)
            {
                errMsg = "No config file found.";
                retVal = false;
            }


            // disable FTP server
            if (!EcatSystem.SetFtpState(false))
            {
                errMsg = "Failed to SetFtpState to disable";
                retVal = false;
            }

            return retVal;
        }


        // return true: to read back config success
        // return false: and return reason in out string 
        public static bool ReadBackConfigFromDeviceBy2Candidate(EcatSystem EcatSystem, string filePath, string fileNameOfCandidate1, string fileNameOfCandidate2, out string returnedFilename, out string errMsg)
        {
            errMsg = "";
            returnedFilename = "";

            // enable FTP server
            if (!EcatSystem.SetFtpState(true))
            {
                errMsg = "Failed to SetFtpState to enable";
                return false;
            }

            Thread.Sleep(1000);

            bool retVal = true;


            // transfer file from Device
            if (!TransferConfigFileFromDevice(EcatSystem.IpAddress, filePath, fileNameOfCandidate1, ""))
            {
                if (!TransferConfigFileFromDevice(EcatSystem.IpAddress, filePath, fileNameOfCandidate2, ""))
                {
                    errMsg = "No config file found.";
                    retVal = false;
                }
                else
                {
                    returnedFilename = fileNameOfCandidate2;
                }
            }
            else
            {
                returnedFilename = fileNameOfCandidate1;
            }


            // disable FTP server
            if (!EcatSystem.SetFtpState(false))
            {
                errMsg = "Failed to SetFtpState to disable";
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Downloads remotePath + "/" + configFileName into localPath + configFileName, copying 10
        /// KiB reads until Read returns 0. Any exception returns false.
        /// </summary>
        private static bool TransferConfigFileFromDevice(string ipAddr, string localPath, string configFileName, string remotePath)
        {

            bool retVal = false;

            try
            {
                string ftpServerIP = "ftp://";
                ftpServerIP = String.Format("ftp://{0}:21", ipAddr);
                System.Net.WebClient downWebClient = new System.Net.WebClient();
                downWebClient.Credentials = new NetworkCredential(ftpUsername, ftpPassword);

                string urifilename = remotePath + "/" + configFileName;

                var request = (FtpWebRequest)FtpWebRequest.Create(ftpServerIP + urifilename);
                request.Method = WebRequestMethods.Ftp.DownloadFile;     

                request.Credentials = new NetworkCredential(ftpUsername, ftpPassword);
                request.KeepAlive = false;

                using (var response = request.GetResponse())
                {
                    using (Stream responsestream = response.GetResponseStream())
                    {
                        // File.Create replaces any existing local file of the same name.
                        using (Stream outstream = File.Create(localPath + configFileName))
                        {
                            byte[] buffer = new byte[10240];
                            int bytesRead;
                            while ((bytesRead = responsestream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                outstream.Write(buffer,0,bytesRead);
                            }
                        }
                    }
                }

                retVal = true;

            }
            catch (Exception ex)
            {
                String mmsg = ex.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Asks the server for the file's modification time only to test whether the file exists,
        /// so any successful reply means true. A 550 reply is the expected not-found case and is
        /// not logged; other WebExceptions are logged. Every WebException returns false.
        /// </summary>
        public static bool CheckFileExisted(string ipAddr, string configFileName, string remotePath)
        {

            bool retVal = false;

            string ftpServerIP = "ftp://";
            ftpServerIP = String.Format("ftp://{0}:21", ipAddr);

            string urifilename = remotePath + "/" + configFileName;
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(ftpServerIP + urifilename));
            //取得文件日期
            ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;
            ftpRequest.KeepAlive = false;
            ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);

            try
            {
                FtpWebResponse ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                DateTime dt = ftpResponse.LastModified;
                ftpResponse.Close();
                retVal = true;
            }
            catch (WebException w)
            {
                FtpWebResponse response = w.Response as FtpWebResponse;
                if (response == null || response.StatusCode != FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    Console.WriteLine("CheckFileExisted Error: " + w.Message);
                }
                if (response != null)
                    response.Close();
                retVal = false;
            }

            return retVal;
        }



        /// <summary>
        /// Sends a delete request for remotePath + "/" + configFileName; returns true only if no
        /// WebException is raised.
        /// </summary>
        public static bool DeleteFileFromDevice(string ipAddr, string configFileName, string remotePath)
        {

            bool retVal = false;

            string ftpServerIP = "ftp://";
            ftpServerIP = String.Format("ftp://{0}:21", ipAddr);

            string urifilename = remotePath + "/" + configFileName;
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(ftpServerIP + urifilename));
            ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
            ftpRequest.KeepAlive = false;
            ftpRequest.Credentials = new NetworkCredential(ftpUsername, ftpPassword);

            try
            {
                FtpWebResponse ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                ftpResponse.Close();
                retVal = true;
            }
            catch (WebException w)
            {
                FtpWebResponse response = w.Response as FtpWebResponse;
                if (response != null)
                    response.Close();
                retVal = false;
            }

            return retVal;
        }



    }


}
