/*
 * Defines the JSON shapes for a seed-based login exchange, session exceptions and event data, and
 * the client that ties one device's RESTful services to a single host. The constructor picks the
 * URL scheme from isEncrypted. It marks login as required only when the HTTP client is an
 * HttpClientTls13. It then builds seven services that all receive the same HTTP client, and
 * initializes each with the host and scheme before returning. Login state, user name and level are
 * read from the user account service rather than stored here. Disposing the client disposes that
 * shared HTTP client.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using Advantech.Adam;
using Advantech.AdamForm.AdamRestfulLib;
using Newtonsoft.Json;
using Advantech.AdamForm.WebModule;

namespace Advantech.AdamForm.AdamRestfulLib
{
    /// <summary>
    /// Deserialization target holding the seed plus a user name and password, which are mapped from
    /// the short JSON keys UN and PW.
    /// </summary>
    public class LoginResponse
    {
        [JsonProperty("seeddata")]
        public string SeedData { get; set; }

        [JsonProperty("UN")]
        public string UserName { get; set; }

        [JsonProperty("PW")]
        public string Password { get; set; }
    }

    /// <summary>
    /// Carries only the seed, for responses that have no credential fields.
    /// </summary>
    public class LoginGetResponse
    {
        [JsonProperty("seeddata")]
        public string SeedData { get; set; }
    }

    /// <summary>
    /// Status code from a login post, bound to the lowercase status key.
    /// </summary>
    public class LoginPostResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }
    }

    #region Session Exception
    /// <summary>
    /// Event arguments for session expiration
    /// </summary>
    public class SessionExpiredEventArgs : EventArgs
    {
        public string MacAddress { get; }
        public string IpAddress { get; }
        public DateTime ExpiredTime { get; }

        public SessionExpiredEventArgs(string macAddress, string ipAddress = null)
        {
            MacAddress = macAddress;
            IpAddress = ipAddress;
            // Stamped with local time when these arguments are built, not with any time reported
            // by the device.
            ExpiredTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Exception for invalid session
    /// </summary>
    public class SessionInvalidException : Exception
    {
        public string MacAddress { get; }

        public SessionInvalidException(string macAddress) 
            : base($"Session is invalid for device: {macAddress}")
        {
            MacAddress = macAddress;
        }

        public SessionInvalidException(string macAddress, string message) 
            : base(message)
        {
            MacAddress = macAddress;
        }
    }

    /// <summary>
    /// Exception for expired session
    /// </summary>
    public class SessionExpiredException : Exception
    {
        public string MacAddress { get; }

        public SessionExpiredException(string macAddress) 
            : base($"Session has expired for device: {macAddress}")
        {
            MacAddress = macAddress;
        }

        public SessionExpiredException(string macAddress, Exception innerException) 
            : base($"Session has expired for device: {macAddress}", innerException)
        {
            MacAddress = macAddress;
        }

        public SessionExpiredException(string macAddress, string message) 
            : base(message)
        {
            MacAddress = macAddress;
        }
    }
    #endregion

    /// <summary>
    /// ADAM RESTful API Client
    /// Provides access to certificate management, user accounts, and network settings
    /// </summary>
    public class AdamRestfulClient : IDisposable
    {
        /// <summary>
        /// The same instance is handed to every service built in the constructor; it is set to null
        /// on dispose.
        /// </summary>
        IAdvHttpClient m_httpClient = null;
        string m_host = null;
        bool m_disposed = false;
        string m_urlPrefix = null;
        /// <summary>
        /// Set only in the constructor, and true exactly when the supplied client is an
        /// HttpClientTls13; other client types leave login optional.
        /// </summary>
        private bool m_isLoginRequred = false;
        public string HostIpAddress
        {
            get
            {
                return m_host;
            }
        }

        public bool IsLogin
        {
            get
            {
                return UserAccount.IsLogin;
            }
        }

        public bool IsLoginRequired
        {
            get
            {
                return m_isLoginRequred;
            }
        }

        public string UserName
        {
            get
            {
                return UserAccount.UserName;
            }
        }

        public AccountLevelType LevelType
        {
            get
            {
                // When login is not required, every caller is treated as Admin and the user
                // account's stored level is ignored; the setter still writes through to the user
                // account.
                if (m_isLoginRequred == false)
                {
                    return AccountLevelType.Admin;
                }

                return UserAccount.LevelType;
            }
            set
            {
                UserAccount.LevelType = value;
            }
        }

        public string MacAddress { get; }

        public CertificateService Certificate { get; }

        public UserAccountService UserAccount { get; }

        public NetworkSettingService NetworkSetting { get; }

        public AccessControlService AccessControl { get; }

        public UserDefModbusService UserDefModbus { get; }

        public SensorService Sensor { get; }

        public EventLogService EventLog { get; }

        /// <summary>
        /// Reads the last status from the shared client; after Dispose the field is null, so this
        /// getter throws NullReferenceException.
        /// </summary>
        public HttpStatusCode LastHttpStatusCode { get { return m_httpClient.LastStatusCode; } }

        /// <summary>
        /// Initializes a new instance of the AdamRestfulClient
        /// </summary>
        /// <param name="iAdvHttpClient">Advantech HTTP client implementation</param>
        /// <param name="host">ADAM device IP address</param>
        public AdamRestfulClient( string host, string mac, IAdvHttpClient iAdvHttpClient, bool isEncrypted)
        {
            m_host = host;
            m_httpClient = iAdvHttpClient;
            // Only the runtime type of the client decides whether login is required; the pattern
            // variable itself is not used.
            if (iAdvHttpClient is HttpClientTls13 http)
            { 
                m_isLoginRequred = true;
            }
            MacAddress = mac;
            if (isEncrypted)
            {
                m_urlPrefix = "https://";
            }
            else
            {
                m_urlPrefix = "http://";
            }
    
            // Each service is created and initialized in turn with the same host, prefix and
            // client. UserAccount therefore exists before IsLogin, UserName or LevelType can be
            // read.
            Certificate = new CertificateService(iAdvHttpClient);
            Certificate.Initialize(host, m_urlPrefix);
            UserAccount = new UserAccountService(iAdvHttpClient);
            UserAccount.Initialize(host, m_urlPrefix);
            NetworkSetting = new NetworkSettingService(iAdvHttpClient);
            NetworkSetting.Initialize(host, m_urlPrefix);
            AccessControl = new AccessControlService(iAdvHttpClient);
            AccessControl.Initialize(host, m_urlPrefix);
            UserDefModbus = new UserDefModbusService(iAdvHttpClient);
            UserDefModbus.Initialize(host, m_urlPrefix);
            Sensor = new SensorService(iAdvHttpClient);
            Sensor.Initialize(host, m_urlPrefix);
            EventLog = new EventLogService(iAdvHttpClient);
            EventLog.Initialize(host, m_urlPrefix);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by m_disposed, so repeated calls do nothing; the HTTP client is released only
        /// when called from Dispose(), since the finalizer path passes false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources
                    m_httpClient?.Dispose();
                    m_httpClient = null;
                }

                m_disposed = true;
            }
        }

        /// <summary>
        /// The finalizer path only flags the instance as disposed and leaves the HTTP client alone.
        /// </summary>
        ~AdamRestfulClient()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Simple certificate item class
    /// </summary>
    public class CertificateItem
    {
        public int Index { get; set; }
        public string Status { get; set; }
        public string Name { get; set; }
    }
}
