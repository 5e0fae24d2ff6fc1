/*
 * A TimeSpanLoggerBase that writes each message, prefixed with wall-clock time to the millisecond
 * and the managed thread id, to the console, the trace listeners or both. The constructor calls
 * Begin right after storing the logger type, so timing starts as the object is built.
 */
using System;

namespace IxreVik.Common
{  
    public class SimpleTimeSpanLogger : TimeSpanLoggerBase
    {
        public enum LoggerType
        {
            Console, 
            Trace,
            All
        }

        private LoggerType _loggerType;

        public SimpleTimeSpanLogger(string name, LoggerType loggerType):base(name)
        {
            _loggerType = loggerType;
            Begin();
        }

        protected override void LogMessage(string message)
        {
            string line = $"{DateTime.Now.ToString("HH:mm:ss.fff")} [{System.Threading.Thread.CurrentThread.ManagedThreadId}]: {message}";
            if(_loggerType == LoggerType.Console)
            {
                Console.WriteLine(line);
            }
            else if (_loggerType == LoggerType.Trace)
            {
                System.Diagnostics.Trace.WriteLine(line);
            }
            else
            {
                // All, and any value outside the enum, writes to both outputs.
                Console.WriteLine(line);
                System.Diagnostics.Trace.WriteLine(line);
            }
        }
    }
}
