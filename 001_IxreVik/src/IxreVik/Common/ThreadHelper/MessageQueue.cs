/*
 * A single-consumer queue. Producers call Enqueue, and a background loop started by Start takes
 * messages in FIFO order and passes each to the callback given at construction. A ManualResetEvent
 * signals that the queue has messages. It is reset only under the queue lock when the queue is
 * empty, and it is set under the same lock on every enqueue, so a message cannot slip in between
 * the check and the wait. Dispose sets the event so the loop wakes, sees the disposed flag and
 * stops.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace IxreVik.Common.ThreadHelper
{
    /// <summary>
    /// A message queue.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MessageQueue<T>
    {
        Queue<T> _queue = new Queue<T>();
        ManualResetEvent _hasMessageSignal = new ManualResetEvent(false);

        Action<T> _processCallBack;
        string _name;

        public MessageQueue(String name, Action<T> processCallBack)
        {
            _name = name;
            _processCallBack = processCallBack;
        }

        public void Start()
        {
            // Each call starts another consumer loop, and any exception that escapes Process is
            // logged by TaskHelper.Run.
            TaskHelper.Run(Process);
        }

        void Process()
        {
            try
            {
                while (!_disposed)
                {
                    try
                    {
                        lock (_queue)
                        {
                            if (_queue.Count == 0)
                            {
                                _hasMessageSignal.Reset();
                            }
                        }

                        _hasMessageSignal.WaitOne();
                        T? info;
                        lock (_queue)
                        {
                            // After Dispose with an empty queue, Dequeue throws
                            // InvalidOperationException. That exception is swallowed and the loop
                            // then exits on the flag. Messages still queued at that point are not
                            // processed.
                            info = _queue.Dequeue();
                        }

                        // An exception from the callback is swallowed for that message, and the
                        // loop goes on to the next one.
                        _processCallBack(info);

                        // allow other tasks to get chance here to main response lantency; and since it has poor impact on process capacity.
                        Thread.Sleep(0);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Enqueue(T message)
        {
            lock (_queue)
            {
                _queue.Enqueue(message);
                _hasMessageSignal.Set();
            }
        }

        #region IDisposable Support

        bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Do stuff, normally managed code here
                    if (this._hasMessageSignal != null)
                        _hasMessageSignal.Set();
                    // 不要加 Close, 因为 WaitOne 可能已被调用, 导致错误: Cannot wait on handles when the wait handle is closed.
                }

                _disposed = true;
            }
        }

        ~MessageQueue()
        {
            Dispose(false);
        }
        #endregion
    }
}
