/*
 * Wraps a Queue<T> in a first-in, first-out queue where each member locks the inner queue, so each
 * call is atomic on its own. Combining Count or TryPeek with a later TryDequeue still needs
 * outside coordination.
 */
using System.Collections.Generic;

namespace TorteRa
{
    internal class SimpleConcurrentQueue<T>
    {
        public int Count
        {
            get
            {
                lock (_queue)
                {
                    return _queue.Count;
                }
            }
        }

        public void Enqueue(T item)
        {
            lock (_queue)
            {
                _queue.Enqueue(item);
            }
        }

        /// <summary>
        /// On an empty queue it returns false and sets item to default(T) instead of throwing.
        /// </summary>
        public bool TryPeek(out T item)
        {
            lock (_queue)
            {
                if (_queue.Count > 0)
                {
                    item = _queue.Peek();
                    return true;
                }
                item = default(T);
                return false;
            }
        }

        /// <summary>
        /// Checks Count and dequeues under the same lock, so concurrent callers never dequeue from
        /// an empty queue.
        /// </summary>
        public bool TryDequeue(out T item)
        {
            lock (_queue)
            {
                if (_queue.Count > 0)
                {
                    item = _queue.Dequeue();
                    return true;
                }
                item = default(T);
                return false;
            }
        }

        /// <summary>
        /// The private queue is also the lock object, so outside code cannot take this lock.
        /// </summary>
        private Queue<T> _queue = new Queue<T>();
    }
}
