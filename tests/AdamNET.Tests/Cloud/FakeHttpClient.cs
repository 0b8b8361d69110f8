/*
 * Test doubles for EdgeHubLib's HTTP client and token refresh timer. Tests chain Answer calls to
 * register rules, hand the fake to EdgeHubLib, then read Requests to check the method, URL and
 * body of every call in order. Every verb funnels through Send, and the async variants only wrap
 * the synchronous result.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Advantech.AdamForm;
using Advantech.EdgeHub.Library;

namespace AdamNET.Tests.Cloud
{
    /// <summary>
    /// Records each request and answers it from the first rule whose URL part the URL contains
    /// (404 when none does).
    /// </summary>
    internal class FakeHttpClient : IAdvHttpClient
    {
        /// <summary>
        /// Each entry is method, URL and body; the multipart Post stores the certificate string as
        /// its body.
        /// </summary>
        public readonly List<Tuple<string, string, object>> Requests = new List<Tuple<string, string, object>>();
        private readonly List<Tuple<string, HttpResponse>> m_rules = new List<Tuple<string, HttpResponse>>();

        /// <summary>
        /// Returns the same fake so rules can be chained; order matters because earlier rules win
        /// when several parts match.
        /// </summary>
        public FakeHttpClient Answer(string urlPart, int status, string content)
        {
            m_rules.Add(Tuple.Create(urlPart, new HttpResponse(status, content)));
            return this;
        }

        private HttpResponse Send(string method, string url, object body)
        {
            Requests.Add(Tuple.Create(method, url, body));
            foreach (Tuple<string, HttpResponse> rule in m_rules)
            {
                if (url.Contains(rule.Item1))
                {
                    // The rule's response object itself is returned, so repeated matching requests
                    // get the same instance.
                    return rule.Item2;
                }
            }
            return new HttpResponse(404, "");
        }

        /// <summary>
        /// Always OK, whatever status Send returned.
        /// </summary>
        public HttpStatusCode LastStatusCode { get { return HttpStatusCode.OK; } }
        public void ClearCookies() { }
        public bool SetAuthorization(string user, string password) { return true; }
        public HttpResponse Delete(string url) { return Send("DELETE", url, null); }
        public HttpResponse Delete(string url, object requestContent) { return Send("DELETE", url, requestContent); }
        public Task<HttpResponse> DeleteAsync(string url) { return Task.FromResult(Delete(url)); }
        public Task<HttpResponse> DeleteAsync(string url, object requestContent) { return Task.FromResult(Delete(url, requestContent)); }
        public void Dispose() { }
        public HttpResponse Get(string url) { return Send("GET", url, null); }
        public Task<HttpResponse> GetAsync(string url) { return Task.FromResult(Get(url)); }
        public HttpResponse Patch(string url, object requestBody) { return Send("PATCH", url, requestBody); }
        public Task<HttpResponse> PatchAsync(string url, object requestBody) { return Task.FromResult(Patch(url, requestBody)); }
        public HttpResponse Post(string url, object requestContent, TimeSpan? customTimeout = null) { return Send("POST", url, requestContent); }
        public HttpResponse Post(string url, string fieldName, string fileName, string certString, IDictionary<string, string> extraFields = null, TimeSpan? customTimeout = null) { return Send("POST", url, certString); }
        /// <summary>
        /// Completes synchronously through Task.FromResult, so awaiting code continues at once.
        /// </summary>
        public Task<HttpResponse> PostAsync(string url, object requestContent, TimeSpan? customTimeout) { return Task.FromResult(Post(url, requestContent, customTimeout)); }
        public HttpResponse Put(string url, object requestContent) { return Send("PUT", url, requestContent); }
        public Task<HttpResponse> PutAsync(string url, object requestContent) { return Task.FromResult(Put(url, requestContent)); }
    }

    internal class FakeRefreshTimer : IRefreshTimer
    {
        /// <summary>
        /// Just a flag; tests read it to see whether login started or logout stopped the token
        /// refresh.
        /// </summary>
        public bool Enabled { get; set; }
        public event EventHandler Tick;
    }
}
