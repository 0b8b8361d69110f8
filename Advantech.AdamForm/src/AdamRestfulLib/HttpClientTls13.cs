using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Tls;
using Org.BouncyCastle.Tls.Crypto;
using Org.BouncyCastle.Tls.Crypto.Impl.BC;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Advantech.AdamForm.AdamRestfulLib
{

    public class HttpClientTls13 : IDisposable, IAdvHttpClient
    {
        private TcpClient tcpClient;
        private TlsClientProtocol protocol;
        private Stream tlsStream;
        private string host;
        private int port;
        private bool isConnected;
        private bool disposed = false;
        private int m_readTimeout = 30000;            // Read operation timeout
        private int m_connectionTimeout = 10000;      // Connect operation timeout
        private string m_authorization;
        private HttpStatusCode m_lastStatusCode = HttpStatusCode.ServiceUnavailable;
        public HttpStatusCode LastStatusCode { get { return m_lastStatusCode; } }
        private string sessionCookie = string.Empty;

        public HttpClientTls13(string host = null, int port = 443)
        {
            this.host = host;
            this.port = port;
            this.isConnected = false;
        }
        public bool SetAuthorization(string user, string password)
        {
            try
            {
                string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{user}:{password}"));
                m_authorization = $"Basic {credentials}";
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Connect(string targetHost, int targetPort)
        {
            // The TLS session is reused across requests (keep-alive) and rebuilt only when it was
            // lost, torn down by CleanUp, or the host or port changed.
            if (!isConnected || tcpClient == null || !tcpClient.Connected ||
                host != targetHost || port != targetPort)
            {
                if (tcpClient != null)
                {
                    tcpClient.Dispose();
                }

                host = targetHost;
                port = targetPort;
                tcpClient = new TcpClient();
                tcpClient.ReceiveTimeout = m_readTimeout;
                tcpClient.SendTimeout = m_connectionTimeout;

                // Try to connect with timeout
                if (!tcpClient.ConnectAsync(targetHost, targetPort).Wait(m_connectionTimeout))
                {
                    tcpClient.Dispose();
                    throw new TimeoutException($"Connection to {host}:{port} timed out after {m_connectionTimeout}ms");
                }

                // A new client is made per connection, so its trust store is looked up again and
                // the prompt can appear on every reconnect to an unknown device.
                var tlsClient = new MyTls13Client(new BcTlsCrypto(), targetHost, AskUserToTrustCertificate);
                protocol = new TlsClientProtocol(tcpClient.GetStream());
                protocol.Connect(tlsClient);
                tlsStream = protocol.Stream;
                isConnected = true;
            }
        }
        /// <summary>
        /// Runs during the TLS handshake, possibly off the UI thread. Returns true only if the user
        /// chose Yes.
        /// </summary>
        private bool AskUserToTrustCertificate(X509Certificate2 cert)
        {
            bool result = false;
            Action action = () =>
            {
                using (SecureMode.FormCertificateValidation f = new SecureMode.FormCertificateValidation())
                {
                    f.SetCertificate(cert, host);
                    if (f.ShowDialog() == DialogResult.Yes)
                    {
                        result = true;
                        if (f.TrustPermanently)
                        {
                            SaveCertificateToStore(cert);
                        }
                    }
                }
            };

            // Make sure UI operations execute in UI thread
            if (Application.OpenForms.Count > 0)
            {
                var uiForm = Application.OpenForms[0];
                if (uiForm.InvokeRequired)
                {
                    // Invoke blocks until the dialog closes, so result is set before this method
                    // returns. The handshake inside Connect waits on the user's answer.
                    uiForm.Invoke(action);
                }
                else
                {
                    action();
                }
            }
            else
            {
                // With no open form the dialog runs on the calling thread.
                action();
            }

            return result;
        }
        private void SaveCertificateToStore(X509Certificate2 cert)
        {
            try
            {
                string baseDir;
                if (CheckWritePermission(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
                {
                    baseDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                }
                else
                {
                    baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }
                // This path and the selection of baseDir must match InteractiveTlsAuthentication's
                // constructor. Otherwise a saved certificate is never found on the next
                // connection.
                var topDir = Path.Combine(baseDir, @"Advantech\CertificateStores\Device");
                if (!Directory.Exists(topDir))
                {
                    Directory.CreateDirectory(topDir);
                }

                // The file is named by thumbprint, so trusting the same certificate again
                // overwrites one file rather than adding a duplicate.
                File.WriteAllBytes(Path.Combine(topDir, cert.Thumbprint + ".cer"), cert.Export(X509ContentType.Cert));
                MessageBox.Show("Certificate Trusted and Saved!", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save certificate: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Writes and deletes a uniquely named temp file. Any failure, including a missing
        /// directory, reports no permission.
        /// </summary>
        private static bool CheckWritePermission(string directoryPath)
        {
            try
            {
                string testFile = Path.Combine(directoryPath, Guid.NewGuid().ToString() + ".tmp");
                File.WriteAllText(testFile, "test");
                File.Delete(testFile);
                return true;
            }
            catch
            {
                return false;
            }
        }
        private UrlInfo ParseUrl(string url)
        {
            if (!url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("URL must start with https://", nameof(url));
            }

            // Remove the https:// prefix
            string urlWithoutProtocol = url.Substring(8);

            // Find the path part
            int pathStart = urlWithoutProtocol.IndexOf('/');
            string hostPort;
            string path;

            if (pathStart == -1)
            {
                hostPort = urlWithoutProtocol;
                path = "/";
            }
            else
            {
                hostPort = urlWithoutProtocol.Substring(0, pathStart);
                path = urlWithoutProtocol.Substring(pathStart);
            }

            // Parse the host and port
            string host;
            int port = 443; // Default HTTPS port
            int colonIndex = hostPort.IndexOf(':');

            if (colonIndex != -1)
            {
                host = hostPort.Substring(0, colonIndex);
                if (!int.TryParse(hostPort.Substring(colonIndex + 1), out port))
                {
                    throw new ArgumentException("Invalid port number in URL", nameof(url));
                }
            }
            else
            {
                host = hostPort;
            }

            return new UrlInfo
            {
                Host = host,
                Port = port,
                Path = path
            };
        }
        public HttpResponse Get(string url)
        {
            HttpResponse response = null;

            try
            {
                // 1. 解析URL获取主机名和路径
                UrlInfo urlInfo = ParseUrl(url);

                // 2. 检查或建立连接
                Connect(urlInfo.Host, urlInfo.Port);

                // 3. 构建HTTP请求
                StringBuilder requestBuilder = new StringBuilder();
                // AppendLine uses Environment.NewLine, which is "\r\n" on Windows as HTTP
                // requires. The empty AppendLine ends the header block.
                requestBuilder.AppendLine($"GET {urlInfo.Path} HTTP/1.1");
                requestBuilder.AppendLine($"Host: {urlInfo.Host}");

                if (!string.IsNullOrEmpty(m_authorization))
                {
                    requestBuilder.AppendLine($"Authorization: {m_authorization}");
                }

                if (!string.IsNullOrEmpty(sessionCookie))
                {
                    requestBuilder.AppendLine($"Cookie: {sessionCookie}");
                }
                requestBuilder.AppendLine("Connection: keep-alive");
                requestBuilder.AppendLine();

                string httpRequest = requestBuilder.ToString();
                // ASCII encoding maps any non-ASCII character in the path or host to '?'.
                byte[] requestBytes = Encoding.ASCII.GetBytes(httpRequest);

                // 4. 发送请求
                tlsStream.Write(requestBytes, 0, requestBytes.Length);
                tlsStream.Flush();

                // 5. 读取响应
                response = ReadResponse();
            }
            catch (TimeoutException)
            {
                CleanUp();
                response = new HttpResponse(408, "Request Timeout");
            }
            catch (IOException ioEx) when (ioEx.InnerException is SocketException socketEx)
            {
                CleanUp();
                response = new HttpResponse(500, $"Internal Error: {socketEx.Message}");
            }
            catch (Exception ex)
            {
                CleanUp();
                response = new HttpResponse(500, $"Internal Error: {ex.Message}");
            }
            // The status is recorded on every path, including failures, so LastStatusCode always
            // matches the returned response.
            m_lastStatusCode = response.StatusCode;
            return response;
        }
        public HttpResponse Post(string url, object requestContent, TimeSpan? customTimeout = null)
        {
            HttpResponse response = null;

            try
            {
                // 1. 解析URL获取主机名和路径
                UrlInfo urlInfo = ParseUrl(url);

                // 2. 检查或建立连接
                Connect(urlInfo.Host, urlInfo.Port);

                // 3. 准备请求内容
                string request = (string)requestContent;
                byte[] requestBytes = Encoding.UTF8.GetBytes(request);

                // 4. 构建HTTP请求
                StringBuilder requestBuilder = new StringBuilder();
                requestBuilder.AppendLine($"POST {urlInfo.Path} HTTP/1.1");
                requestBuilder.AppendLine($"Host: {urlInfo.Host}");
                requestBuilder.AppendLine("Content-Type: application/json");
                // Content-Length is the UTF-8 byte count, which exceeds the character count when
                // the JSON holds non-ASCII text.
                requestBuilder.AppendLine($"Content-Length: {requestBytes.Length}");
                if (!string.IsNullOrEmpty(m_authorization))
                {
                    requestBuilder.AppendLine($"Authorization: {m_authorization}");
                }

                if (!string.IsNullOrEmpty(sessionCookie))
                {
                    requestBuilder.AppendLine($"Cookie: {sessionCookie}");
                }
                requestBuilder.AppendLine("Connection: keep-alive");
                requestBuilder.AppendLine();

                // 5. 发送请求头
                byte[] headerBytes = Encoding.ASCII.GetBytes(requestBuilder.ToString());
                tlsStream.Write(headerBytes, 0, headerBytes.Length);

                // 6. 发送请求体
                tlsStream.Write(requestBytes, 0, requestBytes.Length);
                tlsStream.Flush();

                // 7. 读取响应
                response = ReadResponse();
            }
            catch (TimeoutException)
            {
                CleanUp();
                response = new HttpResponse(408, "Request Timeout");
            }
            catch (Exception ex)
            {
                CleanUp();
                response = new HttpResponse(500, $"Internal Error: {ex.Message}");
            }
            m_lastStatusCode = response.StatusCode;
            return response;
        }
        public HttpResponse Post(string url, string fieldName, string fileName, string certString,
                    IDictionary<string, string> extraFields = null,
                    TimeSpan? customTimeout = null)
        {
            return PostMultipart(url, fieldName, fileName, certString, extraFields, customTimeout);
        }
        public HttpResponse PostMultipart(string url, string fieldName, string fileName, string certString,
                    IDictionary<string, string> extraFields = null,
                    TimeSpan? customTimeout = null)
        {
            HttpResponse response = null;

            try
            {
                // 解析 URL → 連線
                UrlInfo urlInfo = ParseUrl(url);
                Connect(urlInfo.Host, urlInfo.Port);

                // 1. 轉證書 → DER byte[]
                byte[] fileBytes = ConvertCertStringToDer(certString);

                // 2. 生成 multipart body
                string boundary = "----Boundary" + Guid.NewGuid().ToString("N").Substring(0, 12);
                string crlf = "\r\n";
                Encoding enc = Encoding.ASCII; // boundary & headers 都用 ASCII

                // The whole body is built in memory first so its exact length is known for the
                // Content-Length header.
                MemoryStream bodyStream = new MemoryStream();

                // 額外欄位 (e.g. token, timestamp)
                if (extraFields != null)
                {
                    // Plain fields are written before the file part, in the dictionary's
                    // enumeration order.
                    foreach (var kv in extraFields)
                        WritePart(bodyStream, boundary, kv.Key, kv.Value, null, false);
                }

                // 檔案欄位
                WritePart(bodyStream, boundary, fieldName, fileName, fileBytes, isFile: true);

                // 結尾 boundary
                byte[] end = enc.GetBytes(crlf + "------" + boundary + "--" + crlf);
                bodyStream.Write(end, 0, end.Length);

                byte[] bodyBytes = bodyStream.ToArray();

                // 3. 發請求
                StringBuilder requestBuilder = new StringBuilder();
                requestBuilder.AppendLine($"POST {urlInfo.Path} HTTP/1.1");
                requestBuilder.AppendLine($"Host: {urlInfo.Host}");
                // The declared boundary is "----" plus the generated value, and the parts use
                // "------" plus it, which is "--" plus the declared boundary as multipart
                // requires. For "----BoundaryABC" the header carries "------BoundaryABC" and each
                // part opens with "--------BoundaryABC".
                requestBuilder.AppendLine("Content-Type: multipart/form-data; boundary=----" + boundary);
                requestBuilder.AppendLine($"Content-Length: {bodyBytes.Length}");
                if (!string.IsNullOrEmpty(m_authorization))
                {
                    requestBuilder.AppendLine($"Authorization: {m_authorization}");
                }

                if (!string.IsNullOrEmpty(sessionCookie))
                {
                    requestBuilder.AppendLine($"Cookie: {sessionCookie}");
                }
                requestBuilder.AppendLine("Connection: keep-alive");
                requestBuilder.AppendLine();

                byte[] headerBytes = Encoding.ASCII.GetBytes(requestBuilder.ToString());
                tlsStream.Write(headerBytes, 0, headerBytes.Length);
                tlsStream.Write(bodyBytes, 0, bodyBytes.Length);
                tlsStream.Flush();

                // 4. 收響應
                response = ReadResponse();
            }
            catch (TimeoutException)
            {
                CleanUp();
                response = new HttpResponse(408, "Request Timeout");
            }
            catch (Exception ex)
            {
                CleanUp();
                response = new HttpResponse(500, $"Error: {ex.Message}");
            }
            m_lastStatusCode = response.StatusCode;
            return response;
        }
        // 生成一個 multipart part
        private void WritePart(Stream stream, string boundary, string name, string valueOrFileName, byte[] fileBytes = null, bool isFile = true)
        {
            string crlf = "\r\n";
            Encoding enc = Encoding.ASCII;

            StringBuilder partHeader = new StringBuilder();
            partHeader.Append("------" + boundary + crlf);
            partHeader.Append("Content-Disposition: form-data; name=\"" + name + "\"");

            if (isFile)
            {
                partHeader.Append("; filename=\"" + valueOrFileName + "\"");
            }
            partHeader.Append(crlf);

            if (isFile)
            {
                partHeader.Append("Content-Type: application/octet-stream" + crlf);
            }
            partHeader.Append(crlf);

            byte[] headerBytes = enc.GetBytes(partHeader.ToString());
            stream.Write(headerBytes, 0, headerBytes.Length);

            if (isFile)
            {
                // fileBytes must not be null when isFile is true.
                stream.Write(fileBytes, 0, fileBytes.Length);
            }
            else
            {
                var valueBytes = enc.GetBytes(valueOrFileName + crlf);
                // The count is the string length plus two. This equals the byte count only because
                // ASCII encodes one byte per character.
                stream.Write(valueBytes, 0, valueOrFileName.Length + crlf.Length);
            }
        }
        // 轉 PEM/Base64 → DER byte[]
        private byte[] ConvertCertStringToDer(string certString)
        {
            // Trimming lets leading or trailing whitespace around PEM or Base64 input pass.
            certString = certString.Trim();

            if (certString.Contains("-----BEGIN CERTIFICATE-----"))
            {
                // 去掉 PEM header，解析 Base64
                var pemReader = new PemReader(new StringReader(certString));
                // Only the first PEM object is read; later certificates in the same text are
                // ignored.
                if (pemReader.ReadObject() is Org.BouncyCastle.X509.X509Certificate bcCert)
                {
                    return bcCert.GetEncoded();
                }
                throw new InvalidDataException("PEM 不是有效證書");
            }
            else
            {
                try
                {
                    // Text without a PEM header is taken as Base64 of DER bytes and is not parsed
                    // as a certificate.
                    return Convert.FromBase64String(certString);
                }
                catch
                {
                    throw new InvalidDataException("不是有效 Base64 證書");
                }
            }
        }
        private HttpResponse ReadResponse()
        {
            try
            {
                byte[] buffer = new byte[8192];
                Decoder decoder = Encoding.UTF8.GetDecoder();
                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
                StringBuilder responseBuilder = new StringBuilder();
                DateTime startTime = DateTime.UtcNow;

                while (true)
                {
                    // Check for read timeout
                    if ((DateTime.UtcNow - startTime).TotalMilliseconds > m_readTimeout)
                    {
                        throw new TimeoutException($"Read operation timed out after {m_readTimeout}ms");
                    }

                    // Available counts raw socket bytes, which are still TLS records, not
                    // decrypted data; ApplicationDataAvailable counts decrypted data that an
                    // earlier Read left in the TLS layer. When both are zero the loop sleeps 10 ms
                    // rather than blocking in Read.
                    if (tcpClient.Available > 0 || protocol.ApplicationDataAvailable > 0)
                    {
                        int bytesRead = tlsStream.Read(buffer, 0, buffer.Length);
                        if (bytesRead == 0)
                            break;

                        // The decoder keeps a character split between two reads for the next
                        // chunk; the completeness check counts UTF-8 bytes.
                        string chunk = new string(chars, 0, decoder.GetChars(buffer, 0, bytesRead, chars, 0));
                        responseBuilder.Append(chunk);

                        // Check if we've received a complete HTTP response
                        string response = responseBuilder.ToString();
                        if (IsCompleteHttpResponse(response))
                            break;
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }

                // Parse the complete response
                return ParseHttpResponse(responseBuilder.ToString());
            }
            catch (Exception ex)
            {
                // Every failure here, including the timeout thrown above, becomes a 500 response.
                // It does not reach the callers' TimeoutException handlers, so the connection is
                // dropped here: late bytes of this response must not answer the next request.
                CleanUp();
                return new HttpResponse(500, $"Internal Error: {ex.Message}");
            }
        }

        private bool IsCompleteHttpResponse(string response)
        {
            if (string.IsNullOrEmpty(response))
                return false;

            // Look for the end of headers (double CRLF)
            int headerEnd = response.IndexOf("\r\n\r\n");
            if (headerEnd == -1)
                return false;

            // Get headers
            string headers = response.Substring(0, headerEnd);

            // Check Content-Length header
            int contentLength = 0;
            foreach (string line in headers.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    string[] parts = line.Split(':');
                    if (parts.Length == 2 && int.TryParse(parts[1].Trim(), out int length))
                    {
                        contentLength = length;
                        break;
                    }
                }
            }

            // Calculate expected total length
            int headerLength = headerEnd + 4; // +4 for the double CRLF
            // For example, "\r\n\r\n" found at index 100 gives 104 header bytes (the headers are
            // ASCII). With Content-Length 20, a count of body bytes, the response counts as complete
            // at 124 UTF-8 bytes. Without a Content-Length header, contentLength stays 0 and the
            // response is complete once the headers end.
            int expectedLength = headerLength + contentLength;

            // Check if we have the complete response
            return Encoding.UTF8.GetByteCount(response) >= expectedLength;
        }

        private HttpResponse ParseHttpResponse(string response)
        {
            if (string.IsNullOrEmpty(response))
                return new HttpResponse(500, "Empty response");

            string[] lines = response.Split(new[] { "\r\n" }, StringSplitOptions.None);
            int statusCode = 0;
            string contentString = string.Empty;

            // Parse status line
            bool isFirstLine = true;

            // Find where headers end and content begins
            int contentStartIndex = -1;
            for (int i = 0; i < lines.Length; i++)
            {
                // The first empty line is the blank line between headers and body.
                if (string.IsNullOrEmpty(lines[i]))
                {
                    contentStartIndex = i;
                    break;
                }
            }

            // Process headers (status line and header lines)
            for (int i = 0; i <= contentStartIndex && i < lines.Length; i++)
            {
                string line = lines[i];

                if (isFirstLine)
                {
                    isFirstLine = false;
                    string[] statusParts = line.Split(' ');
                    // "HTTP/1.1 200 OK" yields 200. An unparsable status line leaves statusCode 0.
                    if (statusParts.Length >= 2 && int.TryParse(statusParts[1], out int status))
                    {
                        statusCode = status;
                    }
                }
                else if (!string.IsNullOrEmpty(line))
                {
                    // Check for Set-Cookie header
                    if (line.StartsWith("Set-Cookie:", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] cookieParts = line.Split(':');
                        if (cookieParts.Length >= 2)
                        {
                            string cookieValue = cookieParts[1].Trim();
                            // Only the adamsessionid cookie is kept. For "adamsessionid=abc;
                            // Path=/; Secure" the stored value is "adamsessionid=abc", which later
                            // requests send back.
                            if (cookieValue.StartsWith("adamsessionid="))
                            {
                                // Extract just the session ID part
                                string[] cookieAttributes = cookieValue.Split(';');
                                sessionCookie = cookieAttributes[0]; // Save just the session ID attribute
                            }
                        }
                    }
                }
            }

            // Join content lines
            if (contentStartIndex >= 0 && contentStartIndex + 1 < lines.Length)
            {
                // Build the content from all lines after the empty line
                List<string> contentLines = new List<string>();
                for (int i = contentStartIndex + 1; i < lines.Length; i++)
                {
                    contentLines.Add(lines[i]);
                }
                // Body lines are rejoined with CRLF, and trailing line breaks are trimmed.
                contentString = string.Join("\r\n", contentLines).TrimEnd('\r', '\n');
            }

            return new HttpResponse(statusCode, contentString);
        }

        public void ClearCookies()
        {
            // Later requests carry no Cookie header until the device sets adamsessionid again.
            sessionCookie = string.Empty;
        }
        private void CleanUp()
        {
            // Errors are swallowed so failure handling cannot throw. isConnected is always
            // cleared, which forces Connect to rebuild.
            try
            {
                if (isConnected && tlsStream != null)
                {
                    tlsStream.Dispose();
                    tlsStream = null;
                    protocol = null;
                }

                if (tcpClient != null)
                {
                    tcpClient.Dispose();
                    tcpClient = null;
                }
            }
            catch (Exception)
            {
                // 忽略清理时的错误
            }
            isConnected = false;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// From the finalizer (disposing false), managed sockets and streams are not touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    CleanUp();
                }
                disposed = true;
            }
        }
        public HttpResponse Delete(string url)
        {
            throw new NotImplementedException();
        }

        public HttpResponse Delete(string url, object requestContent)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<HttpResponse> DeleteAsync(string url)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<HttpResponse> DeleteAsync(string url, object requestContent)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<HttpResponse> GetAsync(string url)
        {
            throw new NotImplementedException();
        }

        public HttpResponse Patch(string url, object requestBody)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<HttpResponse> PatchAsync(string url, object requestBody)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<HttpResponse> PostAsync(string url, object requestContent, TimeSpan? customTimeout)
        {
            throw new NotImplementedException();
        }

        public HttpResponse Put(string url, object requestContent)
        {
            throw new NotImplementedException();
        }

        public System.Threading.Tasks.Task<HttpResponse> PutAsync(string url, object requestContent)
        {
            throw new NotImplementedException();
        }

        ~HttpClientTls13()
        {
            Dispose(false);
        }
    }
    class MyTls13Client : DefaultTlsClient
    {
        private readonly InteractiveTlsAuthentication _authentication;
        private readonly string _host;

        public MyTls13Client(TlsCrypto crypto, string host, Func<X509Certificate2, bool> trustPrompt) : base(crypto)
        {
            _host = host;
            _authentication = new InteractiveTlsAuthentication(trustPrompt);
        }

        public override ProtocolVersion[] GetProtocolVersions()
        {
            // Only TLS 1.3 is offered; a device that cannot negotiate it fails the handshake in
            // Connect.
            return new[] { ProtocolVersion.TLSv13 };
        }

        public override TlsAuthentication GetAuthentication()
        {
            return _authentication;
        }
        /// <summary>
        /// Returning null means every connection does a full handshake, so NotifyServerCertificate
        /// runs each time.
        /// </summary>
        public override TlsSession GetSessionToResume() => null;
    }

    public class InteractiveTlsAuthentication : TlsAuthentication
    {
        private readonly string _storePath;
        private readonly Func<X509Certificate2, bool> _userTrustPrompt;

        public InteractiveTlsAuthentication(Func<X509Certificate2, bool> userTrustPrompt)
        {
            // Create a directory for storing trusted certificates and CA certificates
            string baseDir;
            // ProgramData is used when this process can write there, so all users share saved
            // certificates. Otherwise the per-user folder is used.
            if (CheckWritePermission(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)))
            {
                baseDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            else
            {
                baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            _storePath = Path.Combine(baseDir, @"Advantech\CertificateStores\Device");
            if (!Directory.Exists(_storePath))
            {
                Directory.CreateDirectory(_storePath);
            }
            _userTrustPrompt = userTrustPrompt;
        }
        private static bool CheckWritePermission(string directoryPath)
        {
            try
            {
                string testFile = Path.Combine(directoryPath, Guid.NewGuid().ToString() + ".tmp");
                File.WriteAllText(testFile, "test");
                File.Delete(testFile);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public void NotifyServerCertificate(TlsServerCertificate serverCertificate)
        {
            Certificate serverCert = serverCertificate?.Certificate;
            if (serverCert == null || serverCert.IsEmpty)
                throw new TlsFatalAlert(AlertDescription.certificate_required);

            // Only the leaf certificate at index 0 is looked up in the store or shown to the user.
            byte[] certDer = serverCert.GetCertificateAt(0).GetEncoded();
            var cert = new X509Certificate2(certDer);
            // Check if in whitelist
            if (IsCertificateInStore(cert)) return;

            // If not in whitelist, prompt user
            bool trusted = _userTrustPrompt(cert);
            if (!trusted)
            {
                // Throwing here aborts the handshake. Connect then throws, and the request method
                // returns a 500 response.
                throw new TlsFatalAlert(AlertDescription.access_denied);
            }
        }
        public TlsCredentials GetClientCredentials(Org.BouncyCastle.Tls.CertificateRequest certificateRequest)
        {
            // No client certificate is sent.
            return null;
        }
        // Check if certificate is in the whitelist
        private bool IsCertificateInStore(X509Certificate2 targetCert)
        {
            string thumbprint = targetCert.Thumbprint;
            var files = Directory.GetFiles(_storePath, "*.cer");
            foreach (var file in files)
            {
                try
                {
                    var cert = new X509Certificate2(file);
                    // Trust is matched by thumbprint from file content, not by file name. A
                    // renamed .cer file still counts.
                    if (cert.Thumbprint == thumbprint) return true;
                }
                catch { } // Ignore errors when importing corrupted certificates
            }
            return false;
        }

    }
}
