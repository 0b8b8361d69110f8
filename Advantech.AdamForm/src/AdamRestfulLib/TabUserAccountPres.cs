/*
 * Shows the device's user accounts in the view and runs create, delete, update and logout through
 * ExecuteApiSafe, using the session that SessionManager holds for MacAddress. The constructor
 * subscribes to the view's button and selection events. Each handler checks the session or the
 * selection, shows dialogs, calls the account API, and then reports through the third status-strip
 * item or a message box. After a create or an ordinary delete, RefreshUserAccount reloads the
 * grid. When the logged-in user deletes their own account or completes the update dialog, the
 * presenter logs out and raises SubPageSwitchToLogoutState so the owner can reset.
 */
using Advantech.Adam;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Advantech.Common;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// User Account Tab Page Controller
    /// Responsible for handling business logic related to the user account TabPage
    /// </summary>
    internal class TabUserAccountPres : AdamPresenterBase
    {
        #region Events - 事件定義

        /// <summary>
        /// The MAC address tells the receiver which device's page is asking to fall back to the
        /// logged-out state.
        /// </summary>
        public delegate void EventHandler_SwitchToLogoutState(string macAddress);

        /// <summary>
        /// Raised only after a successful logout that follows a self-delete or an update. It is
        /// null-checked before invoking, so having no subscriber is allowed.
        /// </summary>
        public event EventHandler_SwitchToLogoutState SubPageSwitchToLogoutState;

        #endregion

        #region Fields - 欄位

        /// <summary>
        /// The view whose events are wired in InitializeView; every handler reads from and writes
        /// to it.
        /// </summary>
        private TabUserAccountView m_view;
        /// <summary>
        /// Status messages go to the item at index 2 of this strip, and only when the strip has
        /// more than two items.
        /// </summary>
        private StatusStrip        m_statusBarMain;

        #endregion

        #region Constructor - 建構函式

        /// <summary>
        /// Initializes a new instance of the TabUserAccountPres class.
        /// </summary>
        /// <param name="tabUserAccountView">The user account view.</param>
        public TabUserAccountPres(
            TabUserAccountView tabUserAccountView,
            ref StatusStrip    statusStripMain,
            DeviceSessionManager sessionManager,
            string macAddress)
        {
            // Called first because InitializeView ends in UpdateButtonStates, which looks up the
            // session through SessionManager and MacAddress.
            Initialize(sessionManager, macAddress);

            m_view          = tabUserAccountView;
            // Only the strip reference is stored, so reassigning the caller's ref variable after
            // construction does not affect this presenter.
            m_statusBarMain = statusStripMain;

            // Wires the handlers and sets the initial button states from whatever session exists
            // now.
            InitializeView();
        }

        #endregion

        #region Initialization - 初始化

        /// <summary>
        /// Initializes the view event handlers.
        /// </summary>
        private void InitializeView()
        {
            // Each handler below runs on the UI thread when the view raises the matching event.
            m_view.CreateAccountClicked   += OnCreateAccountClicked;
            m_view.DeleteAccountClicked   += OnDeleteAccountClicked;
            m_view.UpdateAccountClicked   += OnUpdateAccountClicked;
            m_view.AccountSelectionChanged += OnAccountSelectionChanged;
            m_view.LogoutButtonClicked += OnLogoutButtonClicked;

            // Initialize view state
            UpdateButtonStates(string.Empty);
        }

        /// <summary>
        /// Calls the logout API first and resets the UI only if it succeeds. The session is
        /// disposed last, so UpdateButtonStates still reads it while undisposed.
        /// </summary>
        private void OnLogoutButtonClicked(object sender, EventArgs e)
        {
            try
            {
                var session = this.SessionManager.GetSession(this.MacAddress);
                // First logout API, then reset UI state
                if (session != null && session.IsValid)
                {
                    // The lambda returns the integer logout code as the result data.
                    var logoutResult = this.ExecuteApiSafe(client =>
                    {
                        client.UserAccount.Logout(true, out int result);
                        return result;
                    });

                    // An expired session ends the handler without a status message of its own.
                    if (logoutResult.IsSessionExpired) return;

                    // A failed call leaves the grid and the session untouched.
                    if (!logoutResult.Success)
                    {
                        this.UpdateStatusMessage("Failed to log out. The connection has been lost.", true);
                        return;
                    }

                    this.UpdateStatusMessage("Successfully logged out.", false);

                    // Clear UI after successful API call
                    this.m_view.ClearAccounts();
                    // The grid was just cleared, so hasSelection is false and Delete and Update
                    // turn off. Create follows the session's current level.
                    UpdateButtonStates(string.Empty);

                    // Disposed only after the API call and the UI reset have succeeded.
                    session.Dispose();
                }
                else
                {
                    // A null session and an invalid session take this branch alike.
                    this.UpdateStatusMessage("Not logged in.", true);
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported in the status bar instead of being thrown to the
                // WinForms event loop.
                UpdateStatusMessage($"Error during logout: {ex.Message}", true);
            }
        }

        #endregion

        #region Public Methods - 公開方法

        /// <summary>
        /// Refreshes the user account list display.
        /// </summary>
        public void RefreshUserAccount()
        {
            // Reloads the grid from the device. It is also called after a create or delete so the
            // list matches the device.
            try
            {
                // Clear previous status
                var item = this.m_statusBarMain;
                // A null strip or null Items makes the lifted comparison false. For example, a
                // strip with three items has item 2 cleared, while a strip with two items is left
                // alone.
                if (item?.Items?.Count > 2)
                {
                    item.Items[2].Text = string.Empty;
                }

                // Get session for current MAC Address
                var session = SessionManager.GetSession(MacAddress);
                // Without a valid session, every control is disabled, including Logout, until a
                // later refresh or state change re-enables them.
                if (session == null || !session.IsValid)
                {
                    UpdateStatusMessage("Please login first to access user account management.", true);
                    m_view.SetAllControlsEnabled(false);
                    return;
                }

                // Execute API with automatic session validation and error handling
                var result = this.ExecuteApiSafe(client =>
                {
                    // The cast gives the lambda a List<AccountLevel> return type, so null can
                    // stand for a failed GetAccountList.
                    if (!client.UserAccount.GetAccountList(out List<AccountLevel> accountLevels))
                        return (List<AccountLevel>)null;
                    return accountLevels;
                });

                // An expired session returns without touching the grid.
                if (result.IsSessionExpired) return;

                if (result.Success)
                {
                    var accountLevels = result.Data;
                    // Flattens the per-level groups into one row per account, sorted by user name.
                    var accountRows = ConvertToAccountRows(accountLevels);
                    // SetAccounts replaces all rows and selects the first one. That selection can
                    // raise the view's selection event, which re-runs UpdateButtonStates.
                    m_view.SetAccounts(accountRows);
                    // For example, two levels holding 2 and 3 accounts give the message
                    // "Successfully loaded 5 user accounts."
                    UpdateStatusMessage($"Successfully loaded {accountRows.Count} user accounts.", false);

                    // Check current user permission
                    if (session.LevelType == AccountLevelType.Admin)
                    {
                        // Admin can create new users
                        m_view.CreateButtonEnabled = true;
                    }
                }
                else
                {
                    // The grid is cleared so it shows no stale rows from an earlier load.
                    UpdateStatusMessage("Failed to retrieve user account list.", true);
                    m_view.ClearAccounts();
                }
            }
            catch (Exception ex)
            {
                UpdateStatusMessage($"Error refreshing user accounts: {ex.Message}", true);
                // Disabling everything after an exception blocks further actions until the next
                // successful refresh.
                m_view.SetAllControlsEnabled(false);
            }
        }

        #endregion

        #region Event Handlers - 事件處理

        /// <summary>
        /// Handles the create account button click event.
        /// </summary>
        private void OnCreateAccountClicked(object sender, EventArgs e)
        {
            // Creates an account from the modal form's data. It refreshes and selects the new row
            // on success, and shows a message box in every other case.
            try
            {
                using (var createForm = new FormCreateAccount())
                {
                    // Cancelling the form ends the handler with no API call.
                    if (createForm.ShowDialog() == DialogResult.OK)
                    {
                        var accountData = createForm.GetAccountData();
                        // The duplicate check compares only against the rows currently in the
                        // grid, before any request is sent.
                        if (m_view.IsUsernameExists(accountData.Username))
                        {
                            m_view.ShowMessage($"User '{accountData.Username}' already exists.", "Warning", MessageBoxIcon.Warning);
                            return;
                        }
                        // Turns the level text from the form into the numeric code that
                        // CreateAccount expects.
                        var level = AccountLevel.GetLevelCode(accountData.Level);

                        // Execute create action with automatic session validation
                        var result = this.ExecuteApiSafe(client =>
                        {
                            // If CreateAccount returns false, the result is mapped to
                            // AUTH_UNKNOWN_CODE, so the failure branch below reports it through
                            // GetDescription.
                            if (!client.UserAccount.CreateAccount((int)level, accountData.Username, accountData.Password, accountData.ConfirmPassword, out AuthStatus _result))
                                return AuthStatus.AUTH_UNKNOWN_CODE;
                            return _result;
                        });

                        if (result.IsSessionExpired) return;

                        if (result.Success)
                        {
                            var _result = result.Data;
                            // Only AUTH_CREATED_SUCCESS counts as created; any other status is
                            // described to the user as an error.
                            if (_result == AuthStatus.AUTH_CREATED_SUCCESS)
                            {
                                m_view.ShowMessage($"Account '{accountData.Username}' created successfully.", "Information", MessageBoxIcon.Information);
                                // The refresh must run before SelectAccount so the new row exists.
                                // Otherwise the refresh's own selection of the first row would be
                                // the one left selected.
                                RefreshUserAccount();
                                m_view.SelectAccount(accountData.Username);
                            }
                            else
                            {
                                // Turns the returned status into readable text for the error
                                // dialog.
                                var message = UtClass.GetDescription(_result);
                                m_view.ShowMessage($"Failed to create account '{accountData.Username}'. {message}", "Error", MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            // Reached when ExecuteApiSafe reports no success for the call itself,
                            // as opposed to a non-success AuthStatus.
                            m_view.ShowMessage($"Failed to create account '{accountData.Username}'. Communication error.", "Error", MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error goes to both the status bar and a message box.
                UpdateStatusMessage($"Error creating account: {ex.Message}", true);
                m_view.ShowMessage($"Error creating account: {ex.Message}", "Error", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the delete account button click event.
        /// </summary>
        private void OnDeleteAccountClicked(object sender, EventArgs e)
        {
            try
            {
                // SelectedAccount builds a fresh AccountRowData from the selected row's cells, or
                // returns null when no row is selected.
                var selectedAccount = m_view.SelectedAccount;
                if (selectedAccount == null)
                {
                    m_view.ShowMessage("Please select an account to delete.", "Warning", MessageBoxIcon.Warning);
                    return;
                }

                // Confirmation comes before the password dialog, so answering No skips the
                // password prompt.
                if (!m_view.ShowConfirmation(
                    $"Are you sure you want to delete account '{selectedAccount.Username}'?\n\nThis action cannot be undone.",
                    "Confirm Delete"))
                {
                    return;
                }

                // The password entered here is sent with the user name to DeleteAccount.
                using (var deleteForm = new FormDeleteAccount(selectedAccount.Username))
                {
                    if (deleteForm.ShowDialog() == DialogResult.OK)
                    {
                        string password = deleteForm.GetPassword();

                        // Execute delete action with automatic session validation
                        var result = this.ExecuteApiSafe(client =>
                        {
                            // A false return maps to AUTH_UNKNOWN_CODE, the same way as in the
                            // create handler.
                            if (!client.UserAccount.DeleteAccount(selectedAccount.Username, password, out AuthStatus _result))
                                return AuthStatus.AUTH_UNKNOWN_CODE;
                            return _result;
                        });

                        if (result.IsSessionExpired) return;

                        if (result.Success)
                        {
                            var _result = result.Data;
                            // Only AUTH_DELETE_SUCCESS leads to the self-delete check and the
                            // refresh.
                            if (_result == AuthStatus.AUTH_DELETE_SUCCESS)
                            {
                                // 檢查是否刪除當前登入用戶
                                bool isSelfDelete = false;
                                // The session is looked up again to compare its logged-in user
                                // name with the deleted account.
                                var session = this.SessionManager.GetSession(this.MacAddress);
                                {
                                    var sessionUser = session.RestfulClient.UserName;
                                    // For example, being logged in as "operator" and deleting
                                    // "operator" sets isSelfDelete to true; deleting "guest"
                                    // leaves it false.
                                    isSelfDelete = (sessionUser == selectedAccount.Username);
                                }

                                if (isSelfDelete)
                                {
                                    // The user is told about the coming logout before the logout
                                    // call is made.
                                    this.m_view.ShowMessage($"Account '{selectedAccount.Username}' deleted successfully. You will be logged out.", "Information", MessageBoxIcon.Information);

                                    // 執行等同 Logout 按鈕的清理邏輯
                                    var logoutResult = ExecuteApiSafe(client =>
                                    {
                                        // This passes false as the first Logout argument, where
                                        // the Logout button passes true.
                                        client.UserAccount.Logout(false, out int logoutCode);
                                        return logoutCode;
                                    });

                                    if (logoutResult.IsSessionExpired) return;

                                    // On success, the owner is notified instead of the grid being
                                    // refreshed, since the deleted account's session is no longer
                                    // usable here.
                                    if (logoutResult.Success)
                                    {
                                        // 觸發狀態回退事件，通知主表單
                                        this.SubPageSwitchToLogoutState?.Invoke(this.MacAddress);
                                    }
                                    else
                                    {
                                        // 清理失敗的極端情況
                                        this.UpdateStatusMessage("Failed to log out after account deletion. The connection has been lost.", true);
                                        // The grid is left as it was when the follow-up logout
                                        // fails.
                                        return;
                                    }
                                }
                                else
                                {
                                    this.m_view.ShowMessage($"Account '{selectedAccount.Username}' deleted successfully.", "Information", MessageBoxIcon.Information);
                                    // Reloads the list so the deleted row disappears and the first
                                    // remaining row is selected.
                                    this.RefreshUserAccount();
                                }
                            }
                            else
                            {
                                // Describes the non-success AuthStatus in the error dialog.
                                var message = UtClass.GetDescription(_result);
                                m_view.ShowMessage($"Failed to delete account '{selectedAccount.Username}'. {message}", "Error", MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            // Reached when the call itself did not succeed, as opposed to the
                            // device refusing the delete.
                            m_view.ShowMessage($"Failed to delete account '{selectedAccount.Username}'. Communication error.", "Error", MessageBoxIcon.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateStatusMessage($"Error deleting account: {ex.Message}", true);
                m_view.ShowMessage($"Error deleting account: {ex.Message}", "Error", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the update account button click event.
        /// </summary>
        private void OnUpdateAccountClicked(object sender, EventArgs e)
        {
            try
            {
                // The update needs a selected row. UpdateButtonStates enables Update only when
                // that row is the logged-in user.
                var selectedAccount = m_view.SelectedAccount;
                if (selectedAccount == null)
                {
                    m_view.ShowMessage("Please select an account to update.", "Warning", MessageBoxIcon.Warning);
                    return;
                }

                var oldUsername = selectedAccount.Username;
                // The session's RestfulClient is passed to FormUpdateAccount below.
                var session = SessionManager.GetSession(MacAddress);

                // Show update form
                using (var updateForm = new FormUpdateAccount(oldUsername, string.Empty, false, true, session.RestfulClient))
                {
                    // After the form closes with OK, the presenter logs out and asks the owner to
                    // switch to the logged-out state, so the next action needs a fresh login.
                    if (updateForm.ShowDialog() == DialogResult.OK)
                    {
                        var sessionResult = this.ExecuteApiSafe(client =>
                        {
                            client.UserAccount.Logout(false, out int result);
                            return result;
                        });

                        if (sessionResult.IsSessionExpired) return;

                        // A failed logout raises no event and shows no message.
                        if (sessionResult.Success)
                            this.SubPageSwitchToLogoutState?.Invoke(this.MacAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                UpdateStatusMessage($"Error updating account: {ex.Message}", true);
                m_view.ShowMessage($"Error updating account: {ex.Message}", "Error", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the account selection changed event.
        /// </summary>
        private void OnAccountSelectionChanged(object sender, string userName)
        {
            // Button states are recomputed on every row selection change, using the selected row's
            // user name.
            UpdateButtonStates(userName);
        }

        #endregion

        #region Private Methods - 私有方法

        /// <summary>
        /// Converts AccountLevel objects to AccountRowData objects.
        /// </summary>
        private List<AccountRowData> ConvertToAccountRows(List<AccountLevel> accountLevels)
        {
            // Collects rows across all levels before sorting.
            var result = new List<AccountRowData>();

            foreach (var accountLevel in accountLevels)
            {
                // Each account takes the Level of its enclosing group. For example, groups
                // admin[root] and user[zed, amy] give the rows amy, root, zed after sorting.
                foreach (var account in accountLevel.Accounts)
                {
                    result.Add(new AccountRowData
                    {
                        Username = account.UserName,
                        Level = accountLevel.Level,
                        ExpiryDate = account.ExpiryDate
                    });
                }
            }

            // Sort by username for consistent display
            return result.OrderBy(a => a.Username).ToList();
        }

        /// <summary>
        /// Updates the enabled state of buttons based on current selection and user permissions.
        /// </summary>
        private void UpdateButtonStates(string selectedUserName)
        {
            // hasSelection comes from the grid itself, while the comparison below uses the name
            // passed in.
            bool hasSelection = m_view.SelectedAccount != null;

            var session = this.SessionManager.GetSession(this.MacAddress);
            bool isLoggedIn = session != null && session.IsValid;
            // Falls back to Unknown with no session, which keeps Create and the admin part of
            // Delete off.
            AccountLevelType currentLevel = session?.LevelType ?? AccountLevelType.Unknown;
            // An empty user name with no session; isLoggedIn is false then anyway.
            var currentUser = session != null ? session.RestfulClient.UserName : string.Empty;

            // Only admins may create accounts.
            m_view.CreateButtonEnabled = isLoggedIn && (currentLevel == AccountLevelType.Admin);
            // Delete is allowed on your own account or, for an admin, any account. For example,
            // user bob selecting alice gets false, and admin root selecting bob gets true.
            m_view.DeleteButtonEnabled = isLoggedIn && hasSelection && (currentUser == selectedUserName || currentLevel == AccountLevelType.Admin);
            // Update is allowed only on your own account, even for an admin. For example, root
            // selecting bob gets false, and root selecting root gets true.
            m_view.UpdateButtonEnabled = isLoggedIn && hasSelection && (currentUser == selectedUserName);
        }

        /// <summary>
        /// Updates the status bar with a message.
        /// </summary>
        private void UpdateStatusMessage(string message, bool isError)
        {
            // Status updates must never throw into a handler, so the whole body is guarded.
            try
            {
                var item = this.m_statusBarMain;
                if (item?.Items?.Count > 2)
                {
                    // Index 2 is the message slot: red for errors, and the system text color
                    // otherwise.
                    item.Items[2].Text = message;
                    if (isError)
                        item.Items[2].ForeColor = Color.Red;
                    else
                        item.Items[2].ForeColor = SystemColors.ControlText;
                }
            }
            catch (Exception)
            {
                // Ignore status bar update errors to prevent UI crashes
            }
        }

        #endregion

        #region Disposal - 資源釋放

        /// <summary>
        /// Disposes resources allocated by the presenter.
        /// </summary>
        public void Dispose()
        {
            // Detaches the handlers added in InitializeView so the view stops calling into this
            // presenter.
            if (m_view != null)
            {
                m_view.CreateAccountClicked   -= OnCreateAccountClicked;
                m_view.DeleteAccountClicked   -= OnDeleteAccountClicked;
                m_view.UpdateAccountClicked   -= OnUpdateAccountClicked;
                m_view.AccountSelectionChanged -= OnAccountSelectionChanged;
            }
        }
        #endregion
    }
}
