/*
 * Base for timing a block of code: a subclass supplies LogMessage and calls Begin, and Dispose
 * logs the elapsed time.
 */
namespace IxreVik.Common
{
    /// <summary>
    /// 测试代码执行时长的基类
    /// </summary>
    public abstract class TimeSpanLoggerBase : IDisposable
    {
        string _name;
        DateTime _dtBegin;

        protected abstract void LogMessage(string message);

        public TimeSpanLoggerBase(string name)
        {
            _name = name;
        }

        public void Dispose()
        {
            End();
        }

        protected void Begin()
        {
            _dtBegin = DateTime.Now;
            LogMessage("Begin [----" + _name + "----]");
        }

        /// <summary>
        /// If Begin was never called, _dtBegin is DateTime.MinValue and the span is measured from
        /// year 1.
        /// </summary>
        protected void End()
        {
            var ts = DateTime.Now - _dtBegin;
            LogMessage("End   [----" + _name + "----]; TimeSpan=" + ts.ToString());
        }
    }
}
