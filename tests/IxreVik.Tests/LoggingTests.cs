/*
 * Tests the logging wrapper end to end: console output filtered by a minimum level, logger names
 * taken from the calling class, a date file that for a while lets every level through, log4j-style
 * events sent over TCP to a LogViewer, a daily error file beside the executable, the mapping onto
 * RustLogLevel entries, and the begin/end span loggers. Most tests route entries through
 * TestSupport.CaptureLog and inspect the list it returns. The console tests swap Console.Out for a
 * StringWriter and restore it in a finally block. Tests that touch the log folder record what
 * existed first and put it back afterwards.
 */
using System.Net;
using IxreVik.Common;
using IxreVik.Common.MyLogWrapper;
using Microsoft.Extensions.Logging;
using TorteRa;
using Xunit;

namespace IxreVik.Tests;

public class LoggingTests : IDisposable
{
    /// <summary>
    /// xUnit disposes the class after every test; calling CaptureLog here puts logging back on the
    /// capture path other tests read, replacing any console or TCP setup a test installed.
    /// </summary>
    public void Dispose() => TestSupport.CaptureLog();

    [Fact]
    public void ConsoleLogging_WritesTheLevelsFromMinLevelUp()
    {
        // The writer is swapped before ConfigConsole runs so the console logger writes into this
        // buffer; the original writer is kept for the finally block.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            // With Warning as the minimum, trace, debug and info are dropped while warn, error and
            // fatal pass, and each written line carries the category name.
            MyLogConfiger.ConfigConsole(LogLevel.Warning);
            var log = MyLogManager.GetLogger("Tests.Console");
            log.Trace("trace-line");
            log.Debug("debug-line");
            log.Info("info-line");
            log.Warn("warn-line");
            log.Error("error-line");
            log.Fatal("fatal-line");
            // Disposing the factory flushes the console logger's queue.
            MyLogManager.Factory.Dispose();
        }
        finally
        {
            Console.SetOut(console);
        }
        var text = output.ToString();
        Assert.DoesNotContain("trace-line", text);
        Assert.DoesNotContain("debug-line", text);
        Assert.DoesNotContain("info-line", text);
        Assert.Contains("warn-line", text);
        Assert.Contains("error-line", text);
        Assert.Contains("fatal-line", text);
        Assert.Contains("Tests.Console", text);
    }

    [Fact]
    public void CurrentClassLogger_IsNamedAfterTheCallingClass()
    {
        // CaptureLog returns a list that later log calls keep filling; each entry has a Target
        // (the category), a Level and a Message.
        var entries = TestSupport.CaptureLog();
        // The parameterless form names the logger after the calling method's class, here
        // LoggingTests; the generic form names it after its type argument.
        MyLogManager.GetCurrentClassLogger().Info("by frame");
        MyLogManager.GetCurrentClassLogger<LogWrapper>().Info("by type");
        Assert.Contains(entries, e => e.Target == typeof(LoggingTests).FullName && e.Message == "by frame");
        Assert.Contains(entries, e => e.Target == typeof(LogWrapper).FullName && e.Message == "by type");
    }

    [Fact]
    public void LogAllEndDate_LetsEveryLevelThroughUntilItPasses_AndIsReadAgainWhenTheFileChanges()
    {
        var logDir = Path.Combine(TestSupport.AppDirectory, "log");
        var file = Path.Combine(logDir, "_logAll_EndDate.config");
        // The folder's and the file's prior state are recorded so the finally block can restore
        // exactly what was there.
        var dirExisted = Directory.Exists(logDir);
        var oldText = File.Exists(file) ? File.ReadAllText(file) : null;
        if (!dirExisted)
        {
            // On a first run the log folder is made for the date file.
            TestSupport.CaptureLog(logAllEndDate: true);
            Assert.True(File.Exists(file));
        }
        Directory.CreateDirectory(logDir);
        // The reader has to skip the blank lines and the unparseable line and take the timestamp
        // one hour ahead, so every level is logged until then.
        File.WriteAllText(file, "\n\nnot a date\n" + DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss") + "\n");
        try
        {
            // Error is the configured minimum, so a Debug entry getting through shows that the
            // future end date overrides the level.
            var entries = TestSupport.CaptureLog(LogLevel.Error, logAllEndDate: true);
            var log = MyLogManager.GetLogger("Tests.LogAll");
            log.Debug("before the date");
            Assert.Contains(entries, e => e.Message == "before the date");

            // A timestamp in the past ends the log-everything window once the file is read again.
            File.WriteAllText(file, "2020-01-01 00:00:00\n");
            // The file is read again about a second after it changed.
            var probe = 0;
            // Each probe logs a fresh numbered debug line and the wait ends when one is no longer
            // captured, which shows the new date took effect without relying on a fixed sleep
            // against the reload delay.
            TestSupport.WaitUntil(() =>
            {
                log.Debug("probe " + ++probe);
                return !entries.Any(e => e.Message == "probe " + probe);
            });
            // After the switch the Error minimum applies again: debug is dropped, error still
            // passes.
            log.Debug("after the date");
            log.Error("error after the date");
            Assert.DoesNotContain(entries, e => e.Message == "after the date");
            Assert.Contains(entries, e => e.Message == "error after the date");
        }
        finally
        {
            // Old contents are written back if there were any; otherwise a folder made by this
            // test is removed, or else only the new file is deleted.
            if (oldText != null)
                File.WriteAllText(file, oldText);
            else if (!dirExisted)
                Directory.Delete(logDir, true);
            else
                File.Delete(file);
        }
    }

    [Fact]
    public void Config_SendsEachEntryAsOneLog4jEventToTheViewer()
    {
        // LogViewer listens on a local port and returns received events as elements whose
        // attributes and child text the assertions read; disposing it closes the listener.
        using var viewer = new LogViewer();
        // The logger name sent is the application name and the category joined by a dot, so App
        // and Svc.Worker give App.Svc.Worker.
        MyLogConfiger.Config("App", "127.0.0.1", viewer.Port, LogLevel.Trace, enable_LogAll_EndDate: false);
        var log = MyLogManager.GetLogger("Svc.Worker");
        // The message holds XML-special characters to show they survive the trip and are read back
        // unchanged.
        log.Info("first <&> entry");
        log.Error("second", new InvalidOperationException("went wrong"));

        var events = viewer.ReadEvents(2);
        Assert.Equal(2, events.Count);
        Assert.Equal("App.Svc.Worker", events[0].Attribute("logger")!.Value);
        Assert.Equal("INFO", events[0].Attribute("level")!.Value);
        // The thread attribute is the managed thread id of the thread that logged, here the test
        // thread.
        Assert.Equal(Environment.CurrentManagedThreadId.ToString(), events[0].Attribute("thread")!.Value);
        Assert.Equal("first <&> entry", LogViewer.Message(events[0]));
        // An entry without an exception has no throwable part; with one, the exception message
        // appears in the throwable text.
        Assert.Null(LogViewer.Throwable(events[0]));
        Assert.Equal("ERROR", events[1].Attribute("level")!.Value);
        Assert.Contains("went wrong", LogViewer.Throwable(events[1]));
    }

    [Fact]
    public void TcpAppender_KeepsAtMostMaxQueueItemCountWhileTheViewerIsAway_AndSendsThemWhenItComes()
    {
        // Nothing listens on this free port yet, so entries stay queued inside the provider.
        var port = TestSupport.FreePort();
        // With MaxQueueItemCount 3, of five entries written while unconnected only the first three
        // are kept; later ones are dropped, not the oldest.
        var provider = new MyTcpLoggerProvider { RemoteAddress = IPAddress.Loopback, RemotePort = port, MaxQueueItemCount = 3 };
        using var factory = LoggerFactory.Create(builder => builder.AddProvider(provider));
        var logger = factory.CreateLogger("Queue");
        for (int i = 0; i < 5; i++)
            logger.LogWarning("queued " + i);

        using var viewer = new LogViewer(port);
        // Asking for four events within the timeout shows no fourth arrives; only queued 0 to 2
        // come through.
        var events = viewer.ReadEvents(4, timeoutMilliseconds: 3000);
        Assert.Equal(new[] { "queued 0", "queued 1", "queued 2" }, events.Select(LogViewer.Message));
    }

    [Fact]
    public void TcpAppender_ReconnectsWhenTheViewerComesBack()
    {
        var provider = new MyTcpLoggerProvider { RemoteAddress = IPAddress.Loopback };
        var viewer = new LogViewer();
        provider.RemotePort = viewer.Port;
        using var factory = LoggerFactory.Create(builder => builder.AddProvider(provider));
        var logger = factory.CreateLogger("Reconnect");
        logger.LogWarning("to the first viewer");
        Assert.Equal("to the first viewer", LogViewer.Message(viewer.ReadEvents(1).Single()));
        // Closing the first viewer breaks the connection, so the next entry must cause a new
        // connection to a listener reopened on the same port.
        viewer.Dispose();

        logger.LogWarning("while away");
        using var second = new LogViewer(viewer.Port);
        Assert.Equal("while away", LogViewer.Message(second.ReadEvents(1).Single()));
    }

    [Fact]
    public void ErrorFile_GetsOnlyErrorAndCriticalEntries_BesideTheExecutable()
    {
        var logDir = Path.Combine(TestSupport.AppDirectory, "log");
        var dirExisted = Directory.Exists(logDir);
        // The error file is named Error- plus the local date as yyyyMMdd plus .log, inside the log
        // folder beside the executable.
        var file = Path.Combine(logDir, "Error-" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        var fileExisted = File.Exists(file);
        try
        {
            // The TCP target is a free port with no listener, so only the error file is checked;
            // enableErrorFile turns it on.
            MyLogConfiger.Config("App", "127.0.0.1", TestSupport.FreePort(), LogLevel.Trace, enableErrorFile: true, enable_LogAll_EndDate: false);
            var log = MyLogManager.GetLogger("Tests.ErrorFile");
            // A unique marker separates this run's lines from anything already in today's file.
            var marker = Guid.NewGuid().ToString("N");
            log.Warn("warn " + marker);
            log.Error("error " + marker);
            log.Fatal("fatal " + marker);

            // The file is read straight after logging, so the lines must already be written; warn
            // is filtered out, and error and fatal appear in order as [LEVEL] category: message.
            var lines = File.ReadAllLines(file).Where(l => l.Contains(marker)).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Contains("[ERROR] Tests.ErrorFile: error " + marker, lines[0]);
            Assert.Contains("[FATAL] Tests.ErrorFile: fatal " + marker, lines[1]);
        }
        finally
        {
            if (!dirExisted)
                Directory.Delete(logDir, true);
            else if (!fileExisted)
                File.Delete(file);
        }
    }

    [Fact]
    public void RustLogger_GetsRustLevelsCategoryAndScopes()
    {
        var entries = TestSupport.CaptureLog();
        var log = MyLogManager.GetLogger("Tests.Rust");
        // A scope begun on the wrapped ILogger is appended to the message on a new line starting
        // with " * ", so started with RequestId:7 gives "started\n * RequestId:7".
        using (log.Logger.BeginScope("RequestId:7"))
        {
            log.Info("started");
        }
        log.Trace("t");
        log.Debug("d");
        log.Warn("w");
        log.Error("e", new InvalidOperationException("cause"));
        log.Fatal("f");

        var mine = entries.Where(e => e.Target == "Tests.Rust").ToList();
        Assert.Equal((RustLogLevel.Info, "started\n * RequestId:7"), (mine[0].Level, mine[0].Message));
        // Fatal maps to RustLogLevel.Error, so the five later calls give Trace, Debug, Warn,
        // Error, Error.
        Assert.Equal(new[] { RustLogLevel.Trace, RustLogLevel.Debug, RustLogLevel.Warn, RustLogLevel.Error, RustLogLevel.Error },
            mine.Skip(1).Select(e => e.Level));
        // An exception follows the message after a newline in its ToString form, type name first.
        Assert.StartsWith("e\nSystem.InvalidOperationException: cause", mine[4].Message);
    }

    [Fact]
    public void TimeSpanLoggers_LogABeginAndAnEndLineWithTheSpan()
    {
        var entries = TestSupport.CaptureLog();
        // Disposing the TimeSpanLogger at the end of the using block writes the End line; both
        // lines use the given Warning level, which maps to Warn.
        using (new TimeSpanLogger(MyLogManager.GetLogger("Tests.Span"), "work", LogLevel.Warning))
        {
        }
        // Only the first 31 characters are compared because the span after TimeSpan= varies;
        // Math.Min keeps Substring in range for the 20-character Begin line.
        Assert.Equal(new[] { "Begin [----work----]", "End   [----work----]; TimeSpan=" },
            entries.Where(e => e.Target == "Tests.Span").Select(e => e.Message.Substring(0, Math.Min(e.Message.Length, 31))));
        Assert.All(entries.Where(e => e.Target == "Tests.Span"), e => Assert.Equal(RustLogLevel.Warn, e.Level));

        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            // The Console form of SimpleTimeSpanLogger writes to Console.Out, so the swapped
            // writer catches both lines.
            using (new SimpleTimeSpanLogger("simple", SimpleTimeSpanLogger.LoggerType.Console))
            {
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        // EndsWith allows a prefix before each line's text; the span is printed as two-digit
        // hours, minutes and seconds.
        var lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, lines.Length);
        Assert.EndsWith("Begin [----simple----]", lines[0]);
        Assert.Matches(@"End   \[----simple----\]; TimeSpan=\d\d:\d\d:\d\d", lines[1]);
    }
}
