/*
 * Builds the process-wide logger factory and stores it in MyLogManager.Factory, using one of three
 * setups. The first is console output, with optional debug output. The second is debug output plus
 * a remote TCP provider and an optional rolling error file. The third is debug output plus a
 * caller-supplied provider. Each setup stores a minimum level in a static field and installs
 * ShouldLog as a filter. The second and third setups can also create a config file under the
 * executable's log folder, read an end time from it and watch it for edits; until that time
 * passes, ShouldLog lets every level through.
 */
using System.IO;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Console;
using Microsoft.Extensions.Logging.Debug;
using NetEscapades.Extensions.Logging.RollingFile;
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using IxreVik.Common;
using IxreVik.Common.MyLogWrapper;

namespace TorteRa
{
    /// <summary>
    /// 日志配置
    /// </summary>
    public static class MyLogConfiger
    {
        /// <summary>
        /// Logger for failures while reading or watching the end-time file.
        /// </summary>
        private static LogWrapper _log = MyLogManager.GetLogger("TorteRa.MyLogConfiger", true);

        /// <summary>
        /// 控制台日志
        /// </summary>
        public static void ConfigConsole(LogLevel? minLevel = null, bool enable_debug_appender = false)
        {
            // Without an explicit level, only Error and Critical pass once the log-all window has
            // ended.
            if (!minLevel.HasValue)
                minLevel = LogLevel.Error;
            // Stored in a static field that ShouldLog reads on every filter check, so the last
            // setup call decides it.
            MyLogConfiger.minLevel = minLevel.Value;

            // The new factory is assigned only after the builder lambda completes, replacing any
            // earlier one.
            MyLogManager.Factory = LoggerFactory.Create(builder =>
                {
                    // 输出控制台
                    builder.AddConsole();

                    // 输出debug
                    if (enable_debug_appender)
                        builder.AddDebug();

                    // ConfigConsole never reads the end-time file, so ShouldLog uses whatever
                    // logAll_EndDate already holds. On first use that is DateTime.MinValue, which
                    // is already past, so only the minimum level applies.
                    builder.AddFilter(ShouldLog);
                }
            );
        }

        /// <summary>
        /// 输出到 debug 和远程 tcp 日志(默认端口: 4505), 可选写入错误日志文件
        /// </summary>
        /// <param name="tcpNamespacePrefix">只有命名空间符合前缀条件的日志才会通过 tcp 输出</param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="minLevel"></param>
        /// <param name="enableErrorFile">出错了单独写入某个文件</param>
        public static void Config(string tcpNamespacePrefix, string ip = "127.0.0.1", int port = 4505,
            LogLevel? minLevel = null, bool enableErrorFile = false, bool enable_LogAll_EndDate = true)
        {
            if (!minLevel.HasValue)
                minLevel = LogLevel.Error;
            MyLogConfiger.minLevel = minLevel.Value;

            MyLogManager.Factory = LoggerFactory.Create(builder =>
                {
                    // 输出debug
                    builder.AddDebug();
                    // A null category makes this rule cover every category for the debug provider,
                    // limiting that provider to Error and above.
                    builder.AddFilter<DebugLoggerProvider>(null, LogLevel.Error);

                    if (enableErrorFile)
                    {
                        // write a maximum of 20mb per file; create up to 20 files per day
                        builder.AddFile(options =>
                        {
                            options.FileName = "Error-";
                            options.LogDirectory = Path.Combine(GetAppDirectory(), "log");
                            // 20 * 1024 * 1024 = 20,971,520 bytes per file.
                            options.FileSizeLimit = 20 * 1024 * 1024;
                            options.Extension = "log";
                            options.Periodicity = PeriodicityOptions.Daily;
                            // Ten files are retained in total, while up to 20 may be created per
                            // day, so heavy error output can rotate away part of a single day.
                            options.RetainedFileCountLimit = 10;
                            // 设置一天最多文件个数
                            options.FilesPerPeriodicityLimit = 20;
                        });
                        builder.AddFilter<FileLoggerProvider>(null, LogLevel.Error);
                    }

                    // IPAddress.Parse throws on an unparsable ip. That exception escapes
                    // LoggerFactory.Create, so MyLogManager.Factory keeps its old value while
                    // minLevel has already been changed.
                    builder.AddProvider(new MyTcpLoggerProvider
                    {
                        Encoding = Encoding.UTF8,
                        RemoteAddress = IPAddress.Parse(ip),
                        RemotePort = port,
                        NamespacePrefix = tcpNamespacePrefix
                    });

                    builder.AddFilter(ShouldLog);

                    if (enable_LogAll_EndDate)
                    {
                        // Runs while the factory is being built, so the end time is loaded before
                        // the new factory is assigned.
                        InitLogAllEndDateFile();
                    }
                }
            );
        }

