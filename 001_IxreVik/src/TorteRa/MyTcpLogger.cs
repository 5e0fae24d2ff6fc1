/*
 * Turns each logging call into a log4j-schema XML string and hands it to the owning provider's
 * appender through EnqueueMsg. Scopes come from the provider's external scope provider, which is
 * read both when opening a scope and when formatting.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace TorteRa
{
    public class MyTcpLogger : ILogger
    {
        private MyTcpLoggerProvider _myLoggerProvider;
        
        internal string categoryName;

        public MyTcpLoggerProvider LoggerProvider
        {
            get { return _myLoggerProvider; }
        }

        private MyXmlLayoutSchemaLog4j myXmlLayoutSchemaLog4J = new MyXmlLayoutSchemaLog4j();
        public MyTcpLogger(MyTcpLoggerProvider myLoggerProvider,string categoryName)
        {
            _myLoggerProvider = myLoggerProvider;
            this.categoryName = categoryName;
        }
        
        public IDisposable BeginScope<TState>(TState state)
        {
            // Returns null when the provider has not yet been given a scope provider, because the
            // null-conditional skips Push.
            return _myLoggerProvider.ScopeProvider?.Push(state);
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // No level is filtered here, so every call reaches Log.
            return true;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {

            // DateTime.Now and Thread.CurrentThread are captured inside the caller's call, so the
            // timestamp and thread id describe the logging site rather than the later send.
            var xml = myXmlLayoutSchemaLog4J.FormatXml(this,
                _myLoggerProvider.ScopeProvider,
                logLevel,
                eventId,
                state,
                exception,
                DateTime.Now,
                Thread.CurrentThread,
                formatter);
            _myLoggerProvider.tcpAppender.EnqueueMsg(xml);
        }
    }
}
