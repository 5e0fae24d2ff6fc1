/*
 * Shares one disposable object among several owners and disposes it when the last owner lets go.
 * RefCounted holds the object and a count that starts at 1; it changes the count with Interlocked,
 * and the drop to 0 disposes the object and clears the reference. Each RefCountedWrapper holds one
 * share: Clone and Replace(wrapper) take a new share of another wrapper's holder, Replace(T)
 * starts a fresh holder, and Clear or Dispose give the share back. The wrapper's methods and Inner
 * lock on the wrapper's own _syncRoot, so the count is the only state two wrappers share.
 */
namespace IxreVik.Common{
    internal class RefCounted<T> where T:class,IDisposable
    {
        private T _inner;
        private int _refCount;

        public RefCounted(T ob)
        {
            _inner = ob;
            _refCount = 1;
        }

        /// <summary>
        /// Returns this so a caller can increment and store the holder in one expression, as
        /// Replace does.
        /// </summary>
        public RefCounted<T> IncrementRefCount()
        {         
            Interlocked.Increment(ref _refCount);
            return this;
        }

        public void DecrementRefCount()
        {
            // Only the call that takes the count from 1 to 0 disposes; e.g. two wrappers share
            // count 2, the first release leaves 1, and the second disposes and nulls _inner, so
            // Inner then reads null.
            if (Interlocked.Decrement(ref _refCount) == 0)
            {
                _inner?.Dispose();
                _inner = default(T);
            }
        }

        public T Inner => _inner;
    }

    public class RefCountedWrapper<T> : IDisposable where T : class, IDisposable
    {
        private RefCounted<T> RefCounted;

        /// <summary>
        /// True once Dispose has given back this wrapper's share while RefCounted still points at
        /// the holder; Replace reads it to avoid releasing that share a second time, then resets
        /// it.
        /// </summary>
        private bool _isDisposed = false;
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Starts empty: RefCounted is null, so Inner is null and IsEmpty is true until a Replace.
        /// </summary>
        public RefCountedWrapper()
        {
            
        }

        public RefCountedWrapper(T ob)
        {
            RefCounted = new RefCounted<T>(ob);
        }

        public RefCountedWrapper<T> Clone()
        {
            // Holding the source's lock while the new wrapper copies RefCounted keeps a concurrent
            // Replace or Clear on the source from swapping the holder mid-copy.
            lock(_syncRoot)
            {
                RefCountedWrapper<T> newEntity = new RefCountedWrapper<T>();
                newEntity.Replace(this);
                return newEntity;
            }                   
        }

        public void Replace(RefCountedWrapper<T> newInner)
        {
            lock(_syncRoot)
            {
                // The old share is released before the new one is taken, unless Dispose already
                // released it.
                if (!_isDisposed)
                    RefCounted?.DecrementRefCount();
                // When the source is empty this yields null, leaving this wrapper empty as well.
                RefCounted = newInner.RefCounted?.IncrementRefCount();
                _isDisposed = false;
            }                  
        }

        public void Replace(T newInner)
        {
            lock (_syncRoot)
            {
                if (!_isDisposed)
                    RefCounted?.DecrementRefCount();
                RefCounted = new RefCounted<T>(newInner);
                _isDisposed = false;
            }

        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                // After Dispose, Clear does nothing, so RefCounted and _isDisposed stay as they
                // are.
                if (!_isDisposed)
                {
                    RefCounted?.DecrementRefCount();
                    RefCounted = null;
                    _isDisposed = false;
                }
            }
        }

        public bool IsEmpty()
        {
            lock (_syncRoot)
            {
                // Also true when the holder's count has reached 0, because the disposed holder
                // clears its object.
                return RefCounted?.Inner == null;
            }
        }

        public T Inner
        {
            get
            {
                lock(_syncRoot)
                {
                    return RefCounted?.Inner;
                }
                                     
            }               
        }

        protected virtual void Dispose(bool disposing)
        {
            lock(_syncRoot)
            {
                if (!_isDisposed)
                {
                    RefCounted?.DecrementRefCount();
                    _isDisposed = true;
                }
            }        
        }

        /// <summary>
        /// A wrapper that was never disposed still gives back its share when collected; Dispose
        /// suppresses this call once the share is released.
        /// </summary>
        ~RefCountedWrapper()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
