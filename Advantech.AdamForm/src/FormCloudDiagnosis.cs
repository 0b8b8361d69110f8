/*
 * Polls an ADAM module over UDP for MQTT diagnostics and shows the results in a grid and text
 * boxes. Start reconnects the shared socket as UDP, resets the counters and runs a timer. Each
 * tick first asks for connection info, which is either a hex error mask turned into messages or
 * plain text, and adds a grid row. Only if that succeeds does it read the heart counter and
 * connection state. The success and failure counters are shared by the tick, Start, Clear Table
 * and load handlers, and six failed ticks in a row stop the timer. Export writes the grid rows to
 * a text file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.IOUserCtl;
using BitField;

namespace Advantech.AdamForm
{
    public partial class FormCloudDiagnosis : Form
    {
        /// <summary>
        /// Socket passed in by the caller; this form reconnects it on Start but never disposes or
        /// finally disconnects it, so the caller keeps ownership.
        /// </summary>
        AdamSocket m_adamUDP;

        /// <summary>
        /// Count of successful ticks shown in the polling-count box; reset by load, Start and Clear
        /// Table.
        /// </summary>
        int m_DiagnosisPollingCount = 0;
        /// <summary>
        /// Count of consecutive failed ticks, because every successful tick sets it back to zero.
        /// </summary>
        int m_DiagnosisPollingErrorCount = 0;

        /// <summary>
        /// When false, the reconnect button keeps the hidden state set in the designer.
        /// </summary>
        bool m_mqttReconnectSupported = false;

        /// <summary>
        /// The socket must already be usable, since Start reads its series type and IP before
        /// reconnecting.
        /// </summary>
        public FormCloudDiagnosis(AdamSocket adamUDP, bool mqttReconnectSupported)
        {
            InitializeComponent();
            m_mqttReconnectSupported = mqttReconnectSupported;
            m_adamUDP = adamUDP;
        }

        /// <summary>
        /// Puts the form into its idle state so polling can be started cleanly: counters at zero,
        /// button reading Start, and the interval box editable again.
        /// </summary>
        private void RefreshMqttDiagnosis()
        {
            m_DiagnosisPollingCount = 0;
            m_DiagnosisPollingErrorCount = 0;

            btnMqttDiagnosisStart.Text = "Start";
            numMqttDiagInterval.Enabled = true;

            txtConnState.Text = "";
            txtHeartCount.Text = "";

            // The reconnect button becomes visible here but stays disabled until polling starts,
            // since its command goes through the same socket the timer uses.
            if(m_mqttReconnectSupported)
            {
                btnReconnectMqtt.Visible = true;
                btnReconnectMqtt.Enabled = false;
            }
        }


        private void FormCloudDiagnosis_Load(object sender, EventArgs e)
        {
            RefreshMqttDiagnosis();
        }
        
        /// <summary>
        /// Wraps a command as "%01" + command + carriage return; success needs both a completed
        /// transaction and a reply of exactly "&gt;01" plus carriage return, so any other reply
        /// counts as failure.
        /// </summary>
        private bool SettingMqtt(String szCommand)
        {
            String szSend, szReceive;
            szSend = "%01" + szCommand + "\r";
            if (m_adamUDP.AdamTransaction(szSend, out szReceive) && szReceive == ">01\r")
            {
                return true;
            }

            return false;
        }
        private void btnReconnectMqtt_Click(object sender, EventArgs e)
        {
            // Failure shows a message but does not change the polling state.
            if (!SettingMqtt("SETMQTTRST"))
            {
                MessageBox.Show("Failed to reconnect to MQTT broker.");
                return;
            }

        }

        /// <summary>
        /// The button text doubles as the running flag: "Start" means idle, anything else means
        /// polling, so the text set here must stay in step with the timer.
        /// </summary>
        private void btnMqttDiagnosisStart_Click(object sender, EventArgs e)
        {
            if (btnMqttDiagnosisStart.Text == "Start")
            {
                // Series type and IP are captured before Disconnect and reused for the Connect
                // that follows, which forces the link onto UDP.
                var adamType = m_adamUDP.AdamSeriesType;
                
                var adamIP = m_adamUDP.GetIP();

                m_adamUDP.Disconnect();
                m_adamUDP.Connect(adamType, adamIP, ProtocolType.Udp);

                // Both counters restart so a new run neither inherits earlier failures nor
                // continues the old success count.
                m_DiagnosisPollingErrorCount = 0;
                m_DiagnosisPollingCount = 0;
                // The numeric box allows 50 up to Int32.MaxValue, so the conversion always fits;
                // the box is locked while polling so the interval cannot drift from the running
                // timer.
                timerCloudDiagnosis.Interval = Convert.ToInt32(numMqttDiagInterval.Value);
                timerCloudDiagnosis.Enabled = true;
                btnMqttDiagnosisStart.Text = "Stop";
                numMqttDiagInterval.Enabled = false;

                btnReconnectMqtt.Enabled = true;

            }
            else
            {                
                // Stopping leaves the grid and counters as they are, so the rows can still be
                // exported.
                timerCloudDiagnosis.Enabled = false;
                btnMqttDiagnosisStart.Text = "Start";
                numMqttDiagInterval.Enabled = true;

                btnReconnectMqtt.Enabled = false;
            }
        }

        private void btnMqttDiagExport_Click(object sender, EventArgs e)
        {
            StreamWriter file = null;
            String fileContexit;
            String fileName;

            // Filter string for the save dialog; only .txt files are offered.
            fileContexit = "text file (*.txt)|*.txt";

            // Writing happens only when the helper reports FILE_ERROR_SUCCESS; any other result,
            // such as the user declining, leaves the method without touching the disk.
            int result = ClassBasicFcn.SaveFileProcessYN("Saving diagnosis information to txt file", "Save file?", fileContexit, out fileName);

            if (result == ClassBasicFcn.FILE_ERROR_SUCCESS)
            {
                try
                {
                    // The false argument overwrites any existing file instead of appending.
                    file = new StreamWriter(fileName, false);
                    //Header
                    file.Write("Index   Time                      Information");
                    file.WriteLine();

                    //Data row
                    for (int i = 0; i < dvgMqttDiagInfo.Rows.Count; i++)
                    {
                        for (int j = 0; j < dvgMqttDiagInfo.ColumnCount; j++)
                        {
                            // The first column holds the row index as text; it is parsed back to a
                            // number and padded to five digits, for example "7" becomes "00007",
                            // so the columns line up. Every cell is followed by three spaces.
                            if (j == 0)
                            {
                                //Pretty for index, let data size are all same
                                uint showValue = Convert.ToUInt32(dvgMqttDiagInfo.Rows[i].Cells[j].Value);
                                file.Write(showValue.ToString("D05") + "   ");
                            }
                            else
                            {
                                file.Write(dvgMqttDiagInfo.Rows[i].Cells[j].Value.ToString() + "   ");
                            }

                        }
                        file.WriteLine();
                    }
                    // Any exception while opening or writing lands in the catch below, and the
                    // finally block still disposes the writer.
                    file.Close();
                }
                catch
                {
                    MessageBox.Show("File can't be opened!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    if (file != null)
                    {
                        file.Dispose();
                    }

                }
            }

        }

        /// <summary>
        /// Because tick rows take their index from the current row count, clearing also restarts
        /// the index column at 0; the failure counter is left alone.
        /// </summary>
        private void btnMqttDiagClearTable_Click(object sender, EventArgs e)
        {
            dvgMqttDiagInfo.Rows.Clear();
            m_DiagnosisPollingCount = 0;
        }

        /// <summary>
        /// Sends GETMQTTDE and splits the reply into an error mask or an info string. It returns
        /// false when the transaction fails, when the reply has no "!" or is shorter than 11
        /// characters, or when the hex does not parse. When it returns true, isError tells the
        /// caller which output was filled.
        /// </summary>
        private bool GetMqttConnectioninfo(AdamSocket adamSocket,ref bool isError, ref ConnectionErrorAlarmBitField connectionErrorAlarmBitField, ref String info)
        {
            String szSend, szReceive;
            String szTemp;
            UInt64 res = 0;
            szSend = "%01GETMQTTDE\r";
            if (adamSocket.AdamTransaction(szSend, out szReceive))
            {
                var IndexCheck = szReceive.IndexOf("!");
                if ((IndexCheck!= -1)&&(szReceive.Length >= 11))
                {
                    // The second character of the reply selects the case: "1" means an error mask
                    // follows, anything else means text.
                    var errorStatus = szReceive.Substring(1, 1);
                    if (errorStatus == "1")
                    {
                        // Drops the two leading characters and the trailing one. For example
                        // "!100000005" plus carriage return, 11 characters, leaves "00000005",
                        // which parses to 0x5 with bits 0 and 2 set.
                        szTemp = szReceive.Substring(2, szReceive.Length-3);
                        try
                        {                        
                            res = UInt64.Parse(szTemp, System.Globalization.NumberStyles.HexNumber);
                            connectionErrorAlarmBitField = res.CreateBitField<ConnectionErrorAlarmBitField>();

                            isError = true;
                        }
                        catch (Exception)
                        {                        
                            return false;
                        }
                    }
                    else
                    {
                        // The info text is cut the same way, and the error mask is left untouched.
                        info = szReceive.Substring(2, szReceive.Length - 3);
                        isError = false;
                    }

                    return true;
                }
                else    
                {
                
                    return false;
                }
               
            }
            else
            {            
                return false;
             }
        }

        /// <summary>
        /// Sends GETMQTTHC and accepts only replies that contain "!" and are at most 10 characters.
        /// It strips the first and last character, parses the rest as hex, and maps the value onto
        /// the 30-bit counter and 2-bit state fields.
        /// </summary>
        public static bool GetMqttHeartCounter(AdamSocket adamSocket,ref MqttHeartCounterBitField mqttHeartCounterBitField)
        {
            String szSend, szReceive;
            UInt64 res = 0;

            szSend = "%01GETMQTTHC\r";
            if (adamSocket.AdamTransaction(szSend, out szReceive))
            {
                if ((szReceive.IndexOf("!") != -1)&&(szReceive.Length <=10))
                {
                    // For example "!80000010" plus carriage return gives "80000010", parsed as
                    // 0x80000010 before the bit fields are taken out.
                    res = UInt64.Parse(szReceive.Substring(1, szReceive.Length-2), System.Globalization.NumberStyles.HexNumber);
                    mqttHeartCounterBitField = res.CreateBitField<MqttHeartCounterBitField>();

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// One polling cycle runs on the UI thread, so the transactions block the form for their
        /// duration. The heart counter is read only after connection info succeeds, and a failure
        /// in either step marks the whole tick as failed.
        /// </summary>
        private void timerCloudDiagnosis_Tick(object sender, EventArgs e)
        {
            var pollErrorFlag = false;
            List<string> mqttInfoList = new List<string>();
            bool mqttInfoError = false;
            string mqttInfoStr = "";
            ConnectionErrorAlarmBitField connectionErrorAlarmBitField = new ConnectionErrorAlarmBitField();
            DateTime dt = DateTime.Now;
            // All rows share this millisecond timestamp format, which the export copies as it
            // stands.
            string szTime = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", dt);

            if (GetMqttConnectioninfo(m_adamUDP, ref mqttInfoError, ref connectionErrorAlarmBitField, ref mqttInfoStr))
            {
                // Each set bit in the mask adds one message, and the messages are joined with ", "
                // into a single row. A mask with no known bit set still records a row as "Unknown
                // Error."
                if (mqttInfoError)
                {
                    if (connectionErrorAlarmBitField.HostnameOrPort)
                    {
                        mqttInfoList.Add("Incorrect Hostname or Port, please check Host Ip and Port");
                    }
                    if (connectionErrorAlarmBitField.TlsEnableStatus)
                    {
                        mqttInfoList.Add("Incorrect TLS enable status, please Check whether the TLS option of the module is consistent with that of the broker");
                    }
                    if (connectionErrorAlarmBitField.ProtocolVersion)
                    {
                        mqttInfoList.Add("Unacceptable protocol version, please check whether the broker's MQTT version is v3.1.1");
                    }
                    if (connectionErrorAlarmBitField.ServerUnavailable)
                    {
                        mqttInfoList.Add("Server unavailable, please check whether the broker is normal");
                    }
                    if (connectionErrorAlarmBitField.UsernameOrPassword)
                    {
                        mqttInfoList.Add("Username Or Password error, please check username and password");
                    }
                    if (connectionErrorAlarmBitField.UserNotAuthorized)
                    {
                        mqttInfoList.Add("Incorrect User authorization, please check username and password, and whether the broker has authorized this module domain");
                    }
                    if (connectionErrorAlarmBitField.BrokerDisconnection)
                    {
                        mqttInfoList.Add("Broker disconnection, please check whether the broker is closed");
                    }
                    if (connectionErrorAlarmBitField.UnacceptableCipherSuites)
                    {
                        mqttInfoList.Add("Unacceptable cipher suites, please Check whether the cipher suites supported by the broker match the cipher suites supported by the module");
                    }
                    if (connectionErrorAlarmBitField.CertificateIncorrect)
                    {
                        mqttInfoList.Add("Certificate verification failed, please check if the server's certificate is correct.");
                    }
                    if (connectionErrorAlarmBitField.CertificateNotEffective)
                    {
                        mqttInfoList.Add("Certificate is not yet effective, please check whether the certificate date is valid or whether the SNTP time is correct.");
                    }
                    if (connectionErrorAlarmBitField.CertificateExpired)
                    {
                        mqttInfoList.Add("Certificate has expired, please check whether the certificate date has expired or whether the SNTP time is correct.");
                    }
                    if (connectionErrorAlarmBitField.TwoWayCertificateVerifyFailed)
                    {
                        mqttInfoList.Add("Two-way certificate verify failed, please check whether the Device Certificate deployment is correct.");
                    }
                    if (connectionErrorAlarmBitField.UndefinedTlsConnectionFailure)
                    {
                        mqttInfoList.Add("Undefined TLS connection failure, please check whether each certificate has been deployed correctly.");
                    }

                    if (mqttInfoList.Count != 0)
                    {
                        // The index is the row count before the add, so rows are numbered from 0.
                        dvgMqttDiagInfo.Rows.Add(new Object[] { dvgMqttDiagInfo.Rows.Count.ToString(), szTime, "Error:" + String.Join(", ", mqttInfoList.ToArray()) });
                    }

                    else
                    {
                        dvgMqttDiagInfo.Rows.Add(new Object[] { dvgMqttDiagInfo.Rows.Count.ToString(), szTime, "Unknown Error." });
                    }
                }
                else
                {
                    dvgMqttDiagInfo.Rows.Add(new Object[] { dvgMqttDiagInfo.Rows.Count.ToString(), szTime, mqttInfoStr });
                }

            }
            else
            {
                pollErrorFlag = true;
            }

            if (!pollErrorFlag)
            {
                // Get mqtt heart counter diagnosis
                MqttHeartCounterBitField mqttHeartCounterBitField = new MqttHeartCounterBitField();
                if (GetMqttHeartCounter(m_adamUDP, ref mqttHeartCounterBitField))
                {
                    txtHeartCount.Text = mqttHeartCounterBitField.CounterValue.ToString();
                    var connstate = mqttHeartCounterBitField.ConnectionState;
                    string stateStr = "";
                    // Two bits allow only 0 to 3, so every value has a label; the empty default
                    // string would only show for a value outside that range.
                    switch(connstate)
                    {
                        case 0:
                            stateStr = "Disconnected";
                            break;
                        case 1:
                            stateStr = "Connecting";
                            break;
                        case 2:
                            stateStr = "Connected";
                            break;
                        case 3:
                            stateStr = "Reconnecting";
                            break;
                    }
                    txtConnState.Text = stateStr;
                }
                else
                {
                    pollErrorFlag = true;
                }
            }

            // A failed tick keeps the success count. On the sixth failure in a row the timer stops
            // and a message box appears; before that the box shows the running failure count.
            if (pollErrorFlag)
            {
                m_DiagnosisPollingErrorCount++;
                if (m_DiagnosisPollingErrorCount > 5)
                {
                    timerCloudDiagnosis.Enabled = false;
                    MessageBox.Show("Failed more then 5 times! Please check the physical connection.", "MQTT Diagnosis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                txtMqttDiagPollingCnt.Text = "Failed " + m_DiagnosisPollingErrorCount.ToString() + " times";
                return;

            }

            // Success both advances the displayed count and clears the failure streak.
            m_DiagnosisPollingCount++;
            txtMqttDiagPollingCnt.Text = m_DiagnosisPollingCount.ToString() + " times";
            m_DiagnosisPollingErrorCount = 0;

        }

        private void FormCloudDiagnosis_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the timer so no tick can fire against the socket or the controls while the
            // form closes.
            timerCloudDiagnosis.Enabled = false;
        }


        /// <summary>
        /// Decodes the 32-bit mask returned with the error flag; each listed property is a one-bit
        /// flag checked by the tick handler to pick its message.
        /// </summary>
        [BitFieldNumberOfBits(32)]
        public struct ConnectionErrorAlarmBitField : IBitField
        {
            [BitFieldInfo(0, 1)]
            public Boolean HostnameOrPort { get; set; }

            [BitFieldInfo(1, 1)]
            public Boolean TlsEnableStatus { get; set; }

            [BitFieldInfo(2, 1)]
            public Boolean ProtocolVersion { get; set; }

            [BitFieldInfo(3, 1)]
            public Boolean ServerUnavailable { get; set; }

            [BitFieldInfo(4, 1)]
            public Boolean UsernameOrPassword { get; set; }

            [BitFieldInfo(5, 1)]
            public Boolean UserNotAuthorized { get; set; }

            [BitFieldInfo(6, 1)]
            public Boolean BrokerDisconnection { get; set; }

            [BitFieldInfo(7, 1)]
            public Boolean UnacceptableCipherSuites { get; set; }

            [BitFieldInfo(8, 1)]
            public Boolean CertificateIncorrect { get; set; }

            [BitFieldInfo(9, 1)]
            public Boolean CertificateNotEffective { get; set; }

            [BitFieldInfo(10, 1)]
            public Boolean CertificateExpired { get; set; }

            [BitFieldInfo(11, 1)]
            public Boolean TwoWayCertificateVerifyFailed { get; set; }

            [BitFieldInfo(12, 1)]
            public Boolean UndefinedTlsConnectionFailure { get; set; }

            [BitFieldInfo(11, 24)]
            public UInt32 Reserved { get; set; }
        }


        /// <summary>
        /// Decodes the heart-counter reply: the 30-bit counter shown in the heart-count box, and a
        /// 2-bit state that the tick handler maps to Disconnected, Connecting, Connected or
        /// Reconnecting for values 0 to 3.
        /// </summary>
        [BitFieldNumberOfBits(32)]
        public struct MqttHeartCounterBitField : IBitField
        {
            [BitFieldInfo(0, 30)]
            public UInt32 CounterValue { get; set; }

            [BitFieldInfo(30, 2)]
            public byte ConnectionState { get; set; }
        }
    }
}
