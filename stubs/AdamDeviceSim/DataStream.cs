// Stand-in for a module's data streaming, a part of the module stand-in: the stream page of the
// module's window sets the hosts ("DataStreamingIP,<n>" with "DataStreamingMask,<n>" 1 to send to
// it) and the interval ("DataStreamingInterval", ms), the network page the port ("DatastreamPort",
// 5168); every interval the module sends its I/O values by UDP to each host checked, in the format
// the program's data stream monitor (FormDataStream) reads: for DI, DO, AI and AO in turn, when the
// module has them, a kind byte (0-3), the channel count and each channel's 16-bit value (DI/DO 0 or
// 1, an input as reported, InvertMask.cs; AI/AO the raw register), high byte first.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>The module's I/O values in one data stream message.</summary>
        public byte[] StreamMessage()
        {
            List<byte> data = new List<byte>();
            int[] counts = { Model.Di, Model.Do, Model.Ai, Model.Ao };
            for (int kind = 0; kind < counts.Length; kind++)
            {
                if (counts[kind] == 0)
                    continue;
                data.Add((byte)kind);
                data.Add((byte)counts[kind]);
                for (int ch = 0; ch < counts[kind]; ch++)
                {
                    int v = kind == 0 ? (ReportedBit(ch) ? 1 : 0) : kind == 1 ? (Bits[DoStart + ch] ? 1 : 0) : kind == 2 ? Regs[ch] : Regs[(Model.Ai > 0 ? 10 : 0) + ch];
                    data.Add((byte)(v >> 8));
                    data.Add((byte)v);
                }
            }
            return data.ToArray();
        }

        /// <summary>Sends the stream to the hosts set, at the interval set, for as long as the module runs.</summary>
        public void Stream()
        {
            string sent = null;
            using (UdpClient udp = new UdpClient())
            {
                while (true)
                {
                    int interval;
                    List<IPEndPoint> hosts = new List<IPEndPoint>();
                    byte[] message;
                    lock (this)
                    {
                        interval = Int(Query("01", new[] { "DataStreamingInterval" }).Substring(3));
                        int port = Int(Query("01", new[] { "DatastreamPort" }).Substring(3));
                        IPAddress ip;
                        for (int n = 0; n < 8; n++)
                            if (Query("01", new[] { "DataStreamingMask", n.ToString() }) == "!011" && IPAddress.TryParse(Query("01", new[] { "DataStreamingIP", n.ToString() }).Substring(3), out ip) && !ip.Equals(IPAddress.Any))
                                hosts.Add(new IPEndPoint(ip, port));
                        message = StreamMessage();
                    }
                    string to = string.Join(", ", hosts.ConvertAll(h => h.ToString()).ToArray()) + " every " + interval + " ms";
                    if (hosts.Count > 0 && to != sent)
                        Program.Log("stream: " + message.Length + " bytes to " + to);
                    sent = to;
                    foreach (IPEndPoint host in hosts)
                        udp.Send(message, message.Length, host);
                    Thread.Sleep(interval < 50 ? 50 : interval);
                }
            }
        }
    }
}
