/*
 * Timer that writes its Begin line when constructed and its End line with elapsed time on Dispose,
 * both at the given level, Debug by default; a null wrapper or Logger logs nothing.
 */
using TorteRa;
using Microsoft.Extensions.Logging;

namespace TorteRa
{
    public class TimeSpanLogger : TimeSpanLoggerBase2
    {
        private LogWrapper _log;
        private LogLevel _logLevel;

        public TimeSpanLogger(LogWrapper log, string name)
            : this(log, name, LogLevel.Debug)
	    {
	    }
	
        public TimeSpanLogger(LogWrapper log, string name, LogLevel logLevel)
            : base(name)
        {
            _log = log;
            _logLevel = logLevel;
            Begin();
        }
        protected override void LogMessage(string message)
        {
            _log?.Logger?.Log(_logLevel, message);
        }
    }
}
