/*
 * Wraps one HttpClient that has a cookie container and a 10-second timeout, and gives each HTTP
 * verb an async method plus a blocking twin that runs it through AsyncHelpers.RunSync. Every async
 * method starts from a 503 placeholder, adds Basic authorization when SetAuthorization has stored
 * credentials, sends the request and copies the status and body text into an HttpResponse. On an
 * exception it returns 500, or 408 for a cancelled multipart upload, with the message as content
 * instead of throwing. Each call, success or failure, writes its final code to LastStatusCode, so
 * that property reflects only the most recent request.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Advantech.Common;


namespace Advantech.AdamForm
{

    /// <summary>
    /// Lets synchronous callers block on an async method. The delegate is started on the default
    /// thread-pool scheduler rather than run on the caller's thread, so its awaits do not resume on
    /// the caller's synchronization context, and blocking a UI thread does not end up waiting on
    /// itself.
    /// </summary>
    public static class AsyncHelpers
    {
        private static readonly TaskFactory taskFactory = new
            TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

        public static void RunSync(Func<Task> task)
        {
            // Unwrap turns the Task<Task> from StartNew into the inner task, and
            // GetAwaiter().GetResult() then rethrows the original exception rather than wrapping
            // it in an AggregateException.
            taskFactory.StartNew(task).Unwrap().GetAwaiter().GetResult();
        }

        public static TResult RunSync<TResult>(Func<Task<TResult>> task)
        {
            // Same as the overload above, but it hands the inner task's result back to the caller.
            return taskFactory.StartNew(task).Unwrap().GetAwaiter().GetResult();
        }
    }


    /// <summary>
    /// Result of one request: the status code and the body read as a string, or an error text that
    /// AdvHttpClient builds when the call threw.
    /// </summary>
    public class HttpResponse
    {
        public bool IsSuccess
        {
            get {
                // True only for codes 200 to 299, since OK is 200 and MultipleChoices is 300. So
                // 204 gives true, while 302 or the 503 placeholder gives false.
                return (StatusCode >= System.Net.HttpStatusCode.OK && StatusCode < System.Net.HttpStatusCode.MultipleChoices) ? true : false;
            }
        }
        public string Content { get; set; }
        public System.Net.HttpStatusCode StatusCode { get; set; }
        /// <summary>
        /// Takes a raw int so callers can write 503; the cast accepts any int, even one with no
        /// named HttpStatusCode member.
        /// </summary>
        public HttpResponse(int statusCode, string content)
        {
            StatusCode = (HttpStatusCode)statusCode;
            Content = content;
        }
    }

    public class AdvHttpClient : IDisposable, IAdvHttpClient
    {
        private HttpClient _client;
        private HttpClientHandler _handler;
        private bool _disposed;
        /// <summary>
        /// Base64 of "user:password" stored by SetAuthorization; while it is null or empty, no
        /// Authorization header is added.
        /// </summary>
        private string m_authorization = null;

        public System.Net.HttpStatusCode LastStatusCode { get { return m_lastStatusCode; } }
        /// <summary>
        /// Starts at 503 so that LastStatusCode reads as unavailable before any request has run.
        /// </summary>
        private System.Net.HttpStatusCode m_lastStatusCode = System.Net.HttpStatusCode.ServiceUnavailable;


        /// <summary>
        /// The handler owns a CookieContainer, so cookies set by one response are sent with later
        /// requests on this client.
        /// </summary>
        public AdvHttpClient()
        {
            _handler = new HttpClientHandler();
            _handler.CookieContainer = new System.Net.CookieContainer();
            _client = new HttpClient(_handler);
            // Ten seconds applies to every request. The customTimeout of PostAsync and of the
            // multipart Post can only cancel earlier, because this client timeout still runs
            // alongside it.
            _client.Timeout = TimeSpan.FromSeconds(10);
            var _t = _client.Timeout;
        }

        public bool SetAuthorization(string user, string password)
        {
            try
            {
                // Example: user "a" and password "b" give "a:b", which is stored as "YTpi". The
                // value is only stored here and is sent with the next request.
                m_authorization = Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public void ClearCookies()
        {
            // Drops stored cookies by building a new handler and client with the same 10-second
            // timeout. The stored credentials stay and are added again as a default header on the
            // next request.
            _handler = new HttpClientHandler();
            _handler.CookieContainer = new System.Net.CookieContainer();
            _client = new HttpClient(_handler);
            _client.Timeout = TimeSpan.FromSeconds(10);
           var _t =_client.Timeout;
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped because the client and handler have already been released.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true when called from Dispose() and false when called from the finalizer;
        /// only the first case touches the client and handler. The _disposed flag makes repeat
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _client?.Dispose();
                    _handler?.Dispose();
                }
                _disposed = true;
            }
        }

        ~AdvHttpClient()
        {
            Dispose(false);
        }

        public async Task<HttpResponse> GetAsync(string url)
        {
            // The 503 is only a placeholder; it is overwritten by the real status or by 500 in the
            // catch.
            HttpResponse response_body = new HttpResponse(503, @"");

            try
            {
                // Setting the header on DefaultRequestHeaders makes it apply to every later
                // request sent by this client, not just this one.
                if (!string.IsNullOrEmpty(this.m_authorization))
                    _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", this.m_authorization);
                var http_response = await _client.GetAsync(url);
                // The body is read even for error statuses, so a server's error text reaches the
                // caller in Content.
                response_body.Content = await http_response.Content.ReadAsStringAsync();
                response_body.StatusCode = http_response.StatusCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                // Network errors, the client timeout and invalid URLs all land here and come back
                // as 500 with the exception message, so callers check IsSuccess rather than
                // catching exceptions.
                response_body.StatusCode = HttpStatusCode.InternalServerError;
                response_body.Content = "Exception: " + ex.Message;
            }
            m_lastStatusCode = response_body.StatusCode;
            return response_body;
        }

        public HttpResponse Get(string url)
        {
            // Blocks the calling thread until GetAsync completes; the Put, Post, Delete and Patch
            // wrappers use the same pattern.
            return AsyncHelpers.RunSync<HttpResponse>(async () => await GetAsync(url));
        }

        public async Task<HttpResponse> PutAsync(string url, object requestContent)
        {
            HttpResponse response_body = new HttpResponse(503, @"");
            try
            {

                HttpContent content = null;
                if (requestContent != null)
                {
                    // Objects are serialized to indented JSON with Newtonsoft. A null body sends
                    // an empty string that is still labelled application/json.
                    content = new StringContent(JsonConvert.SerializeObject(requestContent, Newtonsoft.Json.Formatting.Indented), Encoding.UTF8, "application/json");
                }
                else
                {
                    content = new StringContent(string.Empty, Encoding.UTF8, "application/json");
                }
                if (!string.IsNullOrEmpty(this.m_authorization))
                    _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", this.m_authorization);
                var http_response = await _client.PutAsync(url, content);
                response_body.Content = await http_response.Content.ReadAsStringAsync();
                response_body.StatusCode = http_response.StatusCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                response_body.StatusCode = HttpStatusCode.InternalServerError;
                response_body.Content = "Exception: " + ex.Message;
            }
            m_lastStatusCode = response_body.StatusCode;
            return response_body;
        }

        public HttpResponse Put(string url, object requestContent)
        {
            return AsyncHelpers.RunSync<HttpResponse>(async () => await PutAsync(url, requestContent));
        }

        public HttpResponse Post(string url,
                                 string fieldName, //表單欄位名稱->檔案內欄見參照: F2_RX_MODEL
                                 string fileName,  //上傳的檔名->檔案名稱
                                 string certString, // 私鑰/數位憑證 內容
                                 IDictionary<string, string> extraFields = null, //表單資料
                                 TimeSpan? customTimeout = null) //客製化 timeout
        {
            return AsyncHelpers.RunSync<HttpResponse>(async () =>
                await PostMultipartAsync(url, fieldName, fileName, certString, extraFields, customTimeout)
            );
        }

        /// <summary>
        /// Builds a multipart/form-data POST whose file part holds certString encoded as UTF-8
        /// bytes, plus one text part for each extraFields entry. Unlike the other verbs, it puts
        /// Authorization on this request only and maps a cancellation to 408 instead of 500.
        /// </summary>
        private async Task<HttpResponse> PostMultipartAsync(string url,
                                                            string fieldName, //表單欄位名稱->檔案內欄見參照: F2_RX_MODEL
                                                            string fileName,  //上傳的檔名->檔案名稱
                                                            string certString, // 私鑰/數位憑證 內容
                                                            IDictionary<string, string> extraFields = null,
                                                            TimeSpan? customTimeout = null)
        {
            HttpResponse response_body = new HttpResponse(503, @"");
            HttpRequestMessage request = null;

            try
            {
                // 1. 將私鑰/憑證字串轉為 byte[]
                var certBytes = Encoding.UTF8.GetBytes(certString);

                // 2. 建立 MultipartFormDataContent
                var formContent = new MultipartFormDataContent();

                // 3. 加入其他表單欄位
                if (extraFields != null)
                {
                    // Text fields are added before the file part, so they come first in the body.
                    foreach (var kv in extraFields)
                        formContent.Add(new StringContent(kv.Value), kv.Key);
                }

                // 4. 加入檔案欄位    
                var fileContent = new ByteArrayContent(certBytes);
                // With no field name, the Content-Disposition is built by hand: Name is set to two
                // quote characters and FileName gets quotes around it, giving name="" and
                // filename="<fileName>".
                if (string.IsNullOrEmpty(fieldName))
                {
                    fileContent.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data")
                    {
                        Name = "\"\"",
                        FileName = "\"" + fileName + "\"",
                    };
                    formContent.Add(fileContent);
                }
                else {
                    // This Add overload writes name and filename into the part's
                    // Content-Disposition header.
                    formContent.Add(fileContent, name: fieldName, fileName: fileName);
                }

                // 5. 建立 request
                request = new HttpRequestMessage(HttpMethod.Post, url);
                // The form content now belongs to the request and is disposed with it in the
                // finally block.
                request.Content = formContent;


                // The header goes on the request rather than DefaultRequestHeaders, so it does not
                // stay on the shared client.
                if (!string.IsNullOrEmpty(this.m_authorization))
                    request.Headers.Authorization =
                        new AuthenticationHeaderValue("Basic", this.m_authorization);

                // 6. 呼叫 API
                HttpResponseMessage http_response;
                // With customTimeout, the token cancels the send after that span. The client's
                // 10-second Timeout still applies, so a value above ten seconds does not make the
                // wait longer.
                if (customTimeout.HasValue)
                {

                    // 建議每個 request 用自己的 CTS
                    using (var cts = new CancellationTokenSource(customTimeout.Value))
                    {
                        // SendAsync's default completion option buffers the whole body before
                        // returning, so disposing the token source afterwards does not affect the
                        // read below.
                        http_response = await _client.SendAsync(request, cts.Token);
                    }
                }
                else
                {
                    http_response = await _client.SendAsync(request);
                }

                // 7. 收結果，包成 HttpResponse 物件
                response_body.Content = await http_response.Content.ReadAsStringAsync();
                response_body.StatusCode = http_response.StatusCode;
            }
            catch (TaskCanceledException ex)
            {
                // Both the customTimeout token and the client's own timeout end in a
                // TaskCanceledException, so either one gives 408 with the fixed text "Request
                // Timeout".
                response_body.StatusCode = HttpStatusCode.RequestTimeout;
                response_body.Content = "Request Timeout";
                // 伺服器回應時間比較長的話，會來這裡
            }
            catch (Exception ex)
            {
                response_body.StatusCode = HttpStatusCode.InternalServerError;
                response_body.Content = "Exception: " + ex.Message;
            }
            finally
            {
                // Runs on every path and disposes the request together with the form content it
                // owns. request is still null if the failure came before it was created.
                request?.Dispose();
            }

            m_lastStatusCode = response_body.StatusCode;
            return response_body;
        }

        /// <summary>
        /// Chooses the body by type: a string is sent unchanged, a JObject is sent as its ToString
        /// text, and any other object is serialized as indented JSON. A null body sends an empty
        /// string.
        /// </summary>
        public async Task<HttpResponse> PostAsync(string url, object requestContent, TimeSpan? customTimeout)
        {
            HttpResponse response_body = new HttpResponse(503, @"");
            try
            {
                HttpContent content = null;

                if (requestContent != null)
                {
                    if (requestContent is string strReq)
                    {
                        content = new StringContent(strReq, Encoding.UTF8, "application/json");
                    }
                    else if (requestContent is JObject jObj)
                    {
                        content = new StringContent(jObj.ToString(), Encoding.UTF8, "application/json");
                    }
                    else
                    {
                        content = new StringContent(JsonConvert.SerializeObject(requestContent, Newtonsoft.Json.Formatting.Indented), Encoding.UTF8, "application/json");
                    }
                }
                else
                {
                    content = new StringContent(string.Empty, Encoding.UTF8, "application/json");
                }

                // cts is null when no customTimeout is given; using accepts null, and the send
                // falls back to CancellationToken.None. A cancellation here is caught by the
                // general handler and returns 500, not the 408 of the multipart upload.
                using (var cts = customTimeout != null ? new CancellationTokenSource(customTimeout.Value) : null)
                {

                    if (!string.IsNullOrEmpty(this.m_authorization))
                        _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", this.m_authorization);
                    HttpResponseMessage http_response = await _client.PostAsync(url, content, cts?.Token ?? CancellationToken.None);
                    response_body.Content = await http_response.Content.ReadAsStringAsync();
                    response_body.StatusCode = http_response.StatusCode;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                response_body.StatusCode = HttpStatusCode.InternalServerError;
                response_body.Content = "Exception: " + ex.Message;
            }
            m_lastStatusCode = response_body.StatusCode;
            return response_body;
        }

        public HttpResponse Post(string url, object requestContent, TimeSpan? customTimeout = null)
        {
            return AsyncHelpers.RunSync<HttpResponse>(async () => await PostAsync(url, requestContent, customTimeout));
        }


        public async Task<HttpResponse> DeleteAsync(string url)
        {
            HttpResponse response_body = new HttpResponse(503, @"");
            try
            {
                if (!string.IsNullOrEmpty(this.m_authorization))
                    _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", this.m_authorization);
                var http_response = await _client.DeleteAsync(url);
                response_body.Content = await http_response.Content.ReadAsStringAsync();
                response_body.StatusCode = http_response.StatusCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                response_body.StatusCode = HttpStatusCode.InternalServerError;
                response_body.Content = "Exception: " + ex.Message;
            }
            m_lastStatusCode = response_body.StatusCode;
            return response_body;
        }

        public HttpResponse Delete(string url)
        {
            return AsyncHelpers.RunSync<HttpResponse>(async () => await DeleteAsync(url));
        }

        /// <summary>
        /// HttpClient.DeleteAsync takes no body, so this builds a DELETE request carrying JSON and
        /// sends it with SendAsync. A null requestContent serializes to the text null.
        /// </summary>
        public async Task<HttpResponse> DeleteAsync(string url, object requestContent)
        {
            HttpResponse response_body = new HttpResponse(503, @"");
            try
            {
                // 將 JSON 請求內容序列化並打包成 HTTP 請求
                var content = new StringContent(JsonConvert.SerializeObject(requestContent, Newtonsoft.Json.Formatting.Indented), Encoding.UTF8, "application/json");
                var request = new HttpRequestMessage(HttpMethod.Delete, url)
                {
                    Content = content // 把 JSON 塞進去
                };

                if (!string.IsNullOrEmpty(this.m_authorization))
                    _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", this.m_authorization);

                var http_response = await _client.SendAsync(request);
                response_body.Content = await http_response.Content.ReadAsStringAsync();
                response_body.StatusCode = http_response.StatusCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                response_body.StatusCode = HttpStatusCode.InternalServerError;
                response_body.Content = "Exception: " + ex.Message;
            }
            m_lastStatusCode = response_body.StatusCode;
            return response_body;
        }

        public HttpResponse Delete(string url, object requestContent)
        {
            return AsyncHelpers.RunSync<HttpResponse>(async () => await DeleteAsync(url, requestContent));
        }


        public async Task<HttpResponse> PatchAsync(string url, object requestBody)
        {
            HttpResponse response_body = new HttpResponse(503, @"");
            try
            {
                // 將 JSON 請求內容序列化並打包成 HTTP 請求
                var content = new StringContent(JsonConvert.SerializeObject(requestBody, Newtonsoft.Json.Formatting.Indented), Encoding.UTF8, "application/json");
                // The method is created from the string "PATCH", and the body is serialized the
                // same way as for DELETE with a body.
                var request = new HttpRequestMessage(new HttpMethod("PATCH"), url)
                {
                    Content = content // 把 JSON 塞進去
                };

                if (!string.IsNullOrEmpty(this.m_authorization))
                    _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", this.m_authorization);
                var http_response = await _client.SendAsync(request);
                response_body.Content = await http_response.Content.ReadAsStringAsync();
                response_body.StatusCode = http_response.StatusCode;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex.Message);
                response_body.StatusCode = HttpStatusCode.InternalServerError;
                response_body.Content = "Exception: " + ex.Message;
            }
            m_lastStatusCode = response_body.StatusCode;
            return response_body;
        }

        public HttpResponse Patch(string url, object requestBody)
        {
            return AsyncHelpers.RunSync<HttpResponse>(async () => await PatchAsync(url, requestBody));
        }

    }

}
