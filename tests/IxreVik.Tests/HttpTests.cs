/*
 * Tests for the HTTP helpers against a local TestHttpServer, started per test instance and
 * disposed with it. The tests use three paths on that server. gzip reads as hello gzip through the
 * compressing clients. echo answers the method, the query and the body separated by spaces, and
 * status/N answers code N with a body naming it.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using IxreVik.Common;
using IxreVik.MyMvc;
using Xunit;

#pragma warning disable SYSLIB0014, CS0618 // the helpers under test are marked obsolete

namespace IxreVik.Tests;

public class HttpTests : IDisposable
{
    private readonly TestHttpServer _server = new();

    public void Dispose() => _server.Dispose();

    [Fact]
    public void HttpClientHelper_GetsAndPostsThroughAGzipClient()
    {
        // Created per test and disposed at its end; it decodes the gzip path's answer to plain
        // text.
        using var client = HttpClientHelper.CreateHttpClientSupportGZip(false);
        Assert.Equal("hello gzip", client.SimpleGet(_server.Url + "gzip"));
        // GET puts the parameters in the query, with %20 for a space and %26 for &, and sends an
        // empty body.
        Assert.Equal("GET ?a=1%202&b=%26 ", client.SimpleGet(_server.Url + "echo", new Dictionary<string, string> { ["a"] = "1 2", ["b"] = "&" }));
        // POST sends them as a form body, where a space becomes +, and leaves the query empty.
        Assert.Equal("POST  a=1+2", client.SimplePost(_server.Url + "echo", new Dictionary<string, string> { ["a"] = "1 2" }));
        // With parameters, PUT throws NotImplementedException.
        Assert.Throws<NotImplementedException>(() =>
            client.SimpleSend(HttpMethod.Put, _server.Url + "echo", new Dictionary<string, string> { ["a"] = "1" }));
    }

    [Fact]
    public void StatusHandling_2xxGivesTheBody_4xxAnd5xxAsEachHelperSays()
    {
        using var client = HttpClientHelper.CreateHttpClientSupportGZip(false);
        // Any 2xx, here 201, returns the body.
        Assert.Equal("body of 201", client.SimpleGet(_server.Url + "status/201"));
        // SimpleSend throws on 404, while the variant without the success check returns the 500
        // response for the caller to inspect.
        Assert.Throws<HttpRequestException>(() => client.SimpleSend(HttpMethod.Get, _server.Url + "status/404"));
        Assert.Equal(HttpStatusCode.InternalServerError,
            client.SimpleSend_Without_EnsureSuccessStatusCode(HttpMethod.Get, _server.Url + "status/500").StatusCode);

        // HttpHelper returns the body of a 4xx and refuses a 5xx.
        Assert.Equal("body of 404", HttpHelper.GetResponseStringSafe(new HttpRequestMessage(HttpMethod.Get, _server.Url + "status/404")));
        Assert.Equal("body of 404", HttpHelper.GetResponseString(new HttpRequestMessage(HttpMethod.Get, _server.Url + "status/404")));
        // The thrown type is Exception itself, not HttpRequestException, and its message carries
        // StatusCode= with the status name.
        var error = Assert.Throws<Exception>(() => HttpHelper.GetResponseString(new HttpRequestMessage(HttpMethod.Get, _server.Url + "status/503")));
        Assert.Contains("StatusCode=ServiceUnavailable", error.Message);
    }

    [Fact]
    public void HttpHelper_ReadsThroughHttpWebRequest()
    {
        // The HttpWebRequest overloads keep the query from the URL. With an encoding,
        // GetResponseString throws WebException on 404, unlike the HttpRequestMessage overload
        // above.
        Assert.Equal("GET ?x=1 ", HttpHelper.GetResponseStringSafe((HttpWebRequest)WebRequest.Create(_server.Url + "echo?x=1")));
        Assert.Equal("GET ?x=2 ", HttpHelper.GetResponseString((HttpWebRequest)WebRequest.Create(_server.Url + "echo?x=2"), Encoding.UTF8));
        Assert.Throws<WebException>(() => HttpHelper.GetResponseString((HttpWebRequest)WebRequest.Create(_server.Url + "status/404"), Encoding.UTF8));
    }

    [Fact]
    public async Task HttpClientWithMyDnsResolver_ConnectsWhereTheCallersFunctionResolvesTheHost()
    {
        var asked = new List<string>();
        // DnsResolve is set through the type, so it is shared by every client of this type and
        // stays set after the test.
        HttpClientWithMyDnsResolver.DnsResolve = host => { asked.Add(host); return "127.0.0.1"; };
        using var client = new HttpClientWithMyDnsResolver();
        // The listener only answers its own host name.
        client.DefaultRequestHeaders.Host = "127.0.0.1:" + _server.Port;
        // The resolver function maps the URL's host to loopback, and the asked list shows it was
        // called once, with the bare host and no port.
        Assert.Equal("GET ?q=1 ", await client.GetStringAsync($"http://chess-server.invalid:{_server.Port}/echo?q=1"));
        Assert.Equal(new[] { "chess-server.invalid" }, asked);
    }

    [Fact]
    public void WebClientHelper_ZipsAndWebClientUnzips()
    {
        var data = Encoding.UTF8.GetBytes("zip me, zip me, zip me");
        // ZipData output is plain gzip, read back here with GZipStream.
        using (var unzip = new GZipStream(new MemoryStream(WebClientHelper.ZipData(data)), CompressionMode.Decompress))
        {
            var back = new MemoryStream();
            unzip.CopyTo(back);
            Assert.Equal(data, back.ToArray());
        }
        using var webClient = new WebClientSupportZipWithTimeout(5000);
        // The WebClient subclass decodes the gzip path to the same text as the HttpClient above.
        Assert.Equal("hello gzip", webClient.DownloadString(_server.Url + "gzip"));
    }
}
