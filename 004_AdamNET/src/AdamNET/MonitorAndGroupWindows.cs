using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Advantech.AdamForm;

namespace AdamNET
{
    /// <summary>Page that shows the data stream messages Ethernet modules send to this PC.</summary>
    public class FormDataStream : UdpMonitorForm
    {
        public FormDataStream(ref TreeView tree, ref ArrayList adamList, bool i_bMSOptionRun)
            : base("Data Stream", string.Empty, 5168)
        {
        }

        public FormDataStream(ref TreeView tree, ref DataSet dsUserDefined, bool i_bMSOptionRun)
            : base("Data Stream", string.Empty, 5168)
        {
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
            listViewDevice.SetBounds(12, 44, 620, 320);
            foreach (string column in new string[] { "Title", "Type", "Module", "Address", "Connection" })
                listViewDevice.Columns.Add(column, 120);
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

        /// <summary>Pings every Ethernet device of the group and shows the answer (or "-" for serial devices).</summary>
        public void DiagnoseConnection()
        {
            using (Ping ping = new Ping())
            {
                for (int i = 0; i < m_table.Rows.Count && i < listViewDevice.Items.Count; i++)
                {
                    string ip = IpOf(m_table.Rows[i]);
                    string result = "-";
                    if (ip.Length > 0)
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
