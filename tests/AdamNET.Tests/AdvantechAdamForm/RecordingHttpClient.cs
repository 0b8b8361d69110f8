/*
 * A fake IAdvHttpClient for tests. Every HTTP verb, sync or async, ends in Answer, which appends
 * one "METHOD url [content]" line to Requests and returns a response built from Status and from
 * either BodyFor(url) or the fixed Body. The async methods wrap the synchronous result in a
 * finished task, so a request is recorded at the moment it is called and Requests keeps the order
 * of the calls. A test sets Status, Body or BodyFor before driving the code under test, then reads
 * Requests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Advantech.AdamForm;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>
    /// Records each request and answers with the status and body set for the test.
    /// </summary>
    internal class RecordingHttpClient : IAdvHttpClient
    {
        /// <summary>
        /// One entry per call, in call order. The content, when present, is joined through its
        /// string form after a single space.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        /// <summary>
        /// This value is used for every later response and for LastStatusCode, so setting it to 500
        /// partway through a test makes only the calls after that point fail.
        /// </summary>
        public int Status = 200;
        public string Body = "";
        /// <summary>
        /// When this is set it takes precedence over Body for every request.
        /// </summary>
        public Func<string, string> BodyFor;   // the body for a URL, when one answer does not fit all

        private HttpResponse Answer(string method, string url, object content)
        {
            // Null content adds nothing, so a GET is recorded as "GET url" with no trailing space.
            Requests.Add(method + " " + url + (content == null ? "" : " " + content));
            return new HttpResponse(Status, BodyFor != null ? BodyFor(url) : Body);
        }

        /// <summary>
        /// This reflects the current Status field rather than the status of the most recent
        /// request.
        /// </summary>
        public HttpStatusCode LastStatusCode { get { return (HttpStatusCode)Status; } }
        public void ClearCookies() { }
        /// <summary>
        /// Always reports success, so sessions built on this client never fail authorization.
        /// </summary>
        public bool SetAuthorization(string user, string password) { return true; }
        public HttpResponse Delete(string url) { return Answer("DELETE", url, null); }
        public HttpResponse Delete(string url, object requestContent) { return Answer("DELETE", url, requestContent); }
        public Task<HttpResponse> DeleteAsync(string url) { return Task.FromResult(Delete(url)); }
        public Task<HttpResponse> DeleteAsync(string url, object requestContent) { return Task.FromResult(Delete(url, requestContent)); }
        public void Dispose() { }
        public HttpResponse Get(string url) { return Answer("GET", url, null); }
        public Task<HttpResponse> GetAsync(string url) { return Task.FromResult(Get(url)); }
        public HttpResponse Patch(string url, object requestBody) { return Answer("PATCH", url, requestBody); }
        public Task<HttpResponse> PatchAsync(string url, object requestBody) { return Task.FromResult(Patch(url, requestBody)); }
        public HttpResponse Post(string url, object requestContent, TimeSpan? customTimeout = null) { return Answer("POST", url, requestContent); }
        /// <summary>
        /// The file-upload overload records only the file name as its content. The field name,
        /// certificate string and extra fields are dropped.
        /// </summary>
        public HttpResponse Post(string url, string fieldName, string fileName, string certString, IDictionary<string, string> extraFields = null, TimeSpan? customTimeout = null) { return Answer("POST", url, fileName); }
        /// <summary>
        /// The custom timeout is ignored, as it is in every overload.
        /// </summary>
        public Task<HttpResponse> PostAsync(string url, object requestContent, TimeSpan? customTimeout) { return Task.FromResult(Post(url, requestContent)); }
        public HttpResponse Put(string url, object requestContent) { return Answer("PUT", url, requestContent); }
        public Task<HttpResponse> PutAsync(string url, object requestContent) { return Task.FromResult(Put(url, requestContent)); }
    }

}
