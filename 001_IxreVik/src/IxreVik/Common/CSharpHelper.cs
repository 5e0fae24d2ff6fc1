/*
 * Defines two plain key/value holder types and a sliding-window call counter. The counter stores
 * one local timestamp per recorded call in a concurrent queue. Both recording and counting first
 * drop timestamps older than the window from the front of the queue, so the remaining count covers
 * only recent calls.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using IxreVik.Common;
using Microsoft.Extensions.Options;


namespace IxreVik.Common
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class LongStringPair
    {
        public long Key { get; set; }

        public string Value { get; set; }
    }

    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class StringStringPair
    {
        public string Key { get; set; }

        public string Value { get; set; } 
    }

    /// <summary>
    /// 函数调用次数统计器，可以检查最近一段时间内某函数被调用的次数
    /// </summary>
    public class FunctionCallTracker :IDisposable
    {
        private readonly ConcurrentQueue<DateTime> _callTimestamps;
        /// <summary>
        /// Length of the look-back window; a call stops counting once it is older than now minus
        /// this span.
        /// </summary>
        private readonly TimeSpan _timeWindow;

        /// <summary>
        /// 创建一个新的函数调用次数统计器
        /// </summary>
        /// <param name="timeWindow">时间窗口，例如：TimeSpan.FromSeconds(30) 表示30秒内</param>
        public FunctionCallTracker(TimeSpan timeWindow)
        {
            _callTimestamps = new ConcurrentQueue<DateTime>();
            _timeWindow = timeWindow;
        }

        /// <summary>
        /// 记录一次函数调用
        /// </summary>
        public void RecordFunctionCall()
        {
            CleanupExpiredEntries();
            _callTimestamps.Enqueue(DateTime.Now);
        }

        /// <summary>
        /// 获取最近一段时间内的函数调用次数
        /// </summary>
        /// <returns>最近一段时间内的调用次数</returns>
        public int GetRecentCallCount()
        {
            CleanupExpiredEntries();
            return _callTimestamps.Count;
        }

        /// <summary>
        /// 清理过期的调用记录
        /// </summary>
        private void CleanupExpiredEntries()
        {
            DateTime currentTime = DateTime.Now;
            DateTime cutoffTime = currentTime - _timeWindow;

            // Pruning stops at the first timestamp inside the window, which relies on older calls
            // sitting at the front. For example, with a 30 s window checked at 12:00:40, an entry
            // at 12:00:05 is removed and one at 12:00:15 stays.
            while (_callTimestamps.TryPeek(out DateTime oldestCall) && oldestCall < cutoffTime)
            {
                _callTimestamps.TryDequeue(out _);
            }
        }

        public void Dispose()
        {
            _callTimestamps.Clear();
        }
    }
}