        public static void ConfigByRust(MyRustLoggerProvider myRustLoggerProvider,
            LogLevel? minLevel = null, bool enable_LogAll_EndDate = true)
        {
            if (!minLevel.HasValue)
                minLevel = LogLevel.Error;
            MyLogConfiger.minLevel = minLevel.Value;

            MyLogManager.Factory = LoggerFactory.Create(builder =>
                {
                    // 输出debug
                    builder.AddDebug();
                    builder.AddFilter<DebugLoggerProvider>(null, LogLevel.Error);

                    // The supplied provider takes the place of the TCP provider and error file
                    // used by Config.
                    builder.AddProvider(myRustLoggerProvider);

                    builder.AddFilter(ShouldLog);

                    if (enable_LogAll_EndDate)
                    {
                        InitLogAllEndDateFile();
                    }
                }
            );
        }

        private static void InitLogAllEndDateFile()
        {
            try
            {
                // The path is relative to the executable's folder, not the working directory. The
                // file is written only when missing, so later edits to it are kept.
                var filePath = Path.Combine(GetAppDirectory(), "log/_logAll_EndDate.config");
                if (!File.Exists(filePath))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    File.WriteAllText(filePath, @"

2023-01-01 23:59:59

读取第一个非空行, 作为 logAll_EndDate. 小于该时间会将日志级别设置到记录所有日志.

ps: 将远程 tcp 日志转发到本地的脚本 (在客户端本地运行)

server_address=server_address
user=root
ssh_port=22
remote_port=4505
local_port=4505
ssh -p $ssh_port $user@$server_address -C -gR 0.0.0.0:$remote_port:127.0.0.1:$local_port

", Encoding.UTF8);
                }

                // Reads the file once now, so a window already in the file applies at once without
                // waiting for a change event.
                ReadLogAllDate(filePath);

                // watch only this file; a watcher from an earlier Config call stops here
                fileWatcher?.Dispose();
                // Filtering on the exact file name keeps other files in the log folder from
                // raising events.
                fileWatcher = new FileSystemWatcher(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));

                // associate the event that will be triggered when the monitored file is changed
                fileWatcher.Changed += fileWatcher_Changed;
                
                fileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e)
            {
                // Failures are only logged; configuration carries on, and logAll_EndDate keeps
                // whatever value it had when the failure happened.
                _log.Error(e.Message, e);
            }
        }

        private static void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Each Changed event schedules its own delayed read, and a single save can raise
            // several events, so the file may be read more than once.
            TaskHelper.Run(async () =>
            {
                try
                {
                    // file length is still 0 when changed, so delay 1 senconds to read
                    await System.Threading.Tasks.Task.Delay(1000);

                    ReadLogAllDate(e.FullPath);
                }
                catch (Exception exception)
                {
                    _log.Error(exception.Message, exception);
                }
            });
        }

        /// <summary>
        /// Takes the first non-empty line that DateTime.Parse accepts. A non-empty line that fails
        /// to parse is logged and the next line is tried. If no line parses, logAll_EndDate is left
        /// unchanged.
        /// </summary>
        private static void ReadLogAllDate(string filePath)
        {
            using (StreamReader reader = File.OpenText(filePath))
            {
                do
                {
                    var line = reader.ReadLine();
                    if (string.IsNullOrEmpty(line))
                    {
                        // In a do-while, continue jumps to the EndOfStream check, so blank lines
                        // are skipped and an empty file ends the loop.
                        continue;
                    }

                    try
                    {
                        // DateTime.Parse uses the current culture, so the accepted format follows
                        // the machine's culture settings.
                        var dt = DateTime.Parse(line);

                        logAll_EndDate = dt;
                        // Written at Error level, which passes the default minimum of Error even
                        // outside the log-all window.
                        _log.Error("Changed logAll_EndDate to " + dt.ToString(Consts.MyTimeFormat));
                        break;
                    }
                    catch (Exception e)
                    {
                        _log.Error(e.Message, e);
                    }
                } while (!reader.EndOfStream);
            }
        }

        private static string GetAppDirectory()
        {
            if (appDirectory == null)
            {
                // Uses the main module of the current process, so the folder is that of the
                // executable that started it. The result is cached after the first call.
                var filePath = Process.GetCurrentProcess().MainModule.FileName;
                appDirectory = Path.GetDirectoryName(filePath);
            }

            return appDirectory;
        }


        /// <summary>
        /// Starts at DateTime.MinValue, which is already past, so the first ShouldLog call clears
        /// it to null unless a file read has set a later time first.
        /// </summary>
        private static DateTime? logAll_EndDate = DateTime.MinValue;
        private static FileSystemWatcher fileWatcher;

        private static string appDirectory;
        private static LogLevel minLevel;

        private static bool ShouldLog(string category, LogLevel logLevel)
        {
            // Example: with minLevel Error and logAll_EndDate an hour ahead, a Debug entry passes.
            // After that hour, the first check sets the field to null. From then on, Debug is
            // dropped while Error and Critical pass, until a file edit sets a new end time.
            if (logAll_EndDate.HasValue)
            {
                if (DateTime.Now < logAll_EndDate.Value)
                {
                    return true;
                }

                // Clearing the field makes every later check skip the time comparison.
                logAll_EndDate = null;
            }

            return logLevel >= minLevel;
        }
    }
}
