/*
 * Adapts Microsoft.Extensions.Logging to a single Rust_log_action callback. The provider creates a
 * MyRustLogger for each category name. Each logger builds one message text from the state, the
 * exception and the active scopes, and the provider converts the LogLevel to a RustLogLevel
 * integer before invoking the callback. Scopes come from the external scope provider that the
 * logging factory passes in through SetScopeProvider.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Text;

namespace IxreVik.Common.MyLogWrapper
{
    /// <summary>
    /// different log category shold call with different log provider instance, so that in provider can use "categoryName" to filter.
    /// </summary>
    public sealed class MyRustLoggerProvider : ILoggerProvider, ISupportExternalScope
    {
        Rust_log_action rust_log_action;

        public IExternalScopeProvider? ScopeProvider { get; private set; }

        /// <summary>
        /// One callback serves every logger this provider creates.
        /// </summary>
        public MyRustLoggerProvider(Rust_log_action rust_log_action)
        {
            this.rust_log_action = rust_log_action;
        }

        public ILogger CreateLogger(string categoryName)
        {
            return new MyRustLogger(this, categoryName);
        }

        public void Dispose()
        {
        }

        public void SetScopeProvider(IExternalScopeProvider scopeProvider)
        {
            this.ScopeProvider = scopeProvider;
        }

        internal void LogImp(LogLevel logLevel, string categoryName, string msg)
        {
            // Information becomes 3 and Trace becomes 5. Critical, None and any unknown level all
            // become Error (1), since the integer scale has nothing above Error.
            int myLevel = logLevel switch
            {
                LogLevel.Trace => RustLogLevel.Trace,
                LogLevel.Debug => RustLogLevel.Debug,
                LogLevel.Information => RustLogLevel.Info,
                LogLevel.Warning => RustLogLevel.Warn,
                LogLevel.Error => RustLogLevel.Error,
                LogLevel.Critical => RustLogLevel.Error, //Critical 属于 Error 之上
                LogLevel.None => RustLogLevel.Error, // 想禁用用户的日志器, 需要在用户日志器的配置文件中控制, 而不能在 sample 的 logger 禁用, 因为二者是独立的.
                _ => RustLogLevel.Error
            };

            this.rust_log_action(myLevel, categoryName, msg);
        }
    }

    /// <summary>
    /// logger
    /// </summary>
    public class MyRustLogger : ILogger
    {
        private MyRustLoggerProvider _myLoggerProvider;
        public MyRustLoggerProvider LoggerProvider { get { return _myLoggerProvider; } }
        internal string categoryName;

        public MyRustLogger(MyRustLoggerProvider myLoggerProvider, string categoryName)
        {
            _myLoggerProvider = myLoggerProvider;
            this.categoryName = categoryName;
        }

        public IDisposable? BeginScope<TState>(TState state)
        {
            // Returns null when no scope provider has been set. Scopes are pushed on the
            // provider's shared scope provider, so all loggers from this provider report them.
            return _myLoggerProvider.ScopeProvider?.Push(state);
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Every level is reported as enabled, so filtering is left to the logging framework's
            // rules and to the receiving callback.
            return true;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            StringBuilder sbMsg = new StringBuilder();
            // The message is the state's ToString. The exception follows on a new line, and each
            // active scope follows as a "\n * scope" line.
            sbMsg.Append(state!.ToString());
            if (exception != null)
            {
                sbMsg.Append($"\n{exception}");
            }

            if (_myLoggerProvider.ScopeProvider != null)
            {
                _myLoggerProvider.ScopeProvider.ForEachScope(
                    (scope, sb) =>
                    {
                        sb.Append($"\n * {scope}");
                    }, sbMsg);
            }

            _myLoggerProvider.LogImp(logLevel, categoryName, sbMsg.ToString());
        }
    }
}
