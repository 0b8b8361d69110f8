// The module an OPC UA server stand-in belongs to: the device stand-in (stubs/AdamDeviceSim) at the
// module's address. The server takes from it what it serves: the module's name ("$01M" on UDP 1025),
// where its digital inputs and outputs are (its Modbus address table: "$01UMBINIT", then "$01UMBUPLD"
// until the end mark, the "DI status" and "DO status" rows) and their state (Modbus/TCP on 502,
// read coils), so a channel set in the program's I/O window reads the same here.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace OpcUaServerSim
{
    internal class ModuleLink
    {
        private readonly string m_address;
        private TcpClient m_modbus;
        private ushort m_transaction;

        public ModuleLink(string address)
        {
            m_address = address;
        }

        public string Name { get; private set; }

        // The first coil (0-based) and the count of the module's digital inputs and outputs.
        public int DiStart { get; private set; }
        public int DiCount { get; private set; }
        public int DoStart { get; private set; }
        public int DoCount { get; private set; }

        /// <summary>One ASCII command on UDP 1025 and its answer (without '\r'); null when none comes.</summary>
        private string Ascii(string command)
        {
            using (UdpClient udp = new UdpClient())
            {
                udp.Client.ReceiveTimeout = 2000;
                byte[] request = Encoding.ASCII.GetBytes(command + "\r");
                IPEndPoint module = new IPEndPoint(IPAddress.Parse(m_address), 1025);
                udp.Send(request, request.Length, module);
                try
                {
                    return Encoding.ASCII.GetString(udp.Receive(ref module)).TrimEnd('\r');
                }
                catch (SocketException)
                {
                    return null;
                }
            }
        }

        /// <summary>Reads the module's name and where its channels are; false when it does not answer so.</summary>
        public bool Describe()
        {
            string name = Ascii("$01M");
            string init = Ascii("$01UMBINIT");
            if (name == null || !name.StartsWith("!01") || init == null || !init.StartsWith(">01"))
            {
                return false;
            }
            StringBuilder xml = new StringBuilder();
            while (true)
            {
                string part = Ascii("$01UMBUPLD");
                if (part == null || !part.StartsWith(">01") || part.Length < 7)
                {
                    return false;
                }
                if (part.Substring(3, 4) == "FFFF")
                {
                    break;
                }
                xml.Append(part.Substring(7, Convert.ToInt32(part.Substring(5, 2), 16)));
            }
            foreach (XElement row in XDocument.Parse(xml.ToString()).Root.Elements("ref0x"))
            {
                int count = (int)row.Element("Length"), start = (int)row.Element("Base") - 1;
                if ((string)row.Element("Name") == "DI status")
                {
                    DiStart = start;
                    DiCount = count;
                }
                else if ((string)row.Element("Name") == "DO status")
                {
                    DoStart = start;
                    DoCount = count;
                }
            }
            Name = "ADAM-" + name.Substring(3);
            Console.WriteLine("module {0}: {1}, {2} DI from coil {3}, {4} DO from coil {5}", m_address, Name, DiCount, DiStart + 1, DoCount, DoStart + 1);
            return true;
        }

        /// <summary>The state of count coils from start (0-based); null when the module does not answer.</summary>
        public bool[] ReadCoils(int start, int count)
        {
            try
            {
                if (m_modbus == null)
                {
                    m_modbus = new TcpClient();
                    m_modbus.Connect(IPAddress.Parse(m_address), 502);
                    m_modbus.ReceiveTimeout = 2000;
                }
                NetworkStream stream = m_modbus.GetStream();
                m_transaction++;
                byte[] request = { (byte)(m_transaction >> 8), (byte)m_transaction, 0, 0, 0, 6, 1, 1, (byte)(start >> 8), (byte)start, (byte)(count >> 8), (byte)count };
                stream.Write(request, 0, request.Length);
                byte[] reply = new byte[9 + (count + 7) / 8];
                for (int got = 0; got < reply.Length; )
                {
                    int n = stream.Read(reply, got, reply.Length - got);
                    if (n <= 0)
                    {
                        throw new SocketException();
                    }
                    got += n;
                }
                if (reply[7] != 1)
                {
                    return null;
                }
                return Enumerable.Range(0, count).Select(i => (reply[9 + i / 8] & (1 << (i % 8))) != 0).ToArray();
            }
            catch (Exception ex) when (ex is SocketException || ex is System.IO.IOException || ex is InvalidOperationException)
            {
                m_modbus?.Close();
                m_modbus = null;
                return null;
            }
        }
    }
}
