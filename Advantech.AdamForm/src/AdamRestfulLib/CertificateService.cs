/*
 * Wraps a device's certificate and PKI HTTP endpoints in methods that return bool, sending each
 * request through an injected IAdvHttpClient. Initialize must be called before any request,
 * because every URL is built by joining the prefix, the host and a path with nothing added in
 * between. Most methods catch every exception and return false. Success is judged in different
 * ways: many methods need "Done" in the body, some need only IsSuccess, and one needs HTTP 200.
 * Output values come back through out parameters, which are set to defaults first. In
 * GetPkiTaskStatus, FetchCertificateDetails and GetCertificationList the Get call sits outside any
 * try block, so an exception it throws is not caught there.
 */
using Advantech.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public class CertificateService
    {
        /// <summary>
        /// Every request goes through this client, which the constructor requires to be non-null.
        /// </summary>
        private readonly IAdvHttpClient m_advHttpClient;
        private string m_urlPrefix;
        private string m_host;
        
        public CertificateService(IAdvHttpClient iadvHttpClient)
        {
            m_advHttpClient = iadvHttpClient ?? throw new ArgumentNullException(nameof(iadvHttpClient));
        }
        
        /// <summary>
        /// Rejects null but accepts empty strings, and adds no separator, so the prefix must end
        /// with whatever must come before the host.
        /// </summary>
        public void Initialize(string host, string urlPrefix)
        {
            m_host = host ?? throw new ArgumentNullException(nameof(host));
            m_urlPrefix = urlPrefix ?? throw new ArgumentNullException(nameof(urlPrefix));
        }
        
        //PKI Utility
        public bool GetPKIInfo(out int supSer, out int mode)
        {
            // Both outputs start at -1. They stay -1 when the request fails, the body is empty or
            // either key is missing, but supSer can already be set if converting Md throws.
            supSer = -1;
            mode = -1;
            try
            {
                HttpResponse pkiInfoResponse = m_advHttpClient.Get(BuildUrl("/PKIinfo"));

                if (!pkiInfoResponse.IsSuccess || string.IsNullOrEmpty(pkiInfoResponse.Content))
                {
                    return false;
                }

                JObject pkiInfoJson = JObject.Parse(pkiInfoResponse.Content);
                // Both keys must be present. Each value is converted through its string form, so a
                // JSON number 1 and a JSON string "1" both give 1.
                if (pkiInfoJson["SupSer"] != null && pkiInfoJson["Md"] != null)
                {
                    supSer = Convert.ToInt32(pkiInfoJson["SupSer"].ToString());
                    mode = Convert.ToInt32(pkiInfoJson["Md"].ToString());
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;

        }
        
        public bool SetPKIMode(int mode)
        {
            try
            {
                JObject pkiInfoJson = new JObject();
                // Produces a body such as {"Md": 2}, posted to the same /PKIinfo path that
                // GetPKIInfo reads from.
                pkiInfoJson["Md"] = mode;
                 
                HttpResponse pkiInfoResponse = m_advHttpClient.Post(BuildUrl("/PKIinfo"), pkiInfoJson.ToString());

                // Success depends only on the body containing "Done"; the HTTP status is not
                // checked.
                return !string.IsNullOrEmpty(pkiInfoResponse.Content) && pkiInfoResponse.Content.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool SetDeviceCertificate(string szBase64CerContent)
        {
            try
            {
                // The certificate text is posted as the raw body. Success depends only on
                // IsSuccess, and the body is ignored.
                HttpResponse setDeviceCerResponse = m_advHttpClient.Post(BuildUrl("/SetCert"), szBase64CerContent);
                return setDeviceCerResponse.IsSuccess;
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool GetPkiTaskStatus(out int pkiTask, out int pkiStatus)
        {
            // Outputs start at 0 here, unlike the -1 used by GetPKIInfo and GetGenerationStatus.
            pkiTask = 0;
            pkiStatus = 0;

            // This Get call is outside the try block, so an exception from it passes to the
            // caller.
            HttpResponse getPkiTaskResponse = m_advHttpClient.Get(BuildUrl("/Gen_Status"));
            if (!getPkiTaskResponse.IsSuccess)
            {
                return false;
            }

            try
            {
                //{ "PKI_Task":6,"PKI_Status":0}
                JObject pkiStatusJson = JObject.Parse(getPkiTaskResponse.Content);
                // A missing key or a non-integer value throws here and is caught, so the method
                // returns false. pkiTask may already hold a value if only PKI_Status fails.
                pkiTask = pkiStatusJson["PKI_Task"].Value<int>();
                pkiStatus = pkiStatusJson["PKI_Status"].Value<int>();

                return true;
            }
            catch (Exception)
            {
            }

            return false;

        }
        
        public bool SetCertificateProfile(CertInfo customizedCertInfo)
        {
            try
            {
                // Uses the same short keys as the JsonProperty names in CertInfo and adds a fixed
                // "md":"sha256". A null customizedCertInfo throws inside the try block, so the
                // method returns false.
                JObject certProfileJson = new JObject();
                certProfileJson["C"] = customizedCertInfo.szCountry;
                certProfileJson["ST"] = customizedCertInfo.szState;
                certProfileJson["L"] = customizedCertInfo.szLocality;
                certProfileJson["O"] = customizedCertInfo.szOrganization;
                certProfileJson["OU"] = customizedCertInfo.szOrganizationUnit;
                certProfileJson["CN"] = customizedCertInfo.szCommonName;
                certProfileJson["Day"] = customizedCertInfo.szValidityPeriod;
                certProfileJson["md"] = "sha256";

                HttpResponse setCertProfileResponse = m_advHttpClient.Post(BuildUrl("/SetCertProfile"), certProfileJson.ToString());

                // Same rule as SetPKIMode: the body must contain "Done", whatever the status.
                return !string.IsNullOrEmpty(setCertProfileResponse.Content) && setCertProfileResponse.Content.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool GetDeviceCertificate(string certType, out string certificate)
        {
            certificate = string.Empty;
  
            string szUrl = BuildUrl("/GetCert");
            // A lowercased type suffix is added only when certType exactly equals the string
            // mapped for RSA_SHA256, giving "/GetCert/<lowercased type>". Any other value uses
            // plain /GetCert. This lookup runs before the try block.
            if (certType == CertificateTypeMapStrings.Value[CertificateType.RSA_SHA256])
            {
                szUrl = szUrl + "/" + certType.ToLower();
            }
            try
            {
                HttpResponse getDeviceCerResponse = m_advHttpClient.Get(szUrl);
                // Any non-empty body counts as success, whatever the HTTP status, and the
                // certificate is returned with surrounding whitespace trimmed.
                if (!string.IsNullOrEmpty(getDeviceCerResponse.Content))
                {
                    certificate = getDeviceCerResponse.Content.Trim();
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        
        public bool GetDevicePrivateKey(out byte[] rawData)
        {
            rawData = null;
            // Switches the WinForms cursor to the wait cursor before the request.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                HttpResponse getPrivateKeyResponse = m_advHttpClient.Get(BuildUrl("/GetKey"));

                if (getPrivateKeyResponse.IsSuccess)
                {
                    // The key text becomes ASCII bytes, so any non-ASCII character turns into '?'.
                    // Success here depends on IsSuccess, not on the body having content.
                    rawData = Encoding.ASCII.GetBytes(getPrivateKeyResponse.Content);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        /// <summary>
        /// Joins the parts with no separator, so a path must start with "/". Later methods build
        /// the same prefix + host + path string inline.
        /// </summary>
        private string BuildUrl(string path)
        {
            return m_urlPrefix + m_host + path;
        }
        
        //PKI
        public bool GenerateKeyCertificate()
        {
            try
            {
                // A GET request starts key and certificate generation, and only a body containing
                // "Done" counts as success.
                string response = m_advHttpClient.Get(m_urlPrefix + m_host + "/GenKeyCert").Content;
                return !string.IsNullOrEmpty(response) && response.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool GenerateNextKeyCertificate(string szCertType)
        {
            try
            {
                string szUrl = m_urlPrefix + m_host + "/GenNextKeyCert";
                // Uses the same RSA_SHA256 suffix rule as GetDeviceCertificate, for example
                // "/GenNextKeyCert/<lowercased type>".
                if (szCertType == CertificateTypeMapStrings.Value[CertificateType.RSA_SHA256])
                {
                    szUrl = szUrl + "/" + szCertType.ToLower();
                }
                string response = m_advHttpClient.Get(szUrl).Content;
                return !string.IsNullOrEmpty(response) && response.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool GenerateCSR()
        {
            try
            {
                string url = m_urlPrefix + m_host + "/GenKeyCSR";
                HttpResponse response = m_advHttpClient.Get(url);
                // Needs both a non-empty body and exactly HTTP 200, so other 2xx codes count as
                // failure.
                return !string.IsNullOrEmpty(response.Content) && response.StatusCode == HttpStatusCode.OK;
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool GetModuleCSR(out string certificateSigningRequest)
        {
            certificateSigningRequest = string.Empty;

            string url = m_urlPrefix + m_host + "/GetCSR";
            try
            {
                // Any non-empty body is returned as the CSR without trimming, unlike
                // GetDeviceCertificate.
                string result = m_advHttpClient.Get(url).Content;
                if (!string.IsNullOrEmpty(result))
                {
                    certificateSigningRequest = result;
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool GetGenerationStatus(out int pkiTask, out int pkiStatus)
        {
            // Reads a different path from GetPkiTaskStatus and starts its outputs at -1. Missing
            // keys lead to false through the null check instead of an exception.
            pkiTask = -1;
            pkiStatus = -1;

            try
            {

                string response = m_advHttpClient.Get(m_urlPrefix + m_host + "/pki/generation-status").Content;
                if (string.IsNullOrEmpty(response))
                {
                    return false;
                }

                try
                {
                    JObject pkiInfoJson = JObject.Parse(response);
                    // Both keys must be present. Values are converted through their string form,
                    // the same way as in GetPKIInfo.
                    if (pkiInfoJson["PKI_Task"] != null && pkiInfoJson["PKI_Status"] != null)
                    {
                        pkiTask = Convert.ToInt32(pkiInfoJson["PKI_Task"].ToString());
                        pkiStatus = Convert.ToInt32(pkiInfoJson["PKI_Status"].ToString());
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
        
        public bool AddTrustCertificate(string certificateBase64)
        {
            try
            {
                // The Base64 certificate text is posted as the raw body, and success requires
                // "Done" in the reply.
                string result = m_advHttpClient.Post(m_urlPrefix + m_host + "/AddTrustCert", certificateBase64).Content;
                return !string.IsNullOrEmpty(result) && result.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool FetchCertificateDetails(string statusName, string certName, out string szCerDetail)
        {
            szCerDetail = null;
            // The template is a command in the query string. {0} receives the lowercased folder
            // name and {1} receives certName exactly as given, without escaping.
            string url = m_urlPrefix + m_host + "/?GETCERTIFI(//pki/DefaultApplicationGroup/{0}/certs/{1})";
            // Only the exact, case-sensitive string "Trusted" selects the trusted folder. Any
            // other value, including "trusted" or null, selects rejected. For example, "Trusted"
            // and "a.der" give ".../certs/a.der" under /trusted/.
            string status = statusName == "Trusted" ? CertificationStatus.Trusted.ToString().ToLower() : CertificationStatus.Rejected.ToString().ToLower();
            string szQueryUrl = string.Format(url, status, certName);

            // Not inside a try block; on success the whole body is returned as the detail text.
            HttpResponse getCertDetailResponse = m_advHttpClient.Get(szQueryUrl);
            if (getCertDetailResponse.IsSuccess)
            {
                szCerDetail = getCertDetailResponse.Content;
                return true;
            }
            return false;
        }
        
        public bool DeleteCertFromModule(string statusName, string certName)
        {
            // Uses the same folder rule as FetchCertificateDetails but sends the UNLINK command,
            // and success depends only on IsSuccess.
            string url = m_urlPrefix + m_host + "/?UNLINK(//pki/DefaultApplicationGroup/{0}/certs/{1})";
            string status = statusName == "Trusted" ? CertificationStatus.Trusted.ToString().ToLower() : CertificationStatus.Rejected.ToString().ToLower();
            string szQueryUrl = string.Format(url, status, certName);

            try
            {
                HttpResponse excuteCommandResponse = m_advHttpClient.Get(szQueryUrl);
                if (excuteCommandResponse.IsSuccess)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool GetCertificationList(CertificationStatus status, out string[] szCertArray)
        {
            szCertArray = new string[0];
            // Only CertificationStatus.Rejected lists the rejected folder; every other status
            // lists trusted.
            string url = m_urlPrefix + m_host + "/?DIR(//pki/DefaultApplicationGroup/trusted/certs/)";
            if (status == CertificationStatus.Rejected)
            {
                url = m_urlPrefix + m_host + "/?DIR(//pki/DefaultApplicationGroup/rejected/certs/)";
            }

            string[] splitString =  { "\r\n" };

            HttpResponse excuteCommandResponse = m_advHttpClient.Get(url);
            if (excuteCommandResponse.IsSuccess)
            {
                // The listing is split on CRLF with empty entries dropped, so "a.der\r\nb.der\r\n"
                // gives ["a.der", "b.der"]. On failure the output stays an empty array.
                szCertArray = excuteCommandResponse.Content.Split(splitString, StringSplitOptions.RemoveEmptyEntries);
                return true;
            }
                
            return false;
        }
        
        public bool TrustRejectedCertificate(string certificateName)
        {
            try
            {
                // Sends the TRUSTED command for a certificate in the rejected folder. The name is
                // added unescaped, and success requires "Done".
                string url = m_urlPrefix + m_host + "/?TRUSTED(//pki/DefaultApplicationGroup/rejected/certs/" + certificateName + ")";
                string response = m_advHttpClient.Get(url).Content;
                return !string.IsNullOrEmpty(response) && response.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool SetDevicePrivateKey(string privateKeyBase64)
        {
            try
            {
                // The Base64 key text is posted as the raw body, and success requires "Done".
                string result = m_advHttpClient.Post(m_urlPrefix + m_host + "/SetKey", privateKeyBase64).Content;
                return !string.IsNullOrEmpty(result) && result.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        public bool SetCaCertificate(int mqttClientIdx, string mqttCert)
        {
            bool bRet = false;
            try
            {
                // The index is placed in the path, so 1 gives "/AddB1TrustCert". Unlike SetUrlApi,
                // it is not range-checked here.
                String path = String.Format("/AddB{0}TrustCert", mqttClientIdx);
                // Passes an empty string, the fixed name "mycert.crt" and the certificate text to
                // a five-argument Post overload. Success depends only on IsSuccess.
                HttpResponse response = m_advHttpClient.Post(m_urlPrefix + m_host + path, "", "mycert.crt", mqttCert, null);
                if (response.IsSuccess)
                {
                    return true; ;
                }
            }
            catch (Exception)
            {
            }

            return bRet;
        }
        
        public bool SetUrlApi(int brokerIndex, string urlApi)
        {
            try
            {
                // The range exception is thrown inside the try block and caught there, so an index
                // of 2 makes the method return false rather than throw.
                if (brokerIndex < 0 || brokerIndex > 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(brokerIndex), "Broker index must be between 0 and 1.");
                }
                // Index 0 gives "/SetB0URLAPI" and index 1 gives "/SetB1URLAPI"; the URL text is
                // posted as the body.
                String relativePath = "/SetB" + brokerIndex + "URLAPI";
                string result = m_advHttpClient.Post(m_urlPrefix + m_host + relativePath, urlApi).Content;
                return !string.IsNullOrEmpty(result) && result.Trim().Contains("Done");
            }
            catch (Exception)
            {
            }
            return false;
        }
        
        
    }
}
