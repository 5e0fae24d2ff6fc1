/*
 * Serialises one log call into a log4j-schema XML event fragment. The event element carries
 * logger, timestamp, level and thread attributes and holds a message child with the state text
 * followed by every active scope. A throwable child is added only when an exception with text is
 * present. Text goes through log4net's Transform escaping, which writes InvalidCharReplacement in
 * place of characters XML cannot carry.
 */
using Microsoft.Extensions.Logging;
using NetEscapades.Extensions.Logging.RollingFile.Formatters;
using System;
using System.Text;
using System.Threading;
using System.Xml;
using log4net.Util;

namespace TorteRa
{
    public class MyXmlLayoutSchemaLog4j
    {
        /// <summary>
        /// 替换原序列化函数不支持的 Unicode Char 的字符
        /// </summary>
        public string InvalidCharReplacement
        {
            get { return m_invalidCharReplacement; }
            set { m_invalidCharReplacement = value; }
        }
        private string m_invalidCharReplacement;

        public MyXmlLayoutSchemaLog4j()
            
        {
            m_invalidCharReplacement = "?";
        }

        /// <summary>
        /// Unix epoch, subtracted from the UTC log time to get epoch milliseconds.
        /// </summary>
        private static readonly DateTime s_date1970 = new DateTime(1970, 1, 1);

        public string FormatXml<TState>(MyTcpLogger logger,
            IExternalScopeProvider scopeProvider,
            LogLevel logLevel,
            EventId loggingEvent,
            TState state,
            Exception exception,
            DateTime logTime,
            Thread thread,
            Func<TState, Exception, string> formatter)
        {
            // The XML declaration is omitted, so each result is a bare fragment that can be sent
            // one after another.
            XmlWriterSettings settings = new XmlWriterSettings() {OmitXmlDeclaration = true, Indent = true};
            var writeString = new StringBuilder();
            var output = XmlWriter.Create(writeString, settings);
            
            WriteStartElement(output, "event");
            var loggerName = logger.categoryName;
            // Example: prefix "App" with category "TorteRa.Foo" gives logger "App.TorteRa.Foo",
            // and an empty prefix leaves the category unchanged.
            if (!string.IsNullOrEmpty(logger.LoggerProvider.NamespacePrefix))
            {
                loggerName = logger.LoggerProvider.NamespacePrefix + "." + loggerName;
            }
            
            output.WriteAttributeString("logger", loggerName);

            // Example: 1970-01-01 00:00:01.5 UTC gives 1500. The long cast truncates any
            // fractional milliseconds.
            TimeSpan timeStamp = logTime.ToUniversalTime() - s_date1970;
            output.WriteAttributeString("timestamp", XmlConvert.ToString((long) timeStamp.TotalMilliseconds));

            output.WriteAttributeString("level", SimpleLogFormatter.ToLevelString(logLevel));

            output.WriteAttributeString("thread", thread.ManagedThreadId.ToString());

            WriteStartElement(output, "message");

            StringBuilder sbMsg = new StringBuilder();
            sbMsg.Append(state.ToString());
            // Each scope is appended on a new line after " * ", so state "Saved" with scope "Req
            // 7" becomes "Saved\n * Req 7".
            scopeProvider?.ForEachScope((scope, _) =>
            {
                sbMsg.Append($"\n * {scope}");
            }, sbMsg);
            Transform.WriteEscapedXmlString(output, sbMsg.ToString(), InvalidCharReplacement);

            output.WriteEndElement();
            
            var exceptionStr = exception?.ToString();
            // A null exception, or one whose text is empty, produces no throwable element.
            if (exceptionStr != null &&
                exceptionStr.Length > 0)
            {
                WriteStartElement(output, "throwable");
                Transform.WriteEscapedXmlString(output, exceptionStr, InvalidCharReplacement);
                output.WriteEndElement();
            }

            output.WriteEndElement();


            // This is needed to write the end element. 
            output.Close();

            return writeString.ToString();
        }

        private static void WriteStartElement(XmlWriter writer, string name)
        {
            // Every element uses the log4j prefix in the log4j namespace, so the namespace is
            // declared on the outer event element.
            writer.WriteStartElement("log4j", name, "http://jakarta.apache.org/log4j/");
        }
    }
}
