/*
 * Times a scope used with using. A subclass constructor must call Begin, which records the start
 * time and logs. Dispose calls End, which logs elapsed time, such as "End   [----Load----];
 * TimeSpan=00:00:01.5000000" after 1.5 seconds.
 */
using TorteRa;
using System;

namespace TorteRa
{
    public abstract class TimeSpanLoggerBase2 : IDisposable
    {
        string _name;

        DateTime _dtBegin;
        protected abstract void LogMessage(string message);

        public TimeSpanLoggerBase2(string name)
        {
            _name = name;
        }
        public void Dispose()
        {
            this.End();
        }
        protected void Begin()
        {
            _dtBegin = DateTime.Now;
            LogMessage("Begin [----" + _name + "----]");
        }
        protected void End()
        {
            TimeSpan timeSpan = DateTime.Now - _dtBegin;
            LogMessage("End   [----" + _name + "----]; TimeSpan=" + timeSpan.ToString());
        }
    }
}
