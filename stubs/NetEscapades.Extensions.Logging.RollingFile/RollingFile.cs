// Stand-in for the NetEscapades.Extensions.Logging.RollingFile package (not served here): only the
// members that TorteRa calls. It writes one line per entry to
// LogDirectory/<FileName><yyyyMMdd>[_<n>].<Extension>, rolling by day and by size.
using System.Text;
using Microsoft.Extensions.Logging;
using NetEscapades.Extensions.Logging.RollingFile.Formatters;

namespace NetEscapades.Extensions.Logging.RollingFile
{
    /// <summary>
    /// Only Daily is declared in this stub; the package's enum also offers other periods such as
    /// hourly and monthly.
    /// </summary>
    public enum PeriodicityOptions
    {
        Daily
    }

    public class FileLoggerOptions
    {
        public string FileName { get; set; } = "logs-";
        public string LogDirectory { get; set; } = "Logs";
        public string Extension { get; set; } = "txt";
        public int? FileSizeLimit { get; set; }
        public PeriodicityOptions Periodicity { get; set; } = PeriodicityOptions.Daily;
        public int? RetainedFileCountLimit { get; set; }
        public int? FilesPerPeriodicityLimit { get; set; }
    }

    public static class FileLoggerExtensions
    {
        public static ILoggingBuilder AddFile(this ILoggingBuilder builder, Action<FileLoggerOptions> configure)
        {
            var options = new FileLoggerOptions();
            configure(options);
            return builder.AddProvider(new FileLoggerProvider(options));
        }
    }

    public sealed class FileLoggerProvider : ILoggerProvider
    {
        private readonly FileLoggerOptions _options;
        private readonly object _lock = new object();

        public FileLoggerProvider(FileLoggerOptions options)
        {
            _options = options;
        }

        public ILogger CreateLogger(string categoryName) => new FileLogger(this, categoryName);

        /// <summary>
        /// Does nothing here because nothing is queued; the package's provider stops its background
        /// writer on dispose.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Appends synchronously on the caller's thread under one lock, whereas the package queues
        /// entries and writes them in batches on a background task.
        /// </summary>
        internal void Write(DateTime time, string line)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(_options.LogDirectory);
                var path = CurrentFile(time, Encoding.UTF8.GetByteCount(line));
                if (path == null)
                    return;
                var isNew = !File.Exists(path);
                File.AppendAllText(path, line, Encoding.UTF8);
                if (isNew)
                    DeleteOldFiles();
            }
        }

        /// <summary>
        /// The day's newest file while the line still fits its size limit, else the next numbered
        /// one; null once the day has FilesPerPeriodicityLimit full files.
        /// </summary>
        private string? CurrentFile(DateTime time, int lineBytes)
        {
            var day = _options.FileName + time.ToString("yyyyMMdd");
            for (int n = 0; _options.FilesPerPeriodicityLimit is not int max || n < max; n++)
            {
                var path = Path.Combine(_options.LogDirectory, day + (n == 0 ? "" : "_" + n) + "." + _options.Extension);
                var info = new FileInfo(path);
                if (!info.Exists || _options.FileSizeLimit is not int limit || info.Length + lineBytes <= limit)
                    return path;
            }
            return null;
        }

        private void DeleteOldFiles()
        {
            if (_options.RetainedFileCountLimit is not int keep)
                return;
            var files = new DirectoryInfo(_options.LogDirectory)
                .GetFiles(_options.FileName + "*." + _options.Extension)
                .OrderByDescending(f => f.LastWriteTimeUtc).ThenByDescending(f => f.Name);
            foreach (var old in files.Skip(keep))
                old.Delete();
        }
    }

    internal class FileLogger : ILogger
    {
        private readonly FileLoggerProvider _provider;
        private readonly string _category;

        public FileLogger(FileLoggerProvider provider, string category)
        {
            _provider = provider;
            _category = category;
        }

        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;
            var now = DateTime.Now;
            var line = new StringBuilder()
                .Append(now.ToString("yyyy-MM-dd HH:mm:ss.fff zzz")).Append(" [")
                .Append(SimpleLogFormatter.ToLevelString(logLevel)).Append("] ")
                .Append(_category).Append(": ").Append(formatter(state, exception));
            if (exception != null)
                line.Append(Environment.NewLine).Append(exception);
            _provider.Write(now, line.Append(Environment.NewLine).ToString());
        }
    }
}

namespace NetEscapades.Extensions.Logging.RollingFile.Formatters
{
    public static class SimpleLogFormatter
    {
        /// <summary>
        /// The log4j level names: TRACE, DEBUG, INFO, WARN, ERROR, FATAL.
        /// </summary>
        public static string ToLevelString(LogLevel logLevel) => logLevel switch
        {
            LogLevel.Trace => "TRACE",
            LogLevel.Debug => "DEBUG",
            LogLevel.Information => "INFO",
            LogLevel.Warning => "WARN",
            LogLevel.Error => "ERROR",
            LogLevel.Critical => "FATAL",
            _ => logLevel.ToString().ToUpperInvariant()
        };
    }
}
