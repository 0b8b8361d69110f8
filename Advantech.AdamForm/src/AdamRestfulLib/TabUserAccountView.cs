using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Create account data model
    /// </summary>
    public class CreateAccountData
    {
        /// <summary>
        /// Username for new account
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password for new account
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Confirm password for new account
        /// </summary>
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// A level name passed to AccountLevel.GetLevelCode. It defaults to "user".
        /// </summary>
        public string Level { get; set; }

        /// <summary>
        /// Initializes a new instance of the CreateAccountData class
        /// </summary>
        public CreateAccountData()
        {
            Username = string.Empty;
            Password = string.Empty;
            ConfirmPassword = string.Empty;
            Level = "user";
        }
    }

    /// <summary>
    /// Update account data model
    /// </summary>
    public class UpdateAccountData
    {
        /// <summary>
        /// New username for account
        /// </summary>
        public string NewUsername { get; set; }

        /// <summary>
        /// Current password for verification
        /// </summary>
        public string OldPassword { get; set; }

        /// <summary>
        /// New password for account
        /// </summary>
        public string NewPassword { get; set; }

        /// <summary>
        /// Confirm new password for account
        /// </summary>
        public string NewConfirmPassword { get; set; }

        /// <summary>
        /// Initializes a new instance of the UpdateAccountData class
        /// </summary>
        public UpdateAccountData()
        {
            NewUsername = string.Empty;
            OldPassword = string.Empty;
            NewPassword = string.Empty;
            NewConfirmPassword = string.Empty;
        }
    }

    /// <summary>
    /// User account management tab page view
    /// </summary>
    public class TabUserAccountView : UserControl
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn ColUserName;
        private DataGridViewTextBoxColumn ColLevel;
        private DataGridViewTextBoxColumn ColExpiredDate;
        private Button btnCreate;
        private Button btnDelete;
        private Button btnUpdate;
        private Button btnLogout;

        #endregion

        #region Events

        /// <summary>
        /// Gets or sets the create account button click event handler.
        /// </summary>
        public event EventHandler CreateAccountClicked;

        /// <summary>
        /// Gets or sets the delete account button click event handler.
        /// </summary>
        public event EventHandler DeleteAccountClicked;

        /// <summary>
        /// Gets or sets the update account button click event handler.
        /// </summary>
        public event EventHandler UpdateAccountClicked;

        /// <summary>
        /// Gets or sets the account selection changed event handler.
        /// </summary>
        public event EventHandler<string> AccountSelectionChanged;

        /// <summary>
        /// Gets or sets the logout button click event handler.
        /// </summary>
        public event EventHandler LogoutButtonClicked;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the Create button is enabled
        /// </summary>
        public bool CreateButtonEnabled
        {
            get { return this.btnCreate.Enabled; }
            set { this.btnCreate.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the Delete button is enabled
        /// </summary>
        public bool DeleteButtonEnabled
        {
            get { return this.btnDelete.Enabled; }
            set { this.btnDelete.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the Update button is enabled
        /// </summary>
        public bool UpdateButtonEnabled
        {
            get { return this.btnUpdate.Enabled; }
            set { this.btnUpdate.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the Logout button is enabled
        /// </summary>
        public bool LogoutButtonEnabled
        {
            get => this.btnLogout.Enabled;
            set => this.btnLogout.Enabled = value;
        }

        /// <summary>
        /// Gets or sets whether the DataGridView is enabled
        /// </summary>
        public bool DataGridViewEnabled
        {
            get { return this.dataGridView1.Enabled; }
            set { this.dataGridView1.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets whether the DataGridView is read-only
        /// </summary>
        public bool DataGridViewReadOnly
        {
            get { return this.dataGridView1.ReadOnly; }
            set { this.dataGridView1.ReadOnly = value; }
        }

        /// <summary>
        /// Gets the currently selected account data
        /// </summary>
        public AccountRowData SelectedAccount
        {
            get
            {
                // Returns a new copy on each call, or null when nothing is selected. Cells are
                // read by column Name, so column order does not matter here.
                if (this.dataGridView1.SelectedRows.Count > 0)
                {
                    var row = this.dataGridView1.SelectedRows[0];
                    return new AccountRowData
                    {
                        Username = row.Cells[this.ColUserName.Name]?.Value?.ToString() ?? string.Empty,
                        Level = row.Cells[this.ColLevel.Name]?.Value?.ToString() ?? string.Empty,
                        ExpiryDate = row.Cells[this.ColExpiredDate.Name]?.Value?.ToString() ?? string.Empty,
                    };
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the total number of accounts in the system
        /// </summary>
        public int AccountCount => this.dataGridView1.Rows.Count - (this.dataGridView1.NewRowIndex >= 0 ? 1 : 0);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TabUserAccountView class
        /// </summary>
        public TabUserAccountView()
        {
            // Controls must exist before handlers are attached and grid settings are applied.
            this.InitializeComponent();
            this.InitializeEventHandlers();
            this.InitializeDataGridView();
        }

        #endregion

        #region Initialization Methods

        /// <summary>
        /// Initializes event handlers for all controls
        /// </summary>
        private void InitializeEventHandlers()
        {
            this.btnCreate.Click += this.BtnCreate_Click;
            this.btnDelete.Click += this.BtnDelete_Click;
            this.btnUpdate.Click += this.BtnUpdate_Click;
            this.dataGridView1.SelectionChanged += this.DataGridView1_SelectionChanged;
            this.btnLogout.Click += this.BtnLogout_Click;
        }

        /// <summary>
        /// Initializes the DataGridView settings
        /// </summary>
        private void InitializeDataGridView()
        {
            // Configure DataGridView properties
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Keeps SelectedRows to at most one row. SelectedAccount and the selection handler
            // read only index 0.
            this.dataGridView1.MultiSelect = false;

            // Set column headers and widths
            this.ColUserName.HeaderText = "User Name";
            this.ColLevel.HeaderText = "Level";
            this.ColExpiredDate.HeaderText = "Expired Date";

            // AutoSizeColumnsMode.Fill, set below, recomputes the widths from each column's
            // FillWeight.
            this.ColUserName.Width = 120;
            this.ColLevel.Width = 80;
            this.ColExpiredDate.Width = 150;

            // Auto-resize columns to fill available space
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Create button click event
        /// </summary>
        private void BtnCreate_Click(object sender, EventArgs e)
        {
            CreateAccountClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the Delete button click event
        /// </summary>
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            DeleteAccountClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the Update button click event
        /// </summary>
        private void BtnUpdate_Click(object sender, EventArgs e)
        {
            UpdateAccountClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the DataGridView selection changed event
        /// </summary>
        private void DataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // Nothing is raised when the selection becomes empty, so the presenter keeps its
            // previous button states.
            if (this.dataGridView1.SelectedRows.Count > 0)
            {
                // Index 0 depends on ColUserName being the first column added in
                // InitializeComponent.
                var selectedUserName = this.dataGridView1.SelectedRows[0].Cells[0].Value?.ToString();
                this.AccountSelectionChanged?.Invoke(this, selectedUserName);
            }
        }

        /// <summary>
        /// Handles the Logout button click event
        /// </summary>
        private void BtnLogout_Click(object sender, EventArgs e)
        {
            this.LogoutButtonClicked?.Invoke(this, e);
        }

        #endregion

        #region DataGridView Management Methods

        /// <summary>
        /// Removes all accounts from the DataGridView
        /// </summary>
        public void ClearAccounts()
        {
            this.dataGridView1.Rows.Clear();
        }

        /// <summary>
        /// Adds a new account row to the DataGridView
        /// </summary>
        /// <param name="username">Username to add</param>
        /// <param name="level">Account level to add</param>
        /// <param name="expiryDate">Expiry date to add</param>
        public void AddAccount(string username, string level, string expiryDate)
        {
            // Rows.Add() inserts a blank row ahead of the grid's placeholder new row. The cells
            // are then filled by column Name, with null stored as empty.
            int rowIndex = this.dataGridView1.Rows.Add();
            var row = this.dataGridView1.Rows[rowIndex];

            row.Cells[this.ColUserName.Name].Value = username ?? string.Empty;
            row.Cells[this.ColLevel.Name].Value = level ?? string.Empty;
            row.Cells[this.ColExpiredDate.Name].Value = expiryDate ?? string.Empty;
        }

        /// <summary>
        /// Sets the accounts in the DataGridView (replaces existing data)
        /// </summary>
        /// <param name="accounts">List of account data to set</param>
        public void SetAccounts(List<AccountRowData> accounts)
        {
            // Replaces all rows. A null list leaves the grid empty.
            this.ClearAccounts();

            if (accounts != null)
            {
                foreach (var account in accounts)
                {
                    AddAccount(account.Username, account.Level, account.ExpiryDate);
                }

                // Select the first account if any exist
                if (accounts.Count > 0)
                {
                    // Selecting a row raises SelectionChanged, which makes the presenter recompute
                    // its buttons.
                    this.SelectAccount(accounts[0].Username);
                }
            }
        }

        /// <summary>
        /// Updates an existing account in the DataGridView
        /// </summary>
        /// <param name="oldUsername">Current username to find</param>
        /// <param name="newUsername">New username</param>
        /// <param name="newLevel">New level</param>
        /// <param name="newExpiryDate">New expiry date</param>
        /// <returns>True if account was found and updated</returns>
        public bool UpdateAccount(string oldUsername, string newUsername, string newLevel, string newExpiryDate)
        {
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                // Only the first row whose user name matches exactly is changed.
                if (row.Cells[this.ColUserName.Name].Value?.ToString() == oldUsername)
                {
                    row.Cells[this.ColUserName.Name].Value = newUsername ?? string.Empty;
                    row.Cells[this.ColLevel.Name].Value = newLevel ?? string.Empty;
                    row.Cells[this.ColExpiredDate.Name].Value = newExpiryDate ?? string.Empty;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes an account from the DataGridView
        /// </summary>
        /// <param name="username">Username to remove</param>
        /// <returns>True if account was found and removed</returns>
        public bool RemoveAccount(string username)
        {
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                if (row.Cells[this.ColUserName.Name].Value?.ToString() == username)
                {
                    // Removing a row inside the foreach is fine here only because the method
                    // returns straight after.
                    this.dataGridView1.Rows.Remove(row);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if a username exists in the current account list
        /// </summary>
        /// <param name="username">Username to check</param>
        /// <returns>True if username exists</returns>
        public bool IsUsernameExists(string username)
        {
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                if (row.Cells[this.ColUserName.Name].Value?.ToString() == username)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects an account in the DataGridView by username
        /// </summary>
        /// <param name="username">Username to select</param>
        public void SelectAccount(string username)
        {
            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                if (row.Cells[this.ColUserName.Name].Value?.ToString() == username)
                {
                    // Clearing first leaves one selected row. Setting CurrentCell moves the
                    // current row and scrolls it into view. When no name matches, the selection is
                    // left as it was.
                    this.dataGridView1.ClearSelection();
                    row.Selected = true;
                    this.dataGridView1.CurrentCell = row.Cells[0];
                    break;
                }
            }
        }

        /// <summary>
        /// Gets all current account data from the DataGridView
        /// </summary>
        /// <returns>List of all account data</returns>
        public List<AccountRowData> GetAllAccounts()
        {
            var accounts = new List<AccountRowData>();

            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                // Skips the grid's placeholder row for user input.
                if (!row.IsNewRow)
                {
                    accounts.Add(new AccountRowData
                    {
                        Username = row.Cells[this.ColUserName.Name].Value?.ToString() ?? string.Empty,
                        Level = row.Cells[this.ColLevel.Name].Value?.ToString() ?? string.Empty,
                        ExpiryDate = row.Cells[this.ColExpiredDate.Name].Value?.ToString() ?? string.Empty
                    });
                }
            }

            return accounts;
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Enables or disables all controls
        /// </summary>
        /// <param name="enabled">Whether to enable or disable controls</param>
        public void SetAllControlsEnabled(bool enabled)
        {
            // Also disables the grid and the Logout button, not only the account buttons.
            this.CreateButtonEnabled = enabled;
            this.DeleteButtonEnabled = enabled;
            this.UpdateButtonEnabled = enabled;
            this.DataGridViewEnabled = enabled;
            this.LogoutButtonEnabled = enabled;
        }

        /// <summary>
        /// Refreshes the view display
        /// </summary>
        public void RefreshView()
        {
            this.dataGridView1.Refresh();

            // Re-evaluate button states based on current selection
            var hasSelection = this.dataGridView1.SelectedRows.Count > 0;
            // These are set from the selection alone, with no user or level check.
            this.DeleteButtonEnabled = hasSelection;
            this.UpdateButtonEnabled = hasSelection;
        }

        /// <summary>
        /// Shows a message to the user
        /// </summary>
        /// <param name="message">Message to show</param>
        /// <param name="title">Message box title</param>
        /// <param name="icon">Message box icon</param>
        public void ShowMessage(string message, string title = "Information", MessageBoxIcon icon = MessageBoxIcon.Information)
        {
            // Passing this as owner makes the box modal to the form that contains this control.
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Shows a confirmation dialog to the user
        /// </summary>
        /// <param name="message">Confirmation message</param>
        /// <param name="title">Dialog title</param>
        /// <returns>True if user confirmed, false otherwise</returns>
        public bool ShowConfirmation(string message, string title = "Confirmation")
        {
            var result = MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Only Yes counts as confirmation. Closing the box returns No.
            return result == DialogResult.Yes;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            dataGridView1 = new DataGridView();
            ColUserName = new DataGridViewTextBoxColumn();
            ColLevel = new DataGridViewTextBoxColumn();
            ColExpiredDate = new DataGridViewTextBoxColumn();
            btnCreate = new Button();
            btnDelete = new Button();
            btnUpdate = new Button();
            btnLogout = new Button();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // dataGridView1
            // 
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { ColUserName, ColLevel, ColExpiredDate });
            dataGridView1.Location = new System.Drawing.Point(3, 3);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowTemplate.Height = 24;
            dataGridView1.Size = new System.Drawing.Size(458, 211);
            dataGridView1.TabIndex = 0;
            // 
            // ColUserName
            // 
            ColUserName.HeaderText = "User Name";
            ColUserName.Name = "ColUserName";
            ColUserName.ReadOnly = true;
            // 
            // ColLevel
            // 
            ColLevel.HeaderText = "Level";
            ColLevel.Name = "ColLevel";
            ColLevel.ReadOnly = true;
            // 
            // ColExpiredDate
            // 
            ColExpiredDate.HeaderText = "Expired Date";
            ColExpiredDate.Name = "ColExpiredDate";
            ColExpiredDate.ReadOnly = true;
            // 
            // btnCreate
            // 
            btnCreate.Location = new System.Drawing.Point(222, 220);
            btnCreate.Name = "btnCreate";
            btnCreate.Size = new System.Drawing.Size(75, 23);
            btnCreate.TabIndex = 1;
            btnCreate.Text = "Create";
            btnCreate.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            btnDelete.Location = new System.Drawing.Point(303, 220);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(75, 23);
            btnDelete.TabIndex = 1;
            btnDelete.Text = "Delete";
            btnDelete.UseVisualStyleBackColor = true;
            // 
            // btnUpdate
            // 
            btnUpdate.Location = new System.Drawing.Point(384, 220);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new System.Drawing.Size(75, 23);
            btnUpdate.TabIndex = 1;
            btnUpdate.Text = "Update";
            btnUpdate.UseVisualStyleBackColor = true;
            // 
            // btnLogout
            // 
            btnLogout.Location = new System.Drawing.Point(3, 257);
            btnLogout.Name = "btnLogout";
            btnLogout.Size = new System.Drawing.Size(75, 23);
            btnLogout.TabIndex = 2;
            btnLogout.Text = "Logout";
            btnLogout.UseVisualStyleBackColor = true;
            // 
            // TabUserAccountView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btnLogout);
            Controls.Add(btnUpdate);
            Controls.Add(btnDelete);
            Controls.Add(btnCreate);
            Controls.Add(dataGridView1);
            Name = "TabUserAccountView";
            Size = new System.Drawing.Size(552, 303);
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Data row model for account information in DataGridView
    /// </summary>
    public class AccountRowData
    {
        /// <summary>
        /// Username of the account
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Access level of the account
        /// </summary>
        public string Level { get; set; }

        /// <summary>
        /// Kept as text and shown as received. It is not parsed.
        /// </summary>
        public string ExpiryDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the AccountRowData class
        /// </summary>
        public AccountRowData()
        {
            Username = string.Empty;
            Level = string.Empty;
            ExpiryDate = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the AccountRowData class with values
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="level">Access level</param>
        /// <param name="expiryDate">Expiry date</param>
        public AccountRowData(string username, string level, string expiryDate)
        {
            // Null arguments become empty strings, so grid cells and username comparisons never
            // see null from this constructor.
            Username = username ?? string.Empty;
            Level = level ?? string.Empty;
            ExpiryDate = expiryDate ?? string.Empty;
        }
    }
}
