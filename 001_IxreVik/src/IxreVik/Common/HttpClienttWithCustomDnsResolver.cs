/*
 * Builds HttpClient instances whose TCP connections are opened to the host string returned by a
 * caller-supplied resolver rather than through normal DNS. The static constructor runs
 * InitiateSSLTrust once on first use of the type, setting a process-wide certificate check. Each
 * instance gets its own SocketsHttpHandler, built and configured before the base HttpClient
 * constructor receives it.
 */
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;


namespace IxreVik.Common;

public class HttpClienttWithCustomDnsResolver : HttpClient
{
    static HttpClienttWithCustomDnsResolver()
    {
        InitiateSSLTrust();
    }

    public static void InitiateSSLTrust()
    {
        try
        {
            // The callback accepts a certificate only when no policy errors are reported; an
            // exception from the assignment is written to the console and not rethrown, so type
            // initialization still completes.
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }
        catch (Exception e)
        {
            System.Console.WriteLine(e);
        }
    }

    //只有这个做法才能实现正确的 手动 dns 解析 + httpClient 重用
    private static SocketsHttpHandler CreateSocketsHttpHandler(Func<string, string> dnsResolver, Action<HttpMessageHandler>? handlerConfigAction = null)
    {
        var socketsHttpHandler = new SocketsHttpHandler
        {
            ConnectCallback = async (context, cancellationToken) =>
            {
                // 访问时在此设置目标IP，或者使用某些规则设置
                var dnsEndPoint = new DnsEndPoint(dnsResolver.Invoke(context.DnsEndPoint.Host), context.DnsEndPoint.Port);
                var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    await socket.ConnectAsync(dnsEndPoint, cancellationToken).ConfigureAwait(false);
                }
                catch
                {
                    socket.Dispose();
                    throw;
                }
                // Passing true makes the stream own the socket, so disposing the connection stream
                // also closes the socket.
                return new NetworkStream(socket, true);
            }
        };
        //校验https证书
        socketsHttpHandler.SslOptions.RemoteCertificateValidationCallback = (sender, cert, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        //自动解压gzip之类的
        socketsHttpHandler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

        // Runs after the defaults above, so the action can override the connect callback, the
        // certificate check or decompression.
        handlerConfigAction?.Invoke(socketsHttpHandler);

        return socketsHttpHandler;
    }

    public HttpClienttWithCustomDnsResolver(Func<string, string> dnsResolver, Action<HttpMessageHandler>? handlerConfigAction = null) : base(CreateSocketsHttpHandler(dnsResolver, handlerConfigAction))
    {
    }
}
