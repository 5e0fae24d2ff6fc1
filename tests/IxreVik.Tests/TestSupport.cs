using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using IxreVik.Common.MyLogWrapper;
using Microsoft.Extensions.Logging;
using TorteRa;

// The logging configuration is process-wide, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: PCM2.Public.ReleaseTime("2026-12-14 08:30:00")]

namespace IxreVik.Tests;

internal static class TestSupport
{
    private static ConcurrentQueue<(int Level, string Target, string Message)> _entries = new();

    /// <summary>
    /// One provider for every capture: a class's static LogWrapper keeps the factory it first
    /// used, and through this provider it still reaches the current capture.
    /// </summary>
    private static readonly MyRustLoggerProvider Provider = new((level, target, msg) => _entries.Enqueue((level, target, msg)));

    /// <summary>
    /// Configures logging through the native-logger path and returns what the callback receives
    /// from now on. It is the configuration the tests start with and go back to.
    /// </summary>
    public static ConcurrentQueue<(int Level, string Target, string Message)> CaptureLog(LogLevel minLevel = LogLevel.Trace, bool logAllEndDate = false)
    {
        _entries = new ConcurrentQueue<(int, string, string)>();
        MyLogConfiger.ConfigByRust(Provider, minLevel, logAllEndDate);
        return _entries;
    }

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void ConfigureLogging() => CaptureLog();

    /// <summary>
    /// The folder that MyLogConfiger writes its log folder into: the one of the host executable.
    /// </summary>
    public static string AppDirectory => Path.GetDirectoryName(Process.GetCurrentProcess().MainModule!.FileName)!;

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static void WaitUntil(Func<bool> condition, int timeoutMilliseconds = 5000)
    {
        var stopwatch = Stopwatch.StartNew();
        while (!condition())
        {
            if (stopwatch.ElapsedMilliseconds > timeoutMilliseconds)
                throw new TimeoutException("condition not met");
            Thread.Sleep(20);
        }
    }

    public static string NewTempDirectory()
    {
        var dir = Path.Combine(Path.GetTempPath(), "IxreVik.Tests." + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}

/// <summary>
/// A log4j XML viewer on 127.0.0.1: accepts one connection at a time and parses the events.
/// </summary>
internal sealed class LogViewer : IDisposable
{
    private static readonly XNamespace Log4j = "http://jakarta.apache.org/log4j/";
    private readonly TcpListener _listener;
    private TcpClient? _client;
    private readonly StringBuilder _received = new();

    public LogViewer(int port = 0)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
    }

    public int Port { get; }

    public List<XElement> ReadEvents(int count, int timeoutMilliseconds = 5000)
    {
        var deadline = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
        if (_client == null)
        {
            var accept = _listener.AcceptTcpClientAsync();
            if (!accept.Wait(timeoutMilliseconds))
                throw new TimeoutException("no connection");
            _client = accept.Result;
        }
        var buffer = new byte[4096];
        var stream = _client.GetStream();
        while (Events().Count < count && DateTime.Now < deadline)
        {
            var read = stream.ReadAsync(buffer, 0, buffer.Length);
            if (!read.Wait(deadline - DateTime.Now) || read.Result == 0)
                break;
            _received.Append(Encoding.UTF8.GetString(buffer, 0, read.Result));
        }
        return Events();
    }

    private List<XElement> Events()
    {
        const string end = "</log4j:event>";
        return _received.ToString().Split(end).SkipLast(1).Select(e => XElement.Parse(e + end)).ToList();
    }

    public static string Message(XElement e) => e.Element(Log4j + "message")!.Value;
    public static string? Throwable(XElement e) => e.Element(Log4j + "throwable")?.Value;

    public void Dispose()
    {
        _client?.Dispose();
        _listener.Stop();
    }
}

/// <summary>
/// An HTTP server on 127.0.0.1: /gzip answers gzip-compressed text, /echo the method, query and
/// body, /status/N that status with a body.
/// </summary>
internal sealed class TestHttpServer : IDisposable
{
    private readonly HttpListener _listener = new();

    public TestHttpServer()
    {
        Port = TestSupport.FreePort();
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        Task.Run(Serve);
    }

    public int Port { get; }
    public string Url => $"http://127.0.0.1:{Port}/";

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            var request = context.Request;
            var response = context.Response;
            var path = request.Url!.AbsolutePath;
            byte[] body;
            if (path == "/gzip")
            {
                var output = new MemoryStream();
                using (var zip = new GZipStream(output, CompressionMode.Compress))
                    zip.Write(Encoding.UTF8.GetBytes("hello gzip"));
                body = output.ToArray();
                response.AddHeader("Content-Encoding", "gzip");
            }
            else if (path.StartsWith("/status/"))
            {
                response.StatusCode = int.Parse(path.Substring("/status/".Length));
                body = Encoding.UTF8.GetBytes("body of " + response.StatusCode);
            }
            else
            {
                var sent = new StreamReader(request.InputStream).ReadToEnd();
                body = Encoding.UTF8.GetBytes($"{request.HttpMethod} {request.Url.Query} {sent}");
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body);
            response.Close();
        }
    }

    public void Dispose()
    {
        _listener.Stop();
        _listener.Close();
    }
}
