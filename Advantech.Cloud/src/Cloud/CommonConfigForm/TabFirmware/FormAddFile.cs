/*
 * Collects a local configuration file's path, a name and a description, and exposes them through
 * FileName, Description and FilePath once Apply passes its checks. Browse fills the read-only path
 * box and proposes a cleaned, length-limited name. The key filter and Apply's checks then
 * constrain the name. The properties are written only by a successful Apply, just before the form
 * closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Advantech.Cloud.CommonConfigForm.TabFirmware
{
    public partial class FormAddFile : Form
    {
        private const string FileExtension = ".cfg";
        public string FileName { get; set; }
        public string Description { get; set; }
        public string FilePath { get; set; }
        private OpenFileDialog openFileDialog1;
        public FormAddFile()
        {
            InitializeComponent();
            // FileName starts as "" rather than null, so a caller reading it after the form closes
            // without a successful Apply gets an empty string. Description and FilePath stay null
            // in that case.
            FileName = "";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            string filter = "Configuration files (*.cfg)|*.cfg";
            int maxFileNameLength = 16;

            openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = filter;
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                txtFilePath.Text = openFileDialog1.FileName;
                string fileName = System.IO.Path.GetFileName(openFileDialog1.FileName);

                // Remove unwanted characters
                fileName = new string(fileName.Where(c => char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '-').ToArray());

                // Names of up to 16 characters pass unchanged. A name of 17 to 20 characters is
                // kept only if it already ends in ".cfg". Otherwise it is cut to 16 characters and
                // ".cfg" is appended, giving 20. For example, "my_long_configuration.cfg" (25)
                // becomes "my_long_configur.cfg".
                if (fileName.Length > maxFileNameLength)
                {
                    if (fileName.Length > (maxFileNameLength+4) || !fileName.EndsWith(FileExtension))
                    {
                        fileName = fileName.Substring(0, maxFileNameLength);
                        fileName += FileExtension;
                        MessageBox.Show("The file name is too long, it will be truncated to 20 characters.", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                txtFileName.Text = fileName;
            }
        }

        private void txtFileName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This only blocks typed characters; the Browse name is cleaned by the filter above
            // instead.
            if ("!@#$%^&*()+=[]{}|;:'\",<>?/~`".Contains(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // The path box is read-only and filled only by Browse, so this check also ensures
            // a file was chosen before FilePath reads it.
            if (string.IsNullOrEmpty(txtFilePath.Text))
            {
                MessageBox.Show("Please select a file first.", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (string.IsNullOrEmpty(txtFileName.Text))
            {
                MessageBox.Show("Please enter a file name.", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // EndsWith here is case-sensitive, so a browsed "SETUP.CFG" kept unchanged is
            // rejected.
            if (!txtFileName.Text.EndsWith(FileExtension))
            {
                MessageBox.Show($"The file extension of the file name is not correct. It should be {FileExtension}", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            int descirptionMinLength = 5;
            // Every character counts toward the minimum, including spaces and line breaks.
            if (txbDescription.Text.Length < descirptionMinLength)
            {
                MessageBox.Show($"Description must be at least {descirptionMinLength} characters long.", "Infomation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            this.FileName = txtFileName.Text;
            this.Description = txbDescription.Text;
            this.FilePath = txtFilePath.Text;
            this.Close();
        }
    }
}
