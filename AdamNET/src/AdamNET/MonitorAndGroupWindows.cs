using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;

namespace AdamNET
{
    /// <summary>
    /// Page that shows the values Ethernet modules stream to this PC (each module's stream page
    /// sets the hosts, the interval and the port), by module and channel. A message holds, for
    /// each kind of I/O the module has, a kind byte (0 DI, 1 DO, 2 AI, 3 AO), the channel count
    /// and each channel's 16-bit value (DI/DO 0 or 1, AI/AO the raw value), high byte first.
    /// </summary>
    public class FormDataStream : UdpMonitorForm
    {
        private static readonly string[] s_kinds = { "DI", "DO", "AI", "AO" };
        private readonly Hashtable m_modules = new Hashtable();
        private ListView listViewData;

        /// <summary>The modules found on Ethernet, named as the tree names them ("10.77.0.2-[6050]").</summary>
        public FormDataStream(ref TreeView tree, ref ArrayList adamList, bool i_bMSOptionRun)
            : this()
        {
            foreach (AdamInformation info in adamList)
            {
                string ip = new IPAddress(info.IP).ToString();
                m_modules[ip] = ip + "-[" + info.DeviceName + "]";
            }
        }

        /// <summary>The modules of the favourite group the selected node belongs to.</summary>
        public FormDataStream(ref TreeView tree, ref DataSet dsUserDefined, bool i_bMSOptionRun)
            : this()
        {
            foreach (DataRow row in dsUserDefined.Tables[tree.SelectedNode.Parent.Text].Rows)
                m_modules[row["IP"].ToString().Trim()] = row["Title"].ToString().Trim() + " (" + row["ModuleType"].ToString().Trim() + ")";
        }

        private FormDataStream()
            : base("Data Stream", string.Empty, 5168)
        {
            listViewData = new ListView();
            listViewData.View = View.Details;
            listViewData.GridLines = true;
            listViewData.FullRowSelect = true;
            listViewData.Bounds = txtLog.Bounds;
            listViewData.Anchor = txtLog.Anchor;
            listViewData.Columns.Add("Module", 200);
            listViewData.Columns.Add("Channel", 80);
            listViewData.Columns.Add("Value", 100);
            listViewData.Columns.Add("Time", 120);
            txtLog.Visible = false;
            Controls.Add(listViewData);
        }

        /// <summary>The values of one message by channel ("DI 0", 1); null when it is not whole.</summary>
        public static List<KeyValuePair<string, int>> ParseMessage(byte[] data)
        {
            List<KeyValuePair<string, int>> values = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < data.Length; )
            {
                if (data.Length < i + 2 || data[i] >= s_kinds.Length || data.Length < i + 2 + 2 * data[i + 1])
                    return null;
                for (int ch = 0; ch < data[i + 1]; ch++)
                    values.Add(new KeyValuePair<string, int>(s_kinds[data[i]] + " " + ch, (data[i + 2 + 2 * ch] << 8) | data[i + 3 + 2 * ch]));
                i += 2 + 2 * data[i + 1];
            }
            return values;
        }

