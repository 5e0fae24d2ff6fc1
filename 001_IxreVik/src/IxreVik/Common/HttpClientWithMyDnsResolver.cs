/*
 * Creates HttpClient instances whose connections go to the address returned by the static
 * DnsResolve delegate instead of normal DNS, passing that delegate and an optional handler-setup
 * action to the base class.
 */
using System.Net.Http;
using System.Net.Sockets;


namespace IxreVik.Common;

public class HttpClientWithMyDnsResolver : HttpClienttWithCustomDnsResolver
{
    public static Func<string, string> DnsResolve;

    /// <summary>
    /// DnsResolve is read when the constructor runs, so assign it first; a null value makes each
    /// later connection attempt fail when the callback invokes it.
    /// </summary>
    public HttpClientWithMyDnsResolver(Action<HttpMessageHandler>? handlerConfigAction = null) : base(DnsResolve, handlerConfigAction)
    {
    }

    public static HttpClientWithMyDnsResolver CreateHttpClientWithMyDnsResolver_just_an_example()
    {
        return new HttpClientWithMyDnsResolver(handler =>
        {
            if (handler is HttpClientHandler httpClientHandler)
            {
                httpClientHandler.AllowAutoRedirect = false;
            }
            else if (handler is SocketsHttpHandler socketsHttpHandler)
            {
                socketsHttpHandler.ConnectTimeout = TimeSpan.FromSeconds(10);
            }
            else
            {
                throw new NotSupportedException();
            }
        });
    }
}
