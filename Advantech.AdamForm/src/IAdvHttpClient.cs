/*
 * Contract for an HTTP client with blocking and Task-based forms of GET, POST, PUT, PATCH and
 * DELETE, each returning the library's HttpResponse. It also sets credentials, clears cookies and
 * exposes the last status code.
 */
using Advantech.Common;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Threading.Tasks;

namespace Advantech.AdamForm
{
    public interface IAdvHttpClient
    {
        HttpStatusCode LastStatusCode { get; }
        void ClearCookies();
        bool SetAuthorization(string user, string password);
        HttpResponse Delete(string url);
        HttpResponse Delete(string url, object requestContent);
        Task<HttpResponse> DeleteAsync(string url);
        Task<HttpResponse> DeleteAsync(string url, object requestContent);
        /// <summary>
        /// Dispose is declared directly rather than through IDisposable, so a using statement
        /// cannot take this interface type.
        /// </summary>
        void Dispose();
        HttpResponse Get(string url);
        Task<HttpResponse> GetAsync(string url);
        HttpResponse Patch(string url, object requestBody);
        Task<HttpResponse> PatchAsync(string url, object requestBody);
        /// <summary>
        /// customTimeout defaults to null on both blocking Post overloads, but PostAsync requires
        /// it to be passed explicitly.
        /// </summary>
        HttpResponse Post(string url, object requestContent, TimeSpan? customTimeout = null);
        /// <summary>
        /// Takes a field name, file name, certificate string and optional extra string fields in
        /// place of an object body.
        /// </summary>
        HttpResponse Post(string url, string fieldName, string fileName, string certString, IDictionary<string, string> extraFields = null, TimeSpan? customTimeout = null);
        Task<HttpResponse> PostAsync(string url, object requestContent, TimeSpan? customTimeout);
        HttpResponse Put(string url, object requestContent);
        Task<HttpResponse> PutAsync(string url, object requestContent);      
    }
}
