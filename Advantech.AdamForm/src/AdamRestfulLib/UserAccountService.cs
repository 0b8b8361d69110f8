using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Cache;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Advantech.AdamForm.AdamRestfulLib
{ 
    /// <summary>
    /// Provides user account management service, allowing users to manage their own accounts,
    /// such as login, logout, change password, etc.
    /// </summary>
    public class UserAccountService
    {
        /// <summary>
        /// Shared with the other services built on the same client, so ClearCookies in Logout
        /// affects every request made through it.
        /// </summary>
        private IAdvHttpClient m_advHttpClient;
        private string m_urlPrefix;
        private string m_host;
        private bool m_isLogin;
        private string m_userName;

        /// <summary>
        /// Set only by Login and cleared by Logout; a device-side timeout does not change it.
        /// </summary>
        public bool IsLogin => m_isLogin;
        public string UserName => m_userName;
        /// <summary>
        /// Defaults to User, is reset to User by Logout, and changes on Login only when status is
        /// 1 or 2, so a status 0 login keeps the level held since the last logout.
        /// </summary>
        public AccountLevelType LevelType { get; set; } = AccountLevelType.User;

        public UserAccountService(IAdvHttpClient iadvHttpClient)
        {
            m_advHttpClient = iadvHttpClient;
        }

        public void Initialize(string host, string urlPrefix)
        {
            m_host = host;
            m_urlPrefix = urlPrefix;
        }

        /// <summary>
        /// Gets the login seed data from the device
        /// </summary>
        /// <param name="loginSeedData">The seed data returned by the device</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool GetLoginSeedData(out string loginSeedData)
        {
            loginSeedData = string.Empty;

            try
            {
                var response = m_advHttpClient.Get($"{m_urlPrefix}{m_host}/account/login");

                // A failed HTTP status or an empty body is treated the same as a response without
                // "seeddata".
                if (!response.IsSuccess || string.IsNullOrEmpty(response.Content))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(response.Content);

                    // The response contains "seeddata"
                    if (jsonObject["seeddata"] != null)
                    {
                        loginSeedData = jsonObject["seeddata"].ToString();
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Performs the login operation with the provided seed data and credentials
        /// </summary>
        /// <param name="seedData">The seed data obtained from GetLoginSeedData</param>
        /// <param name="userName">The username for login</param>
        /// <param name="password">The password for login</param>
        /// <param name="status">The login status (0, 1 or 2 on success)</param>
        /// <returns>True if the login operation was successful, false otherwise</returns>
        public bool Login(string seedData, string userName, string password, out int status)
        {
            // 17 is only the value left when no status could be parsed.
            status = 17;

            if (PostLoginRequest(seedData, userName, password, out status))
            {
                // Cleared before the status check so a rejected attempt also drops a previous
                // logged-in flag.
                m_isLogin = false;
                if (status == 0 ||
                    status == 1 ||
                    status == 2)
                {
                    m_isLogin = true;
                    m_userName = userName;

                    // Update the account level based on the account list
                    if (status != 0)
                        UpdateAccountLevel();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the login request with the credentials
        /// </summary>
        /// <param name="seedData">The seed data obtained from GetLoginSeedData</param>
        /// <param name="userName">The username</param>
        /// <param name="password">The password</param>
        /// <param name="status">The login status</param>
        /// <returns>True if request was successful, false otherwise</returns>
        private bool PostLoginRequest(string seedData, string userName, string password, out int status)
        {
            status = 17;

            try
            {
                string body = new JObject
                {
                    ["seeddata"] = seedData,
                    ["UN"] = userName,
                    ["PW"] = password
                }.ToString();

                var response = m_advHttpClient.Post($"{m_urlPrefix}{m_host}/account/login", body);

                if (!response.IsSuccess || string.IsNullOrEmpty(response.Content))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(response.Content);

                    if (jsonObject["status"] != null)
                    {
                        string strStatus = jsonObject["status"].ToString();
                        // The device may send status as hex text or decimal text; for example
                        // "0x1A" gives 26 and "26" also gives 26.
                        if (strStatus.StartsWith("0x"))
                            status = Convert.ToInt32(strStatus, 16);
                        else
                            status = Convert.ToInt32(strStatus);

                        // Parse errors from a malformed status string are caught by the inner
                        // handler and return false with status still 17.
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Update account level by checking the current user in the account list
        /// </summary>
        private void UpdateAccountLevel()
        {
            string level = "Unknown";
            if (GetAccountList(out List<AccountLevel> levels))
            {
                foreach (var lvl in levels)
                {
                    foreach (var account in lvl.Accounts)
                    {
                        if (account.UserName == m_userName)
                        {
                            level = lvl.Level;
                            break;
                        }
                    }
                }
            }

            LevelType = AccountLevel.GetLevelCode(level);
        }

        /// <summary>
        /// Performs the logout operation on the adam module.
        /// </summary>
        /// <param name="sendLogOutCmd">Determines whether to send a logout command.</param>
        /// <param name="status">The log out status</param>
        public void Logout(bool sendLogOutCmd, out int status)
        {
            status = 17;

            // The last HTTP status is checked before anything is sent; after a 500 no logout
            // request goes out, but local state is still reset.
            HttpStatusCode statusCode = m_advHttpClient.LastStatusCode;

            if (sendLogOutCmd && statusCode != HttpStatusCode.InternalServerError)
                PostLogoutRequest(out status);

            // Cookies and the login flag are cleared even when the logout request fails or is
            // skipped, so the client is always logged out locally.
            m_advHttpClient.ClearCookies();
            m_isLogin = false;
            m_userName = string.Empty;
            LevelType = AccountLevelType.User;
        }

        /// <summary>
        /// Performs the logout operation on the adam module server.
        /// </summary>
        /// <param name="status">The log out status</param>
        public bool PostLogoutRequest(out int status)
        {
            status = 17;

            try
            {
                var response = m_advHttpClient.Get($"{m_urlPrefix}{m_host}/account/logout");

                if (!response.IsSuccess || string.IsNullOrEmpty(response.Content))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(response.Content);

                    if (jsonObject["status"] != null)
                    {
                        string strStatus = jsonObject["status"].ToString();
                        if (strStatus.StartsWith("0x"))
                            status = Convert.ToInt32(strStatus, 16);
                        else
                            status = Convert.ToInt32(strStatus);

                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Update the current account information.
        /// </summary>
        /// <param name="status">the update status result</param>
        public bool UpdateAccount(string oldUserName, string newUserName, string oldPassword, string newPassword, string newConformPassword, out int status)
        {
            status = 17;

            try
            {
                string body = new JObject
                {
                    ["UN"] = oldUserName,
                    ["PW"] = oldPassword,
                    ["New_UN"] = newUserName,
                    ["New_PW"] = newPassword,
                    ["Re_PW"] = newConformPassword
                }.ToString();

                // Only the body is checked here, not IsSuccess, so any non-empty error body that
                // holds a "status" field is still parsed.
                string strResult = m_advHttpClient.Post($"{m_urlPrefix}{m_host}/account/update", body).Content;

                if (string.IsNullOrEmpty(strResult))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(strResult);


                    if (jsonObject["status"] != null)
                    {
                        string strStatus = jsonObject["status"].ToString();
                        if (strStatus.StartsWith("0x"))
                            status = Convert.ToInt32(strStatus, 16);
                        else
                            status = Convert.ToInt32(strStatus);

                        return true;
                    }
                }
                catch (Exception)
                {
                
                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Create a new account
        /// </summary>
        /// <param name="level">index number of the account level.</param>
        /// <param name="status">the create status result</param>
        public bool CreateAccount(int level, string newUsername, string newPassword, string newConformPassword, out AuthStatus status)
        {
            status = AuthStatus.AUTH_UNKNOWN_CODE;

            try
            {
                string body = new JObject
                {
                    ["Level"] = level,
                    ["New_UN"] = newUsername,
                    ["New_PW"] = newPassword,
                    ["Re_PW"] = newConformPassword
                }.ToString();

                string strResult = m_advHttpClient.Post($"{m_urlPrefix}{m_host}/account/create", body).Content;

                if (string.IsNullOrEmpty(strResult))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(strResult);

                    if (jsonObject["status"] != null)
                    {
                        string strStatus = jsonObject["status"].ToString();
                        if (strStatus.StartsWith("0x"))
                            status = (AuthStatus)Convert.ToInt32(strStatus, 16);
                        else
                            status = (AuthStatus)Convert.ToInt32(strStatus);

                        return true;
                    }
                }
                catch (Exception)
                {

                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Delete an account by username and password
        /// </summary>
        /// <param name="status">the delete status result</param>
        public bool DeleteAccount(string username, string password, out AuthStatus status)
        {
            status = AuthStatus.AUTH_UNKNOWN_CODE;

            try
            {
                string body = new JObject
                {
                    ["UN"] = username,
                    ["PW"] = password
                }.ToString();

                string strResult = m_advHttpClient.Post($"{m_urlPrefix}{m_host}/account/delete", body).Content;

                if (string.IsNullOrEmpty(strResult))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(strResult);

                    if (jsonObject["status"] != null)
                    {
                        string strStatus = jsonObject["status"].ToString();
                        if (strStatus.StartsWith("0x"))
                            status = (AuthStatus)Convert.ToInt32(strStatus, 16);
                        else
                            status = (AuthStatus)Convert.ToInt32(strStatus);

                        return true;
                    }
                }
                catch (Exception)
                {

                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Get the account list
        /// </summary>
        /// <param name="accountList">The account list string in JSON format</param>
        public bool GetAccountList(out string accountList)
        {
            accountList = string.Empty;

            try
            {
                string strResult = m_advHttpClient.Get($"{m_urlPrefix}{m_host}/account/list").Content;

                if (string.IsNullOrEmpty(strResult))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(strResult);

                    // Either response shape is accepted, one keyed "Levels" and one keyed "Roles",
                    // and the raw text is returned unchanged.
                    if (jsonObject["Levels"] != null || jsonObject["Roles"] != null)
                    {
                        accountList = strResult;
                        return true;
                    }
                }
                catch (Exception)
                {

                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns a list of account levels with their communication accounts.
        /// </summary>
        public bool GetAccountList(out List<AccountLevel> levels)
        {
            // On a false return the list may already hold the levels parsed before the failure.
            levels = new List<AccountLevel>();
            try
            {
                string strResult = m_advHttpClient.Get($"{m_urlPrefix}{m_host}/account/list").Content;

                if (string.IsNullOrEmpty(strResult))
                    return false;

                try
                {
                    JObject jsonObject = JObject.Parse(strResult);

                    // "Levels" is preferred when both keys are present; a value that is not an
                    // array throws and the method returns false.
                    if (jsonObject["Levels"] != null) // uses ["Levels"]
                    {
                        foreach (JObject jo in (JArray)jsonObject["Levels"])
                        {
                            AccountLevel aLevel = new AccountLevel();

                            string level = jo["Level"]?.ToString() ?? string.Empty;
                            aLevel.Level = level;
                            aLevel.Accounts = new List<AccountInfo>();

                            if (jo["Accs"] != null)
                            {
                                foreach (JObject acc in (JArray)jo["Accs"])
                                {
                                    AccountInfo accInfo = new AccountInfo();
                                    // A missing ID gives 0; a non-numeric ID throws, and the whole
                                    // list fails.
                                    accInfo.UserId = acc["ID"] != null ? acc["ID"].Value<int>() : 0;

                                    string userName = acc["UN"]?.ToString() ?? string.Empty;
                                    accInfo.UserName = userName;

                                    string expiryDate = acc["ED"]?.ToString() ?? string.Empty;
                                    accInfo.ExpiryDate = expiryDate;

                                    aLevel.Accounts.Add(accInfo);
                                }
                            }

                            levels.Add(aLevel);
                        }

                        return true;
                    }
                    else if (jsonObject["Roles"] != null) // uses ["Roles"]
                    {
                        foreach (JObject jo in (JArray)jsonObject["Roles"])
                        {
                            AccountLevel aLevel = new AccountLevel();

                            string role = jo["Role"]?.ToString() ?? string.Empty;
                            aLevel.Level = role;
                            aLevel.Accounts = new List<AccountInfo>();

                            if (jo["Accs"] != null)
                            {
                                foreach (JObject acc in (JArray)jo["Accs"])
                                {
                                    AccountInfo accInfo = new AccountInfo();
                                    string userName = acc["UN"]?.ToString() ?? string.Empty;
                                    accInfo.UserName = userName;

                                    string expiryDate = acc["ED"]?.ToString() ?? string.Empty;
                                    accInfo.ExpiryDate = expiryDate;

                                    aLevel.Accounts.Add(accInfo);
                                }
                            }

                            levels.Add(aLevel);
                        }

                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        public bool SetHttpAuthorization(string user, string password)
        {
            return m_advHttpClient.SetAuthorization(user, password);
        }

        /// <summary>
        /// Retrieves SNTP synchronization information from the device.
        /// </summary>
        /// <param name="syncInfo">When this method returns, contains the SNTP sync info if successful; otherwise, null.</param>
        /// <returns>True if the operation was successful; otherwise, false.</returns>
        public bool GetSntpSyncInfo(out SntpSyncInfo syncInfo)
        {
            syncInfo = null;
            try
            {
                var response = m_advHttpClient.Get($"{m_urlPrefix}{m_host}/account/SNTPsync");
                
                if (!response.IsSuccess || string.IsNullOrEmpty(response.Content))
                    return false;

                // Fields missing from the JSON keep their defaults, so Interval reads 0 when the
                // device leaves it out.
                syncInfo = JsonConvert.DeserializeObject<SntpSyncInfo>(response.Content);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Sets the SNTP synchronization parameters on the device.
        /// </summary>
        /// <param name="syncInfo">The SNTP synchronization info to set.</param>
        /// <returns>True if the operation was successful; otherwise, false.</returns>
        public bool SetSntpSyncInfo(SntpSyncInfo syncInfo)
        {
            try
            {
                string body = JsonConvert.SerializeObject(syncInfo);
                var response = m_advHttpClient.Post($"{m_urlPrefix}{m_host}/account/SNTPsync", body);

                // Success means the HTTP status only; the response body is not read.
                return response.IsSuccess;
            }
            catch (Exception)
            {
            }
            return false;
        }
    }

    /// <summary>
    /// Represents SNTP synchronization information returned by the device.
    /// </summary>
    public class SntpSyncInfo
    {
        /// <summary>
        /// Gets or sets the current time of the device.
        /// </summary>
        public string Time { get; set; }
        /// <summary>
        /// Gets or sets the SNTP host address.
        /// </summary>
        public string Host { get; set; }
        /// <summary>
        /// Gets or sets the synchronization interval.
        /// </summary>
        public uint Interval { get; set; }
        /// <summary>
        /// Gets the time remaining until the next synchronization.
        /// </summary>
        [JsonProperty]
        public uint NextSync { get; private set; }
    }

    /// <summary>
    /// Represents account information for a user.
    /// </summary>
    public class AccountInfo
    {
        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        public int UserId { get; set; }
        
        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        public string UserName { get; set; }
        
        /// <summary>
        /// Gets or sets the expiry date of the password.
        /// </summary>
        public string ExpiryDate { get; set; }
    }

    /// <summary>
    /// Represents an account level.
    /// </summary>
    public class AccountLevel
    {
        /// <summary>
        /// Gets or sets the level name.
        /// </summary>
        public string Level { get; set; }
        
        /// <summary>
        /// Gets or sets the list of accounts in this level.
        /// </summary>
        public List<AccountInfo> Accounts { get; set; }

        /// <summary>
        /// Get the account level code based on the level name
        /// </summary>
        public static AccountLevelType GetLevelCode(string levelName)
        {
            if (string.IsNullOrEmpty(levelName))
                return AccountLevelType.User;

            // Matching ignores case, so "Admin" and "ADMIN" both map to Admin; every other name,
            // including "Unknown", maps to User.
            switch (levelName.ToLower())
            {
                case ("admin"):
                    return AccountLevelType.Admin;

                case ("user"):
                default:
                    return AccountLevelType.User;
            }
        }
    }
}
