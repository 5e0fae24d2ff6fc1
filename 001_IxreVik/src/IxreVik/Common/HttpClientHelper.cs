/*
 * Extension helpers that build a decompressing HttpClient and send GET or POST requests
 * synchronously. SimpleGet and SimplePost call SimpleSend, which delegates to
 * SimpleSend_Without_EnsureSuccessStatusCode and then throws HttpRequestException on a non-success
 * status; the body is then read as a string. Parameter pairs become a query string for GET or a
 * form-encoded body for POST. Every wait on a task goes through TaskHelper.WaitResultSafeForUI, so
 * these methods return plain values rather than tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Runtime.InteropServices.Marshalling;

namespace IxreVik.Common
{
    public static class HttpClientHelper
    {
        public static System.Net.Http.HttpClient CreateHttpClientSupportGZip(bool useProxy,double timeoutSeconds=3)
        {
            // The handler decompresses both GZip and Deflate responses, while the Accept-Encoding
            // header added below advertises only gzip.
            var socketsHandler = new SocketsHttpHandler
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                UseProxy = useProxy,
                SslOptions =  new System.Net.Security.SslClientAuthenticationOptions()

            };

            // The client owns this handler and disposes it along with itself.
            var httpClient = new System.Net.Http.HttpClient(socketsHandler);

            httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
            // Applies to every request sent through this client, with a default of 3 seconds. The
            // same value is also passed as the wait limit when SimpleGet and SimplePost read the
            // body.
            httpClient.Timeout = TimeSpan.FromSeconds(timeoutSeconds);

            return httpClient;

        }


        public static string SimpleGet(this System.Net.Http.HttpClient httpClient, string url, IEnumerable<KeyValuePair<string, string>>? nameValueCollection = null, bool asAjax = false,bool acceptJson=false)
        {
            var content = httpClient.SimpleSend(HttpMethod.Get, url, nameValueCollection, asAjax, acceptJson);
            // Reading the body is a separate blocking wait from sending the request, and it is
            // given the client's Timeout as its limit.
            string result = IxreVik.Common.TaskHelper.WaitResultSafeForUI(content.ReadAsStringAsync(), httpClient.Timeout);
            return result;
        }

        public static string SimplePost(this System.Net.Http.HttpClient httpClient, string url, IEnumerable<KeyValuePair<string, string>>? nameValueCollection = null,bool asAjax=false, bool acceptJson = false)
        {
            var content = httpClient.SimpleSend(HttpMethod.Post, url, nameValueCollection, asAjax, acceptJson);
            string result = IxreVik.Common.TaskHelper.WaitResultSafeForUI(content.ReadAsStringAsync(), httpClient.Timeout);
            return result;
        }

        /// <summary>
        ///发送请求，并确保请求成功
        ///如果请求失败，抛出异常 HttpRequestException
        /// </summary>
        /// <param name="httpClient"></param>
        /// <param name="httpMethod"></param>
        /// <param name="url"></param>
        /// <param name="nameValueCollection"></param>
        /// <param name="asAjax"></param>
        /// <param name="acceptJson"></param>
        /// <returns></returns>
        public static HttpContent SimpleSend(this System.Net.Http.HttpClient httpClient, HttpMethod httpMethod, string url, IEnumerable<KeyValuePair<string, string>>? nameValueCollection = null, bool asAjax = false, bool acceptJson = false)
        {
            var response = httpClient.SimpleSend_Without_EnsureSuccessStatusCode(httpMethod, url, nameValueCollection, asAjax, acceptJson);
            // Throws HttpRequestException for any status outside 200–299 before the content is
            // handed back.
            response.EnsureSuccessStatusCode();

            return response.Content;
        }

        /// <summary>
        /// 发送请求，不确保请求成功，错误由用户处理，例如检查不同的HTTP状态码
        /// </summary>
        /// <param name="httpClient"></param>
        /// <param name="httpMethod"></param>
        /// <param name="url"></param>
        /// <param name="nameValueCollection"></param>
        /// <param name="asAjax"></param>
        /// <param name="acceptJson"></param>
        /// <returns></returns>
        public static HttpResponseMessage SimpleSend_Without_EnsureSuccessStatusCode(this System.Net.Http.HttpClient httpClient, HttpMethod httpMethod, string url, IEnumerable<KeyValuePair<string, string>>? nameValueCollection = null, bool asAjax = false, bool acceptJson = false)
        {
            var request = new HttpRequestMessage(httpMethod, url);
            if (asAjax)
            {
                request.Headers.Add("X-Requested-With", "XMLHttpRequest");
            }
            if (acceptJson)
            {
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            }
            // A null or empty collection leaves the URL and content untouched for any method.
            if (nameValueCollection != null && nameValueCollection.Any())
            {
                if (httpMethod == HttpMethod.Get)
                {
                    // Replaces the URI with the url plus an escaped query. For example, the pairs
                    // (q, "a b") and (n, "1") produce url?q=a%20b&n=1.
                    request.RequestUri = new Uri(url + "?" + string.Join("&", nameValueCollection.Select(x=> Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)).ToArray()));
                }
                else if (httpMethod == HttpMethod.Post)
                {
                    // Sends the pairs as application/x-www-form-urlencoded content.
                    request.Content = new FormUrlEncodedContent(nameValueCollection);
                }
                else
                {
                    // Methods other than GET and POST are rejected only when parameters are
                    // supplied; without parameters they are sent unchanged.
                    throw new NotImplementedException();
                }
            }

            var response = IxreVik.Common.TaskHelper.WaitResultSafeForUI(httpClient.SendAsync(request));  //这里的WaitResultSafeForUI不使用超时，原因是：假设客户下载一个视频，一个视频非常大，会导致超时时间不够用
            return response;
        }




    }
}
