using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Advantech.Adam;

namespace Advantech.AdamForm.FormGroupConfigRS485
{
    /// <summary>
    /// Group work on the modules of one RS-485 port: reads each module's name and firmware
    /// version, and sends one firmware file to several modules one after the other. Progress and
    /// results are reported through the events, from a worker thread.
    /// </summary>
    public class GroupConfigRS485
    {
        public delegate void EventHandler_UpdateDeviceName(int addr, string name);
        public delegate void EventHandler_UpdateDeviceStatus(int addr, DeviceStatus status, string message);
        public delegate void EventHandler_UpdateProgressPercentage(int max, int value);

        public event EventHandler_UpdateDeviceName EvtUpdateDeviceName;
        public event EventHandler_UpdateDeviceStatus EvtUpdateDeviceStatus;
        public event EventHandler_UpdateProgressPercentage EvtUpdateProgressPercentage;

        private AdamCom m_adamCom;

        public bool Initialize(ref AdamCom adamCom)
        {
            m_adamCom = adamCom;
            return m_adamCom != null;
        }

        /// <summary>
        /// Asks every listed module for its name and firmware version. A module that does not
        /// answer keeps its entry with the Failed status. A module that answers on the Advantech
        /// (ASCII) protocol may take the group upgrade, whose download is sent in ASCII commands
        /// (the presenter refuses an unselected one of them).
        /// </summary>
        public Task<List<DeviceInfo>> RefreshDeviceInfo(List<DeviceInfo> devList, CancellationToken ct)
        {
            return Task.Run(() =>
            {
                List<DeviceInfo> result = new List<DeviceInfo>();
                for (int i = 0; i < devList.Count && !ct.IsCancellationRequested; i++)
                {
                    DeviceInfo dev = devList[i];
                    string name = null, version = null;
                    lock (m_adamCom)
                    {
                        bool ok = m_adamCom.Configuration(dev.Address).GetModuleName(out name) &&
                                  m_adamCom.Configuration(dev.Address).GetFirmwareVer(out version);
                        if (!ok)
                        {
                            name = dev.ModuleName;
                            version = dev.Version;
                        }
                        dev.Status = ok ? DeviceStatus.Normal : DeviceStatus.Failed;
                        dev.MultiFwUpgrade = ok && dev.Protocol == Adam_Protocol.Adam_4000;
                    }
                    dev.ModuleName = name;
                    dev.ModeName = name;
                    dev.Version = version;
                    result.Add(dev);
                    if (name != null)
                        EvtUpdateDeviceName?.Invoke(dev.Address, name);
                    EvtUpdateDeviceStatus?.Invoke(dev.Address, dev.Status, "");
                    EvtUpdateProgressPercentage?.Invoke(devList.Count, i + 1);
                }
                return result;
            }, ct);
        }

        /// <summary>
        /// Puts each module into download mode ("$AAD"), sends it the file in 64-byte packets and
        /// switches it back to normal mode ("#AAOS", as the download page's Switch to Normal).
        /// A failed module is marked Failed and the next one is tried.
        /// </summary>
        public Task GroupFwUpgradeAsync(List<DeviceInfo> devList, string fileName, CancellationToken ct)
        {
            return Task.Run(() =>
            {
                byte[] file = File.ReadAllBytes(fileName);
                int packetTotal = (file.Length + 63) / 64 + 1;
                for (int i = 0; i < devList.Count && !ct.IsCancellationRequested; i++)
                {
                    DeviceInfo dev = devList[i];
                    EvtUpdateDeviceStatus?.Invoke(dev.Address, DeviceStatus.Downloading, "");
                    bool ok;
                    lock (m_adamCom)
                    {
                        string reply, aa = dev.Address.ToString("X02");
                        ok = m_adamCom.AdamTransaction("$" + aa + "D\r", out reply) &&
                             FormDownload_41XX.SendFirmware(m_adamCom, (byte)dev.Address, file, packetTotal, 0, false,
                                 packet => EvtUpdateProgressPercentage?.Invoke(packetTotal - 1, packet)) &&
                             m_adamCom.AdamTransaction("#" + aa + "OS\r", out reply) && reply.StartsWith("!" + aa);
                    }
                    dev.Status = ok ? DeviceStatus.Successed : DeviceStatus.Failed;
                    EvtUpdateDeviceStatus?.Invoke(dev.Address, dev.Status, ok ? "" : "Download failed");
                }
            }, ct);
        }
    }
}
