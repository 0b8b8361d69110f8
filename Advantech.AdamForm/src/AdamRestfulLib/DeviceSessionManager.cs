/*
 * Keeps one logged-in REST client per device MAC address and runs API calls through it, turning
 * failures that look like login problems into session expiry. DeviceSession wraps a client with a
 * login time and an optional expiry deadline, and when its client is replaced or the session is
 * disposed it logs the old client out and disposes it. DeviceSessionManager holds the sessions in
 * a dictionary guarded by one lock. It subscribes to each session's Expired event and re-raises it
 * as SessionExpired with the MAC and IP. Callers create a session with CreateSession, then use
 * ExecuteWithSession or its async form, which reject missing or invalid sessions and mark a
 * session expired when a failure looks login-related.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// 用於管理單一 MAC 位址相關聯的 RestfulClient 會話。
    /// </summary>
    public class DeviceSession : IDisposable
    {
        /// <summary>
        /// Set once the first Dispose(bool) call finishes, so later Dispose calls, including the
        /// finalizer's, do nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// 獲取與此會話關聯的設備 MAC 位址。
        /// </summary>
        public string MacAddress { get; private set; }

        /// <summary>
        /// 獲取與此會話關聯的設備 IP 位址。
        /// </summary>
        public string IpAddress { get; private set; }

        /// <summary>
        /// 獲取與此會話關聯的 AdamRestfulClient 實例。
        /// </summary>
        public AdamRestfulClient RestfulClient { get; private set; }

        /// <summary>
        /// 獲取會話的登錄時間。
        /// </summary>
        public DateTime? LoginTime { get; private set; }

        /// <summary>
        /// 獲取會話的過期時間。如果為 null，則會話永不過期。
        /// </summary>
        public DateTime? ExpiryTime { get; private set; }

        /// <summary>
        /// 獲取會話是否有效（已登錄且未過期）。
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Valid means a client is attached, it is logged in when its device requires
                // login, and the deadline, if any, has not been reached; a session set with 300
                // seconds turns invalid about 300 seconds after SetRestfulClient, because the
                // comparison uses >=.
                if (RestfulClient == null) return false;

                // 檢查主會話是否已登錄
                if (RestfulClient.IsLoginRequired && !RestfulClient.IsLogin) return false;

                // 檢查是否過期
                if (ExpiryTime.HasValue && DateTime.Now >= ExpiryTime.Value) return false;


                return true;
            }
        }

        /// <summary>
        /// 獲取與此會話關聯的登錄用戶等級。
        /// </summary>
        public AccountLevelType LevelType
        {
            get
            {
                // Falls back to User when no client is attached, for instance after Dispose has
                // cleared it.
                if (RestfulClient != null)
                    return RestfulClient.LevelType;
                return AccountLevelType.User;
            }
        }

        /// <summary>
        /// 當會話因操作失敗而被標記為過期時觸發。
        /// </summary>
        public event EventHandler Expired;

        /// <summary>
        /// 設備會話的構造函數。
        /// </summary>
        /// <param name="macAddress">設備的 MAC 位址。</param>
        /// <param name="ipAddress">設備的 IP 位址。</param>
        public DeviceSession(string macAddress, string ipAddress)
        {
            MacAddress = macAddress;
            IpAddress = ipAddress;
        }

        /// <summary>
        /// 設置此會話的 RestfulClient 實例。
        /// </summary>
        /// <param name="client">要使用的 RestfulClient 實例。</param>
        /// <param name="expirySeconds">會話有效性時間（秒）。0 或負數表示永不過期。</param>
        public void SetRestfulClient(AdamRestfulClient client, int expirySeconds = 0)
        {
            // Passing the client that is already attached skips the cleanup below, so the same
            // instance is not logged out or disposed while still in use.
            if (client == null) throw new ArgumentNullException(nameof(client));

            // 清理舊客戶端
            if (RestfulClient != null && RestfulClient != client)
            {
                try
                {
                    int status = 0;
                    // When the device requires login, logout is sent only if the client is logged
                    // in; when it does not, logout is attempted anyway. Any exception from logout
                    // or dispose is swallowed, so the new client is still installed.
                    if (RestfulClient.IsLoginRequired ? RestfulClient.IsLogin : true)
                        RestfulClient.UserAccount.Logout(true, out status);

                    RestfulClient.Dispose();
                }
                catch { /* ignore */ }
            }

            RestfulClient = client;
            // Every call restarts the login clock, so the deadline is measured from the latest
            // client assignment.
            LoginTime = DateTime.Now;

            // 設置過期時間
            if (expirySeconds > 0)
            {
                // Example: expirySeconds 600 gives a deadline ten minutes from now; 0 or a
                // negative value clears any earlier deadline.
                ExpiryTime = DateTime.Now.AddSeconds(expirySeconds);
            }
            else
            {
                ExpiryTime = null; // 永不過期
            }
        }

        /// <summary>
        /// 將會話標記為過期（例如，在操作失敗後）。
        /// </summary>
        public void MarkAsExpired()
        {
            // Setting the deadline to now rather than clearing it makes IsValid return false at
            // once, whereas Clear leaves ExpiryTime null, which means no expiry.
            LoginTime = null;
            ExpiryTime = DateTime.Now;
            // Handlers run synchronously on the calling thread before MarkAsExpired returns.
            OnExpired();
        }

        /// <summary>
        /// 清除會話信息但不釋放 RestfulClient（由外部管理 RestfulClient 的生命週期）。
        /// </summary>
        public void Clear()
        {
            // Only the timestamps change; with ExpiryTime null the session counts as valid again
            // whenever its client still passes the login check.
            LoginTime = null;
            ExpiryTime = null;
        }

        /// <summary>
        /// 觸發 Expired 事件。
        /// </summary>
        protected virtual void OnExpired()
        {
            Expired?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the client only on explicit disposal; the finalizer path touches no managed
        /// objects and only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (RestfulClient != null)
                    {
                        try
                        {
                            int status = 0;
                            // Same logout rule as in SetRestfulClient: logged-in clients, or
                            // clients whose device needs no login.
                            if (RestfulClient.IsLoginRequired ? RestfulClient.IsLogin : true)
                                RestfulClient.UserAccount.Logout(true, out status);

                            RestfulClient.Dispose();
                        }
                        catch { /* ignore */ }
                        finally
                        {
                            // Nulling the client in finally makes IsValid false and LevelType fall
                            // back to User even when logout or dispose threw.
                            RestfulClient = null;
                        }
                    }
                }
                _disposed = true;
            }
        }

        ~DeviceSession()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// 管理多個 MAC 位址與其對應的 RestfulClient 會話。
    /// </summary>
    public class DeviceSessionManager : IDisposable
    {
        /// <summary>
        /// Keyed by the MAC string exactly as given, with the default case-sensitive comparison, so
        /// spellings differing in case or separators map to separate sessions.
        /// </summary>
        private readonly Dictionary<string, DeviceSession> _sessions;
        private bool _disposed;
        /// <summary>
        /// Guards every read and write of _sessions; API calls passed to ExecuteWithSession run
        /// outside it.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// 當有任何會話過期時觸發。
        /// </summary>
        public event EventHandler<SessionExpiredEventArgs> SessionExpired;

        public DeviceSessionManager()
        {
            _sessions = new Dictionary<string, DeviceSession>();
        }

        /// <summary>
        /// 獲取指定 MAC 的 DeviceSession（如果存在）。
        /// </summary>
        public DeviceSession GetSession(string macAddress)
        {
            lock (_lockObject)
            {
                // A null macAddress makes TryGetValue throw ArgumentNullException; an unknown one
                // returns null.
                _sessions.TryGetValue(macAddress, out DeviceSession session);
                return session;
            }
        }

        /// <summary>
        /// 為指定 MAC 建立一個新的 DeviceSession（已包含 RestfulClient 連接）。
        /// </summary>
        public DeviceSession CreateSession(string macAddress, string ipAddress, AdamRestfulClient restfulClient, int expirySeconds = 0)
        {
            if (string.IsNullOrEmpty(macAddress)) throw new ArgumentNullException(nameof(macAddress));
            if (restfulClient == null) throw new ArgumentNullException(nameof(restfulClient));

            lock (_lockObject)
            {
                // 如果已存在，先清理舊的
                if (_sessions.TryGetValue(macAddress, out DeviceSession existingSession))
                {
                    // Unsubscribing first keeps the replaced session from raising SessionExpired
                    // for this MAC later.
                    existingSession.Expired -= OnSessionExpired;
                    // Disposing the old session logs out and disposes its client before the new
                    // session takes the key, unless the new session reuses that same client.
                    if (existingSession.RestfulClient != restfulClient)
                        existingSession.Dispose();
                }

                // 建立新的會話
                var deviceSession = new DeviceSession(macAddress, ipAddress);
                deviceSession.SetRestfulClient(restfulClient, expirySeconds);
                // This subscription lets MarkAsExpired on the session surface as the manager's
                // SessionExpired event.
                deviceSession.Expired += OnSessionExpired;

                // The indexer overwrites any earlier entry, so at most one session exists per MAC.
                _sessions[macAddress] = deviceSession;
                return deviceSession;
            }
        }

        /// <summary>
        /// 移除並關閉指定 MAC 的會話。
        /// </summary>
        public void RemoveSession(string macAddress)
        {
            lock (_lockObject)
            {
                // Removing an unknown MAC does nothing; disposal logs the client out before the
                // entry leaves the dictionary.
                if (_sessions.TryGetValue(macAddress, out DeviceSession session))
                {
                    session.Expired -= OnSessionExpired;
                    session.Dispose();
                    _sessions.Remove(macAddress);
                }
            }
        }

        /// <summary>
        /// 執行一個使用現有會話的操作（同步）。
        /// 如果操作失敗且原因為權限問題（例如未登入或登入已過期），會話將被標記為過期。
        /// </summary>
        public T ExecuteWithSession<T>(string macAddress, Func<AdamRestfulClient, T> apiCall)
        {
            if (apiCall == null) throw new ArgumentNullException(nameof(apiCall));

            // The session is fetched under the lock, but the validity check and the call run
            // without it, so a long apiCall does not block other manager operations.
            var session = GetSession(macAddress);
            // A missing session and an expired or logged-out one are both reported as
            // SessionInvalidException, before apiCall runs.
            if (session == null || !session.IsValid)
                throw new SessionInvalidException(macAddress);

            try
            {
                return apiCall(session.RestfulClient);
            }
            catch (Exception ex)
            {
                // 檢查是否為會話過期相關的錯誤
                if (IsSessionExpiredError(ex, session.RestfulClient))
                {
                    // MarkAsExpired raises Expired, which this manager handles, so subscribers
                    // are notified through that path.
                    session.MarkAsExpired();
                    // The original exception becomes the inner exception, so callers can still
                    // inspect the device error.
                    throw new SessionExpiredException(macAddress, ex);
                }
                // Failures not judged login-related are rethrown unchanged, keeping the stack
                // trace, and leave the session valid.
                throw;
            }
        }

        /// <summary>
        /// 異步執行一個使用現有會話的操作。
        /// </summary>
        public async Task<T> ExecuteWithSessionAsync<T>(string macAddress, Func<AdamRestfulClient, Task<T>> apiCall)
        {
            if (apiCall == null) throw new ArgumentNullException(nameof(apiCall));

            var session = GetSession(macAddress);
            if (session == null || !session.IsValid)
                throw new SessionInvalidException(macAddress);

            try
            {
                // Awaiting inside the try sends asynchronous faults to the same catch as
                // synchronous throws.
                return await apiCall(session.RestfulClient);
            }
            catch (Exception ex)
            {
                // 檢查是否為會話過期相關的錯誤
                if (IsSessionExpiredError(ex, session.RestfulClient))
                {
                    // Handled as in the synchronous version: expiry is marked and SessionExpired
                    // raised before the wrapping exception is thrown.
                    session.MarkAsExpired();
                    throw new SessionExpiredException(macAddress, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// 檢查異常是否為會話過期相關的錯誤
        /// </summary>
        private bool IsSessionExpiredError(Exception ex, AdamRestfulClient client)
        {
            // Without a client there is no status code to inspect, so nothing counts as expiry.
            if (client == null) return false;
            
            // 檢查 HTTP 狀態碼
            var statusCode = client.LastHttpStatusCode;
            // The status is read from the client's LastHttpStatusCode, not from the exception, so
            // a 401 or 403 recorded there decides the outcome whatever the exception type.
            if (statusCode == HttpStatusCode.Unauthorized || 
                statusCode == HttpStatusCode.Forbidden)
            {
                return true;
            }
            
            // 檢查錯誤訊息
            if (ex != null && ex.Message != null)
            {
                // Lower-casing makes the match case-insensitive; a message "Session timeout"
                // contains "session" and counts as expiry, as does any message mentioning
                // "cookie".
                var msg = ex.Message.ToLower();
                if (msg.Contains("internal error") || 
                    msg.Contains("unauthorized") || 
                    msg.Contains("forbidden") ||
                    msg.Contains("session") ||
                    msg.Contains("cookie"))
                {
                    return true;
                }
            }
            
            // Any other message, such as "Connection refused", is left to the caller as an
            // ordinary failure.
            return false;
        }

        /// <summary>
        /// 會話過期事件處理
        /// </summary>
        private void OnSessionExpired(object sender, EventArgs e)
        {
            // Senders that are not DeviceSession instances are ignored, because the event
            // arguments need the MAC and IP.
            var session = sender as DeviceSession;
            if (session != null)
            {
                SessionExpired?.Invoke(this, new SessionExpiredEventArgs(session.MacAddress, session.IpAddress));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    lock (_lockObject)
                    {
                        // Each session is unsubscribed before disposal, so the manager holds no
                        // handler references afterward; the dictionary is emptied under the same
                        // lock.
                        foreach (var session in _sessions.Values)
                        {
                            session.Expired -= OnSessionExpired;
                            session.Dispose();
                        }
                        _sessions.Clear();
                    }
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// As with DeviceSession, the finalizer does not dispose sessions; only an explicit Dispose
        /// logs clients out.
        /// </summary>
        ~DeviceSessionManager()
        {
            Dispose(false);
        }
    }
}
