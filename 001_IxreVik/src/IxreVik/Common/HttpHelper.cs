/*
 * Sends one HTTP request and returns the response body as a string, either through HttpClient or
 * through the older HttpWebRequest. The HttpRequestMessage overloads build a fresh handler and
 * client per call, apply timeout, cookies, proxy and headers, then hand off to the HttpClient
 * overload. That overload reads the whole body, throws for status 500 and above, and runs the work
 * through TaskHelper.DoTaskWithTimeout with one extra second of allowance. The "Safe" variants
 * start from an empty result string and return it unchanged unless their success callback stores a
 * body. Example1 and Example2 show calling patterns.
 */
using System.Net;
using System.Net.Http;
using System.Text;

namespace IxreVik.Common;

/// <summary>要发http请求, 特别是 post 请求的话, 尽量使用此帮助类. 因为老版本的 HttpWebRequest 在发超大文本的数据包时(例如超过 1MB), 经常遇到如下错误:  发送失败，基础连接已经关闭: The underlying connection was closed: Unable to write data to the transport connection: The I/O operation has been aborted because of either a thread exit or an application request. 。</summary>
[Obsolete("请尽量使用 HttpClientHelper")]
public static class HttpHelper
{
    public static void Example1()
    {
        try
        {
            // Posts two form fields to a local test endpoint; any exception is printed and logged
            // rather than passed to the caller.
            Console.WriteLine(GetResponseStringSafe(new HttpRequestMessage
            {
                RequestUri = new Uri("http://localhost:7009/Test/TestJsonResult"),
                Method = HttpMethod.Post,
                Content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "message", "m1" },
                    { "number", "99" }
                })
            }));
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception.Message);
            log.Error(exception.Message, exception);
        }
    }

    public static void Example2(string url, List<Cookie> cookies)
    {
        // Each call builds its own handler, cookie jar and client, so no connections or cookies
        // carry over between calls.
        using (var socketsHttpHandler = new SocketsHttpHandler())
        {
            socketsHttpHandler.CookieContainer = new CookieContainer();
            socketsHttpHandler.PooledConnectionIdleTimeout = TimeSpan.FromSeconds(30);
            socketsHttpHandler.MaxConnectionsPerServer = 1000;

            if (cookies != null)
            {
                foreach (var cookie in cookies)
                {
                    socketsHttpHandler.CookieContainer.Add(new Cookie(cookie.Name, cookie.Value, "/", new Uri(url).Host));
                }
            }

            using (var httpClient = new HttpClient(socketsHttpHandler))
            {
                    // A 15-second client timeout; GetResponseStringSafe then allows 16000 ms in
                    // total for the outer limit.
                    httpClient.Timeout = TimeSpan.FromSeconds(15);

                    using (var httpRequestMessage = new HttpRequestMessage())
                    {
                        httpRequestMessage.RequestUri = new Uri(url);
                        // No method is set, so the HttpRequestMessage default of GET is sent.
                        var str = GetResponseStringSafe(httpClient, httpRequestMessage);
                        log.Info($"read count = {str.Length} byte for url: {url}");

                        log.Info("end url = " + url);
                    }
            }
        }
    }


    /// <summary>基于 HttpClient 实现的.   1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明
    /// 2. httpClient 对象应当尽量重用. 不要每次都 new 一个新的</summary>
    [Obsolete("1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明2. httpClient 对象应当尽量重用. 不要每次都 new 一个新的")]
    public static string GetResponseStringSafe(HttpRequestMessage httpRequestMessage, int timeOutMilliseconds = 15000, CookieContainer cookieContainer = null, Dictionary<string, string> headers = null, WebProxy webProxy = null)
    {
//发http请求, 特别是 post 请求的话, 尽量不要使用 HttpWebRequest. 因为 HttpWebRequest 在发超大文本的数据包时(例如超过 1MB), 经常遇到如下错误.
        //    发送失败，基础连接已经关闭: The underlying connection was closed: Unable to write data to the transport connection: The I/O operation has been aborted because of either a thread exit or an application request. 。
        //连接关闭。
        //https://security.stackexchange.com/questions/180247/attacker-sending-large-form-data-results-in-error-10054-a-connection-request#180271

        using (var httpClientHandler = new HttpClientHandler())
        {
            // These settings live on a handler made for this call only; when a cookieContainer is
            // passed, cookies set by the response are stored in it and stay visible to the caller.
            httpClientHandler.MaxConnectionsPerServer = 1000;
            if (cookieContainer != null)
            {
                httpClientHandler.CookieContainer = cookieContainer;
            }

            if (webProxy != null)
            {
                httpClientHandler.Proxy = webProxy;
            }

            using (var httpClient = new HttpClient(httpClientHandler))
            {
                if (headers != null)
                {
                    foreach (var kv in headers)
                    {
                        // Headers go on DefaultRequestHeaders of this one-off client; Add
                        // validates names and throws for a content header name such as
                        // Content-Type.
                        httpClient.DefaultRequestHeaders.Add(kv.Key, kv.Value);
                    }
                }

                // Example: the default 15000 gives a 15-second client timeout, and the HttpClient
                // overload then allows 16000 ms overall.
                httpClient.Timeout = TimeSpan.FromMilliseconds(timeOutMilliseconds);
                // The client and handler are disposed when this returns, which happens only after
                // the body has been read to the end.
                return GetResponseStringSafe(httpClient, httpRequestMessage);
            }
        }
    }

    /// <summary>
    /// The logger name is built from nameof values, giving IxreVik.Common.HttpHelper.
    /// </summary>
    private static TorteRa.LogWrapper log = TorteRa.MyLogManager.GetLogger(nameof(IxreVik) + "." + nameof(Common) + "." + nameof(HttpHelper), true);

    /// <summary>不推荐使用此函数, 1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明 2. httpClient 对象应当尽量重用. 不要每次都 new 一个新的</summary>
    [Obsolete(".Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明")]
        public static string GetResponseStringSafe(HttpClient            httpClient,
                                               HttpRequestMessage                                            httpRequestMessage) => GetResponseStringSafe(httpClient, httpRequestMessage, Encoding.UTF8);

    /// <summary>不推荐使用此函数, 1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明 2. httpClient 对象应当尽量重用. 不要每次都 new 一个新的</summary>
    [Obsolete(".Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明")]
    public static string GetResponseStringSafe(HttpClient            httpClient,
                                               HttpRequestMessage    httpRequestMessage,
                                               Encoding              encoding)
    {
        // Stays empty unless the success callback below stores the body.
        String strResult = "";

        // Sending, reading and the status check all happen inside this delegate so the whole
        // sequence runs under the outer time limit.
        Func<String> responseHandler = () =>
                                     {
                                         log.Debug("Begin client.SendAsync");

                                         var response = httpClient.SendAsync(httpRequestMessage).WaitResultSafeForUI();

                                         try
                                         {
                                             log.Debug("Begin response.Content");
                                             // The response is disposed in the finally block
                                             // whether reading succeeds or throws, so the
                                             // connection is released on both paths.
                                             using (var httpContent = response.Content)
                                             {
                                                 using (var responseStream = httpContent.ReadAsStreamAsync().WaitResultSafeForUI(httpClient.Timeout))
                                                 {

                                                     log.Debug("Begin StreamReader");
                                                     using (var sr = new StreamReader(responseStream, encoding))
                                                     {
                                                         log.Debug("Begin ReadToEnd");
                                                         var strResponse = sr.ReadToEnd();
                                                         log.Debug("End ReadToEnd");

                                                         // The status is checked only after the whole body is
                                                         // read so the thrown message can include it; e.g.
                                                         // 503 throws, while 404 or 302 return the body as
                                                         // normal text.
                                                         var statusCode = response.StatusCode;
                                                         if ((int)statusCode >= 500)
                                                         {
                                                             throw new Exception($"error:\nStatusCode={statusCode}\n\nstrResponse:\n{strResponse}");
                                                         }

                                                         return strResponse;
                                                     }
                                                 }
                                             }
                                         }
                                         finally
                                         {
                                             response?.Dispose();
                                         }
                                         
                                     }
                                     ;

        // The outer limit is the client Timeout plus one second, so the client's own timeout has
        // the chance to fire first; e.g. 15 s becomes 16000 ms.
        var delay = httpClient.Timeout;
        delay = delay.Add(TimeSpan.FromSeconds(1));
        TaskHelper.DoTaskWithTimeout(responseHandler, (int)delay.TotalMilliseconds,
                                         (strResponse) =>
                                        {
                                            log.Debug("End GetResponseStringSafe");
                                            // The only place strResult is assigned.
                                            strResult = strResponse;
                                        },
                                         () =>
                                        {
                                            // This callback only logs; it does not cancel the send
                                            // and leaves strResult unchanged.
                                            log.Error("Timeout of request");
                                        });
        return strResult;
    }

    /// <summary>不要轻易使用这个函数, 除非你很小心的验证过代码严谨性.   1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明 2. 建议改用 HttpClient</summary>
    [Obsolete("1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明请使用2. 建议改用 HttpClient")]
    public static string GetResponseStringSafe(HttpWebRequest request, int timeOutMilliseconds = 15000) => GetResponseStringSafe(request, Encoding.UTF8, timeOutMilliseconds);

    /// <summary>1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明 2. httpClient 对象应当尽量重用. 不要每次都 new 一个新的</summary>
    [Obsolete("1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明2. httpClient 对象应当尽量重用. 不要每次都 new 一个新的")]
    public static string GetResponseString(HttpRequestMessage httpRequestMessage, Encoding encoding = null, int timeOutMilliseconds = 15000, CookieContainer cookieContainer = null)
    {
        // Same steps as the HttpClient overload but without the outer time-limit wrapper: the
        // caller blocks until the body is read or the client times out, and every exception
        // reaches the caller.
        using (var httpclientHandler = new HttpClientHandler())
        {
            httpclientHandler.MaxConnectionsPerServer = 1000;
            if (cookieContainer != null)
            {
                httpclientHandler.CookieContainer = cookieContainer;
            }
            using (var httpClient = new HttpClient(httpclientHandler))
            {
                httpClient.Timeout = TimeSpan.FromMilliseconds(timeOutMilliseconds);
                var response = httpClient.SendAsync(httpRequestMessage).WaitResultSafeForUI();
                try
                {
                    using (var httpContent = response.Content)
                    {
                        using (var responseStream = httpContent.ReadAsStreamAsync().WaitResultSafeForUI(httpClient.Timeout))
                        {
                            // A null encoding falls back to UTF-8; this is resolved only once the
                            // stream is open, just before decoding.
                            if (encoding == null)
                            {
                                encoding = Encoding.UTF8;
                            }

                            using (var sr = new StreamReader(responseStream, encoding))
                            {
                                var strResponse = sr.ReadToEnd();
                                var statusCode  = response.StatusCode;
                                // As in the other HttpClient path, status 500 and above throws
                                // with the body in the message, and lower codes return the body.
                                if ((int)statusCode >= 500)
                                {
                                    throw new Exception($"error:\nStatusCode={statusCode}\n\nstrResponse:\n{strResponse}");
                                }

                                return strResponse;
                            }
                        }
                    }
                }
                finally
                {
                    response?.Dispose();
                }
            }
        }
    }

    /// <summary>不要轻易使用这个函数, 除非你很小心的验证过代码严谨性.   1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明 2. 建议改用 HttpClient</summary>
    [Obsolete("1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明请使用2. 建议改用 HttpClient")]
    public static string GetResponseStringSafe(HttpWebRequest request, System.Text.Encoding encoding, int timeOutMilliseconds = 15000)
    {
        string strResult = "";
        // HttpWebRequest.Timeout limits getting the response; the outer limit is one second
        // longer, e.g. 15000 ms becomes 16000 ms.
        request.Timeout = timeOutMilliseconds;
//发http请求, 而且 Connection 是 close 时, 一定要看清楚; 否则会导致远端服务器主动断开连接 但本地仍然保持连接 netstat -anop |grep 'CLOSE_WAIT'  | wc -l 大量增加的问题
        if (request.KeepAlive == false || request.Headers["Connection"] == "close")
        {
            // This only logs; the request is still sent with keep-alive off or Connection: close.
            log.Error("request.KeepAlive == false || request.Headers[\"Connection\"] == \"close\" 会导致在 502 Bad Gateway 等错误时, 服务端断开连接但本地请求仍然保持连接, 大量请求时, 本地产生大量 CLOSE_WAIT, 导致本地网络瘫痪. (dotnet core 2.2 及以下版本测试)");
        }

        // GetResponse throws WebException for error statuses, so unlike the HttpClient paths a 4xx
        // or 5xx body is not returned here.
        TaskHelper.DoTaskWithTimeout(() =>
                                     {
                                         log.Debug("Begin GetResponse");
                                         using (var response = request.GetResponse())
                                         {
                                             log.Debug("Begin GetResponseStream");
                                             using (var responseStream = response.GetResponseStream())
                                             {
                                                 log.Debug("Begin StreamReader");
                                                 using (var sr = new StreamReader(responseStream, encoding))
                                                 {
                                                     log.Debug("Begin ReadToEnd");
                                                     var strResponse = sr.ReadToEnd();
                                                     log.Debug("End ReadToEnd");
                                                     return strResponse;
                                                 }
                                             }
                                         }
                                     },
                                       timeOutMilliseconds + 1000,
                                       (strResponse) =>
                                       {
                                           log.Debug("End GetResponseStringSafe");
                                           strResult = strResponse;
                                       },
                                       () =>
                                       {
                                           log.Error("Timeout of request");
                                           // Aborting makes a GetResponse or read still in
                                           // progress end with a WebException; strResult is not
                                           // touched here.
                                           request.Abort();
                                       })
                       ;


        // Empty unless the success callback stored the body.
        return strResult;
    }

    /// <summary>1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明 2. 建议改用 HttpClient</summary>
    [Obsolete("1 .Net 5.0 之后的版本估计已经不需要这个了, 具体参见此代码 region 外的说明请使用2. 建议改用 HttpClient")]
    public static string GetResponseString(HttpWebRequest request, Encoding encoding)
    {
        // Plain synchronous read: request.Timeout keeps whatever the caller set, no outer limit is
        // added, and WebException from error statuses reaches the caller.
        log.Debug("Begin GetResponse");
        using (var response = request.GetResponse())
        {
            log.Debug("Begin GetResponseStream");
            using (var responseStream = response.GetResponseStream())
            {
                log.Debug("Begin StreamReader");
                using (var sr = new StreamReader(responseStream, encoding))
                {
                    log.Debug("Begin ReadToEnd");
                    var strResponse = sr.ReadToEnd();
                    log.Debug("End ReadToEnd");
                    return strResponse;
                }
            }
        }
    }
}
