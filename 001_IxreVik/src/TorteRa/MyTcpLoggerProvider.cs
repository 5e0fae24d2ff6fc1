/*
 * Implements the ILoggerProvider that owns one TcpAppender shared by every MyTcpLogger it creates.
 * It also holds the remote address, port, queue limit, encoding and external scope provider that
 * those loggers and the appender read. The appender gets a reference back to this provider.
 * ActivateOptions runs lazily on the first CreateLogger call, so properties assigned before any
 * logger is requested are already in place when it runs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Net;
using System.Text;
using Microsoft.Extensions.Logging;

namespace TorteRa
{
    public sealed class MyTcpLoggerProvider : ILoggerProvider, ISupportExternalScope
    {
        internal TcpAppender tcpAppender;
        /// <summary>
        /// Set on the first CreateLogger so ActivateOptions runs once per provider instance.
        /// </summary>
        private bool hasActivateOptions;
        private IPAddress m_remoteAddress;
        private int m_remotePort;
        public string NamespacePrefix { get; set; }

        public IExternalScopeProvider ScopeProvider { get; private set; }
        /// <summary>
        /// Default limit of 10000 waiting messages while connecting.
        /// </summary>
        private int m_MaxQueueItemCount = 10000;
        /// <summary>
        /// UTF-8 unless replaced.
        /// </summary>
        private Encoding m_encoding = Encoding.UTF8;

        public MyTcpLoggerProvider()
        {
            tcpAppender = new TcpAppender(this);
        }
        
        public ILogger CreateLogger(string categoryName)
        {
            // Flag is set before activation, so a failing ActivateOptions is not retried by later
            // CreateLogger calls.
            if (!hasActivateOptions)
            {
                hasActivateOptions = true;
                tcpAppender.ActivateOptions();
            }
            return new MyTcpLogger(this, categoryName);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The logging framework supplies the shared scope provider through this interface. Until
        /// then ScopeProvider stays null, and loggers write no scopes.
        /// </summary>
        void ISupportExternalScope.SetScopeProvider(IExternalScopeProvider scopeProvider)
        {
            ScopeProvider = scopeProvider;
        }

        /// <summary>
        /// 远程 日志收集器的 IP 地址
        /// </summary>
        public IPAddress RemoteAddress
        {
            get { return m_remoteAddress; }
            set { m_remoteAddress = value; }
        }

        /// <summary>
        /// 连接远程主机时,最大等待的消息数, 超出直接扔弃
        /// </summary>
        public int MaxQueueItemCount
        {
            get { return m_MaxQueueItemCount; }
            set { m_MaxQueueItemCount = value; }
        }

        /// <summary>
        /// 远程 日志收集器的 端口
        /// </summary>
        public int RemotePort
        {
            get { return m_remotePort; }
            set
            {
                // IPEndPoint.MinPort is 0 and MaxPort is 65535, so for example 70000 throws and
                // the previously stored port is kept.
                if (value < IPEndPoint.MinPort || value > IPEndPoint.MaxPort)
                {
                    throw new Exception("value " + value + "; The value specified is less than " +
                        IPEndPoint.MinPort.ToString(NumberFormatInfo.InvariantInfo) + " or greater than " +
                        IPEndPoint.MaxPort.ToString(NumberFormatInfo.InvariantInfo) + ".");
                }
                m_remotePort = value;
            }
        }

        public Encoding Encoding
        {
            get { return m_encoding; }
            set { m_encoding = value; }
        }
    }
}
