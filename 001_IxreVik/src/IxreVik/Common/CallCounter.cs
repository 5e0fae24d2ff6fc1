/*
 * Limits calls within a sliding time window. A queue holds call times under a lock. Each check
 * drops old or surplus entries, reports how many remain, and records the call only if it is let
 * through.
 */
using System;
using System.Collections.Generic;

namespace IxreVik.Common
{
    public class CallCounter
    {
        Queue<DateTime> callRecords = new Queue<DateTime>();
        TimeSpan timeSpan;
        long maxCountForSaveMem;
        public CallCounter(TimeSpan timeSpan, long maxCountForSaveMem)
        {
            this.timeSpan = timeSpan;
            this.maxCountForSaveMem = maxCountForSaveMem;
        }
        public void GetCallCount(long maxCount, out int count, out bool needDo)
        {
            if (maxCount >= maxCountForSaveMem)
            {
                throw new ArgumentException("maxCount >= maxCountForSaveMem is not allowed.");
            }
            lock (callRecords)
            {
                DateTime now = DateTime.Now;
                // Entries leave from the front because times are queued in arrival order; the size
                // cap bounds the queue even inside the window.
                while (callRecords.Count > 0 && (callRecords.Count > maxCountForSaveMem || (now - callRecords.Peek()) > timeSpan))
                {
                    callRecords.Dequeue();
                }
                count = callRecords.Count;
                // With maxCount 2 and records at 0s and 10s in a one-minute window, a call at 20s
                // sees count 2 and is allowed and recorded; a call at 30s sees 3 and is refused.
                needDo = count <= maxCount;
                if (needDo)
                {
                    callRecords.Enqueue(now);
                }
            }
        }
    }
}