        protected override void ShowMessage(DateTime time, IPEndPoint from, byte[] data)
        {
            List<KeyValuePair<string, int>> values = ParseMessage(data);
            if (values == null)
                return;
            string ip = from.Address.ToString();
            string module = m_modules.ContainsKey(ip) ? (string)m_modules[ip] : ip;
            listViewData.BeginUpdate();
            foreach (KeyValuePair<string, int> value in values)
            {
                string key = ip + " " + value.Key;
                ListViewItem item = listViewData.Items[key];
                if (item == null)
                {
                    item = listViewData.Items.Add(key, module, 0);
                    item.SubItems.Add(value.Key);
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                }
                item.SubItems[2].Text = value.Value.ToString();
                item.SubItems[3].Text = time.ToString("HH:mm:ss.fff");
            }
            listViewData.EndUpdate();
        }
    }

    /// <summary>Monitor of the peer-to-peer / event messages modules send to this PC.</summary>
    public class FormP2P_UdpEvent : UdpMonitorForm
    {
        public FormP2P_UdpEvent()
            : base("Monitor Peer-to-Peer / Event Data", string.Empty, 1025)
        {
        }
    }

    /// <summary>Monitor of the GCL I/O data messages modules send to this PC.</summary>
    public class FormGCL_IOMsg : UdpMonitorForm
    {
        public FormGCL_IOMsg()
            : base("Monitor GCL I/O Data Message", string.Empty, 5168)
        {
        }
    }

    /// <summary>
    /// Page of a favourite group: its devices (title, type, module, address) and, on
    /// DiagnoseConnection, whether each Ethernet device answers a ping.
    /// </summary>
    public class FormGroupInfo : Form
    {
        private readonly DataTable m_table;
        private ListView listViewDevice;

        public FormGroupInfo(ref DataTable table, ref TreeView tree)
        {
            m_table = table;
            BackColor = SystemColors.Control;
            Label title = new Label();
            title.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            title.SetBounds(12, 8, 600, 30);
            title.Text = table.TableName;
            listViewDevice = new ListView();
            listViewDevice.View = View.Details;
            listViewDevice.FullRowSelect = true;
            listViewDevice.GridLines = true;
            listViewDevice.SetBounds(12, 44, 700, 320);
            // the connection column holds the diagnosis' whole verdict ("Fail to connect correct module.")
            foreach (string column in new string[] { "Title", "Type", "Module", "Address", "Connection" })
                listViewDevice.Columns.Add(column, column == "Connection" ? 200 : 120);
            Controls.AddRange(new Control[] { title, listViewDevice });
            foreach (DataRow row in table.Rows)
            {
                string address = IpOf(row).Length > 0 ? IpOf(row) : "COM" + Cell(row, "ComPort") + " / " + Cell(row, "Address");
                listViewDevice.Items.Add(new ListViewItem(new string[] { Cell(row, "Title"), Cell(row, "AdamType"), Cell(row, "ModuleType"), address, "" }));
            }
        }

        private static string Cell(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column].ToString().Trim() : string.Empty;
        }

        /// <summary>The device's IP address; empty for a serial device, whose row keeps "0" there.</summary>
        private static string IpOf(DataRow row)
        {
            string ip = Cell(row, "IP");
            return ip == "0" ? string.Empty : ip;
        }

        /// <summary>Pings every Ethernet device of the group and asks every serial device on its port, and shows the answer.</summary>
        public void DiagnoseConnection()
        {
            using (Ping ping = new Ping())
            {
                for (int i = 0; i < m_table.Rows.Count && i < listViewDevice.Items.Count; i++)
                {
                    string ip = IpOf(m_table.Rows[i]);
                    string result;
                    if (ip.Length == 0)
                        result = DiagnoseSerial(m_table.Rows[i]);
                    else
                    {
                        try
                        {
                            PingReply reply = ping.Send(ip, 1000);
                            result = reply.Status == IPStatus.Success ? "OK (" + reply.RoundtripTime.ToString() + " ms)" : reply.Status.ToString();
                        }
                        catch (Exception ex)
                        {
                            result = ex.GetBaseException().Message;
                        }
                    }
                    listViewDevice.Items[i].SubItems[4].Text = result;
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Asks a serial device for its model with its row's port settings, as the main window's Diagnose
        /// does for one device: on Modbus its ID registers, otherwise its name without a checksum, then with one.
        /// </summary>
        private static string DiagnoseSerial(DataRow row)
        {
            int timeout, scanInterval, address = Convert.ToInt32(Cell(row, "Address"));
            Baudrate baudrate;
            Databits databits;
            Parity parity;
            Stopbits stopbits;
            FormMain.GetCOMsetting(out timeout, out scanInterval, out baudrate, out databits, out parity, out stopbits, row);
            AdamCom com = new AdamCom(Convert.ToInt32(Cell(row, "ComPort")));
            if (!com.OpenComPort())
                return "Fail to open COM port";
            try
            {
                com.SetComPortState(baudrate, databits, parity, stopbits, FlowControl.None);
                com.SetComPortTimeout(timeout, timeout, 0, timeout, 0);
                string name;
                if (Cell(row, "Protocol") == "MODBUS")
                {
                    byte[] regs;
                    com.Checksum = true;
                    if (Cell(row, "AdamType") == "Adam5000" ? com.Modbus(address).ReadHoldingRegs(10001, 2, out regs) : com.Modbus(address).ReadInputRegs(211, 2, out regs))
                    {
                        // a 4000 module's model letters follow in the next register, as Diagnose reads them
                        name = regs[0].ToString("X02") + regs[1].ToString("X02");
                        if (Cell(row, "AdamType") == "Adam4000" && regs[2] != 0)
                            name += Encoding.ASCII.GetString(regs, 2, regs[3] == 0 ? 1 : 2);
                        return Verdict(row, name, "5485", "500E");
                    }
                }
                else
                {
                    foreach (bool checksum in new[] { false, true })
                    {
                        com.Checksum = checksum;
                        if (com.Configuration(address).GetModuleName(out name))
                            return Verdict(row, name, "5000E", "5000");
                    }
                }
                return "No answer at address " + address.ToString("X02") + "h";
            }
            finally
            {
                com.CloseComPort();
            }
        }

        /// <summary>
        /// "OK (model)" when the model that answered is the row's, as the main window's Diagnose compares them:
        /// a 4000 row's module type, a 5000 row's model codes; else "Fail to connect correct module.".
        /// </summary>
        private static string Verdict(DataRow row, string model, params string[] adam5000)
        {
            string type = Cell(row, "AdamType");
            bool correct = type == "Adam4000" ? "Adam" + model == FormMain.Get4000ModuleType_Group(Cell(row, "ModuleType")).ToString()
                : type != "Adam5000" || Array.IndexOf(adam5000, model) >= 0;
            return correct ? "OK (" + model + ")" : "Fail to connect correct module.";
        }
    }

    /// <summary>
    /// Packs the files of a web page folder into one archive, ready to be uploaded to a
    /// module's web server.
    /// </summary>
    public class FormHtmlFilesPackager : Form
    {
        private TextBox txtFolder;
        private TextBox txtOutput;

        public FormHtmlFilesPackager()
        {
            Text = "HTML Files Packager";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 120);
            txtFolder = AddRow("Folder", 12, true);
            txtOutput = AddRow("Package", 44, false);
            Button btnPack = new Button();
            btnPack.SetBounds(376, 80, 90, 28);
            btnPack.Text = "Pack";
            btnPack.Click += delegate { Pack(); };
            Controls.Add(btnPack);
        }

        private TextBox AddRow(string label, int top, bool folder)
        {
            Label lbl = new Label();
            lbl.SetBounds(12, top + 3, 70, 20);
            lbl.Text = label;
            TextBox box = new TextBox();
            box.SetBounds(86, top, 290, 24);
            Button browse = new Button();
            browse.SetBounds(384, top - 1, 82, 26);
            browse.Text = "Browse...";
            browse.Click += delegate
            {
                if (folder)
                {
                    using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                        if (dlg.ShowDialog() == DialogResult.OK)
                            box.Text = dlg.SelectedPath;
                }
                else
                {
                    using (SaveFileDialog dlg = new SaveFileDialog())
                    {
                        dlg.Filter = "Package (*.zip)|*.zip";
                        if (dlg.ShowDialog() == DialogResult.OK)
                            box.Text = dlg.FileName;
                    }
                }
            };
            Controls.AddRange(new Control[] { lbl, box, browse });
            return box;
        }

        /// <summary>Writes every file below the folder into the package; false when the folder is missing or writing fails.</summary>
        public static bool PackFolder(string folder, string package)
        {
            if (!Directory.Exists(folder))
                return false;
            if (File.Exists(package))
                File.Delete(package);
            ZipFile.CreateFromDirectory(folder, package, CompressionLevel.Optimal, false);
            return true;
        }

        private void Pack()
        {
            try
            {
                if (PackFolder(txtFolder.Text.Trim(), txtOutput.Text.Trim()))
                    MessageBox.Show("Package created.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show("The folder does not exist.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
