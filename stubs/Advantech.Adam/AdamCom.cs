// Stand-in for the module communication library: the serial (RS-485) connection.
// Port rule: COM n is the device named by the environment variable ADAM_COM<n>
// (e.g. ADAM_COM3=/dev/pts/5); without it, /dev/ttyS<n-1> (on Windows: "COM<n>").
// A device the serial port class cannot open (Mono cannot set the line signals of a pseudo
// terminal) is opened as a plain read/write stream; its line settings are then left as they are.
// ASCII commands go out as one line ending in '\r' and the reply is read up to its '\r';
// Modbus requests go out as RTU frames (address, PDU, CRC-16 low byte first).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace Advantech.Adam
{
    public class ComPort : AdamBase
    {
        private readonly int m_portNum;
        private readonly SerialPort m_port;
        private Stream m_stream, m_output;
        private Input m_input;
        // The five time-outs of SetComPortTimeout, in milliseconds.
        private int m_readInterval = 50, m_readMultiplier = 0, m_readConstant = 1000, m_writeMultiplier = 0, m_writeConstant = 1000;

        public ComPort(int comPort)
        {
            m_portNum = comPort;
            m_port = new SerialPort(PortName(comPort), 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
        }

        /// <summary>The device of COM n: $ADAM_COM&lt;n&gt;, else /dev/ttyS&lt;n-1&gt; (COMn on Windows).</summary>
        private static string PortName(int comPort)
        {
            string fromEnv = Environment.GetEnvironmentVariable("ADAM_COM" + comPort);
            if (!string.IsNullOrEmpty(fromEnv))
                return fromEnv;
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return "COM" + comPort;
            return "/dev/ttyS" + (comPort - 1);
        }

        public int GetPortNum() { return m_portNum; }

        public bool OpenComPort()
        {
            if (m_stream != null)
                return true;
            try
            {
                m_port.Open();
                m_stream = m_output = m_port.BaseStream;
                m_input = new Input();
                return true;
            }
            catch (IOException)
            {
                try
                {
                    // One stream each way: Mono's FileStream shares one buffer between reading and
                    // writing and would send bytes it has read out again with the next write.
                    lock (s_inputs)
                    {
                        if (!s_inputs.TryGetValue(m_port.PortName, out m_input))
                            s_inputs[m_port.PortName] = m_input = new Input { Stream = new FileStream(m_port.PortName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1, false) };
                    }
                    m_stream = m_input.Stream;
                    m_output = new FileStream(m_port.PortName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1, false);
                    return true;
                }
                catch (Exception) { }
            }
            catch (Exception) { }
            LastError = ErrorCode.SOCKET_NOT_READY;
            return false;
        }

        public void CloseComPort()
        {
            try
            {
                if (m_port.IsOpen)
                    m_port.Close();
                else if (m_stream != null)
                    m_output.Close();
            }
            catch (Exception) { }
            m_stream = null;
        }

        /// <summary>
        /// What is read from a device, and a read still open after a time-out. The device stream is
        /// kept for all connections to it: the program opens a new connection for each node it
        /// selects without closing the last one, and a read left open there would take the start
        /// of the next reply.
        /// </summary>
        private class Input
        {
            public Stream Stream;
            public IAsyncResult Pending;
            public readonly byte[] Byte = new byte[1];
        }

        private static readonly Dictionary<string, Input> s_inputs = new Dictionary<string, Input>();

        /// <summary>Reads one byte, waiting at most the read time-out; a read still open after a time-out is taken up by the next call.</summary>
        private int ReadByte()
        {
            Input input = m_input;
            if (input.Pending == null)
                input.Pending = m_stream.BeginRead(input.Byte, 0, 1, null, null);
            // per byte read: the multiplier plus the constant (the callers pass a constant of 0)
            if (!input.Pending.AsyncWaitHandle.WaitOne(Math.Max(1, m_readMultiplier + m_readConstant)))
                throw new TimeoutException();
            IAsyncResult done = input.Pending;
            input.Pending = null;
            if (m_stream.EndRead(done) <= 0)
                throw new IOException();
            return input.Byte[0];
        }

        private void Write(byte[] data)
        {
            if (m_port.IsOpen)
                m_port.DiscardInBuffer();
            m_output.Write(data, 0, data.Length);
            m_output.Flush();
        }

        public void SetComPortState(Baudrate baudrate, Databits databits, Parity parity, Stopbits stopbits)
        {
            SetComPortState(baudrate, databits, parity, stopbits, Adam.FlowControl.None);
        }

        public void SetComPortState(Baudrate baudrate, Databits databits, Parity parity, Stopbits stopbits, FlowControl flowControl)
        {
            m_port.BaudRate = (int)baudrate;
            m_port.DataBits = (int)databits;
            m_port.Parity = parity == Adam.Parity.Odd ? System.IO.Ports.Parity.Odd : parity == Adam.Parity.Even ? System.IO.Ports.Parity.Even : System.IO.Ports.Parity.None;
            m_port.StopBits = stopbits == Stopbits.Two ? StopBits.Two : StopBits.One;
            m_port.Handshake = Handshake.None;
        }

        public void GetComPortState(out Baudrate baudrate, out Databits databits, out Parity parity, out Stopbits stopbits)
        {
            baudrate = (Baudrate)m_port.BaudRate;
            databits = (Databits)m_port.DataBits;
            parity = m_port.Parity == System.IO.Ports.Parity.Odd ? Adam.Parity.Odd : m_port.Parity == System.IO.Ports.Parity.Even ? Adam.Parity.Even : Adam.Parity.None;
            stopbits = m_port.StopBits == StopBits.Two ? Stopbits.Two : Stopbits.One;
        }

        /// <summary>Read interval, read multiplier, read constant, write multiplier, write constant (ms).</summary>
        public void SetComPortTimeout(int readInterval, int readMultiplier, int readConstant, int writeMultiplier, int writeConstant)
        {
            m_readInterval = readInterval;
            m_readMultiplier = readMultiplier;
            m_readConstant = readConstant;
            m_writeMultiplier = writeMultiplier;
            m_writeConstant = writeConstant;
        }

        public void GetComPortTimeout(out int readInterval, out int readMultiplier, out int readConstant, out int writeMultiplier, out int writeConstant)
        {
            readInterval = m_readInterval;
            readMultiplier = m_readMultiplier;
            readConstant = m_readConstant;
            writeMultiplier = m_writeMultiplier;
            writeConstant = m_writeConstant;
        }

        public override bool AdamTransaction(string cmd, out string reply)
        {
            reply = "";
            if (m_stream == null)
            {
                LastError = ErrorCode.SOCKET_NOT_READY;
                return false;
            }
            try
            {
                Write(Ascii(FrameCommand(cmd)));
            }
            catch (Exception)
            {
                LastError = ErrorCode.SOCKET_SEND_ERROR;
                return false;
            }
            StringBuilder sb = new StringBuilder();
            try
            {
                while (true)
                {
                    int c = ReadByte();
                    if (c == '\r')
                        break;
                    sb.Append((char)c);
                }
            }
            catch (Exception)
            {
                LastError = ErrorCode.SOCKET_TIMEOUT;
                return false;
            }
            return UnframeReply(sb.ToString(), out reply);
        }

        internal override bool ModbusRequest(int unit, byte[] pdu, out byte[] reply)
        {
            reply = null;
            if (m_stream == null)
            {
                LastError = ErrorCode.SOCKET_NOT_READY;
                return false;
            }
            byte[] frame = new byte[pdu.Length + 3];
            frame[0] = (byte)unit;
            Array.Copy(pdu, 0, frame, 1, pdu.Length);
            ushort crc = Crc16(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            try
            {
                Write(frame);
                byte[] head = ReadBytes(3);
                int rest;
                if ((head[1] & 0x80) != 0)
                    rest = 2;
                else if (head[1] <= 4)
                    rest = head[2] + 2;     // read functions: byte count, data, CRC
                else
                    rest = 5;               // write functions: echo of 4 bytes, CRC
                byte[] tail = ReadBytes(rest);
                byte[] all = new byte[3 + rest];
                Array.Copy(head, all, 3);
                Array.Copy(tail, 0, all, 3, rest);
                crc = Crc16(all, all.Length - 2);
                if (all[0] != (byte)unit || all[all.Length - 2] != (byte)crc || all[all.Length - 1] != (byte)(crc >> 8))
                {
                    LastError = ErrorCode.INVALID_REPLY;
                    return false;
                }
                reply = new byte[all.Length - 3];
                Array.Copy(all, 1, reply, 0, reply.Length);
                return true;
            }
            catch (Exception)
            {
                LastError = ErrorCode.SOCKET_TIMEOUT;
                return false;
            }
        }

        private byte[] ReadBytes(int count)
        {
            byte[] b = new byte[count];
            for (int i = 0; i < count; i++)
                b[i] = (byte)ReadByte();
            return b;
        }

        internal static ushort Crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }

    /// <summary>A serial port with the module objects; each takes the module address.</summary>
    public class AdamCom : ComPort
    {
        public AdamCom(int comPort) : base(comPort)
        {
        }

        public Modbus Modbus(int address) { return new Modbus(this, address); }
        public AnalogInput AnalogInput(int address) { return new AnalogInput(this, address); }
        public AnalogOutput AnalogOutput(int address) { return new AnalogOutput(this, address); }
        public DigitalInput DigitalInput(int address) { return new DigitalInput(this, address); }
        public DigitalOutput DigitalOutput(int address) { return new DigitalOutput(this, address); }
        public Counter Counter(int address) { return new Counter(this, address); }
        public Configuration Configuration(int address) { return new Configuration(this, address); }
        public Alarm Alarm(int address) { return new Alarm(this, address); }
        public Adam2000 Adam2000(int address) { return new Adam2000(this, address); }
    }
}
