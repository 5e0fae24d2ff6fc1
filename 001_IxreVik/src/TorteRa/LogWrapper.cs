/*
 * Wraps a Microsoft.Extensions.Logging ILogger under a fixed category name and creates it lazily
 * from the shared MyLogManager.Factory the first time any member needs it. Every write method and
 * level check goes through the Logger property. A wrapper made before a factory exists therefore
 * drops messages silently and reports every level as disabled until one is set. The object
 * overloads turn the message into text with Convert.ToString before writing. The exception
 * overloads hand the exception to the logger together with the text.
 */
using System;
using Microsoft.Extensions.Logging;

namespace TorteRa
{
    /// <summary>
    /// LogWrapper类
    /// </summary>
    public class LogWrapper
    {
        /// <summary>
        /// Category name passed to CreateLogger; it is kept so that the logger can be created
        /// later, once a factory is available.
        /// </summary>
        private string _name;

        /// <summary>
        /// Cached logger; it stays null until Logger is read at a time when MyLogManager.Factory is
        /// non-null.
        /// </summary>
        private ILogger _Logger;

        /// <summary>
        /// 日志对象构造方法
        /// </summary>
        /// <param name="name">日志名称</param>
        public LogWrapper(string name)
        {
            _name = name;
        }

        /// <summary>
        /// 日志对象
        /// </summary>
        public ILogger Logger
        {
            // While the factory is null, each read returns null and the next read tries again.
            // Once a logger is cached, assigning a different MyLogManager.Factory later no longer
            // changes what this wrapper writes to.
            get
            {
                if (_Logger == null && MyLogManager.Factory != null)
                {
                    _Logger = MyLogManager.Factory.CreateLogger(_name);
                }
                return _Logger;
            }
        }

        /// <summary>
        /// 判断可用（trace）
        /// </summary>
        public bool IsTraceEnabled => Logger?.IsEnabled(LogLevel.Trace) ?? false;

        /// <summary>
        /// 判断可用（debug)
        /// </summary>
        public bool IsDebugEnabled => Logger?.IsEnabled(LogLevel.Debug) ?? false;

        /// <summary>
        /// 判断可用（info）
        /// </summary>
        public bool IsInfoEnabled => Logger?.IsEnabled(LogLevel.Information) ?? false;

        /// <summary>
        /// 判断可用（warn）
        /// </summary>
        public bool IsWarnEnabled => Logger?.IsEnabled(LogLevel.Warning) ?? false;

        /// <summary>
        /// 判断可用（Error）
        /// </summary>
        public bool IsErrorEnabled => Logger?.IsEnabled(LogLevel.Error) ?? false;

        /// <summary>
        /// 判断可用（Fatal)
        /// </summary>
        public bool IsFatalEnabled => Logger?.IsEnabled(LogLevel.Critical) ?? false;

        /// <summary>
        /// 写debug日志
        /// </summary>
        /// <param name="message"></param>
        public void Debug(string message)
        {
            // Reading Logger once into a local means the null check and the write use the same
            // instance. With no factory yet, the call does nothing instead of throwing.
            var log = Logger;
            if (log == null) return;
            log.LogDebug(message);
        }
        /// <summary>
        /// 写debug日志
        /// </summary>
        /// <param name="message"></param>
        public void Debug(object message)
        {
            // Convert.ToString turns a null message into an empty string and otherwise uses the
            // object's ToString, so the text handed to the logger is never null.
            var log = Logger;
            if (log == null) return;
            log.LogDebug(Convert.ToString(message));
        }
        /// <summary>
        /// 写information日志
        /// </summary>
        /// <param name="message"></param>
        public void Info(string message)
        {
            var log = Logger;
            if (log == null) return;
            log.LogInformation(message);
        }
        /// <summary>
        /// 写information日志
        /// </summary>
        /// <param name="message"></param>
        public void Info(object message)
        {
            var log = Logger;
            if (log == null) return;
            log.LogInformation(Convert.ToString(message));
        }
        /// <summary>
        /// 写warning日志
        /// </summary>
        /// <param name="message"></param>
        public void Warn(string message)
        {
            var log = Logger;
            if (log == null) return;
            log.LogWarning(message);
        }
        /// <summary>
        /// 写warning日志
        /// </summary>
        /// <param name="message"></param>
        public void Warn(object message)
        {
            var log = Logger;
            if (log == null) return;
            log.LogWarning(Convert.ToString(message));
        }
        /// <summary>
        /// 写warning日志
        /// </summary>
        /// <param name="message"></param>
        public void Warn(string message, Exception exception)
        {
            var log = Logger;
            if (log == null) return;

            // The exception is passed as its own argument, ahead of the message, so it is attached
            // to the log entry as its exception instead of being formatted into the text.
            log.LogWarning(exception, message);
        }

        /// <summary>
        /// 写error日志
        /// </summary>
        /// <param name="message"></param>
        public void Error(string message)
        {
            var log = Logger;
            if (log == null) return;

            log.LogError(message);
        }
        /// <summary>
        /// 写error日志
        /// </summary>
        /// <param name="message"></param>
        public void Error(object message)
        {
            var log = Logger;
            if (log == null) return;

            log.LogError(Convert.ToString(message));
        }

        /// <summary>
        /// 写error日志
        /// </summary>
        /// <param name="message"></param>
        public void Error(string message, Exception exception)
        {
            var log = Logger;
            if (log == null) return;

            // Same pattern as the warning overload; only the level differs.
            log.LogError(exception, message);
        }

        /// <summary>
        /// 写error日志
        /// </summary>
        /// <param name="message"></param>
        public void Error(object message, Exception exception)
        {
            var log = Logger;
            if (log == null) return;

            log.LogError(exception, Convert.ToString(message));
        }

        /// <summary>
        /// 写fatal日志
        /// </summary>
        /// <param name="message"></param>
        public void Fatal(string message)
        {
            var log = Logger;
            if (log == null) return;

            // Fatal maps to LogLevel.Critical, the same level IsFatalEnabled checks.
            log.LogCritical(message);
        }
        /// <summary>
        /// 写fatal日志
        /// </summary>
        /// <param name="message"></param>
        public void Fatal(object message)
        {
            var log = Logger;
            if (log == null) return;

            log.LogCritical(Convert.ToString(message));
        }

        /// <summary>
        /// 写fatal日志
        /// </summary>
        /// <param name="message"></param>
        public void Fatal(string message, Exception exception)
        {
            var log = Logger;
            if (log == null) return;

            log.LogCritical(exception, message);
        }

        /// <summary>
        /// 写trace日志
        /// </summary>
        /// <param name="message"></param>
        public void Trace(string message)
        {
            var log = Logger;
            if (log == null) return;

            // Whether a trace entry reaches any output depends on the filters of the factory the
            // logger came from.
            log.LogTrace(message);
        }
        /// <summary>
        /// 写trace日志
        /// </summary>
        /// <param name="message"></param>
        public void Trace(object message)
        {
            var log = Logger;
            if (log == null) return;

            log.LogTrace(Convert.ToString(message));
        }

        /// <summary>
        /// 写 log 日志
        /// </summary>
        /// <param name="level"></param>
        public void Log(LogLevel level, object message)
        {
            var log = Logger;
            if (log == null) return;

            // Passes the level straight through, so this one method can write at any level the
            // other methods cover, with the same null-to-empty conversion of the message.
            log.Log(level, Convert.ToString(message));
        }
    }
}
