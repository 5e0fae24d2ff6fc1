/*
 * Raises the thread pool's worker and I/O thread limits so that both the minimum and the maximum
 * are at least the requested counts. Higher existing limits are kept and never lowered. The values
 * are logged before and after the change, and any exception is logged instead of thrown.
 */
using TorteRa;
using System;
using System.Threading;

namespace IxreVik.Common.ThreadHelper
{
    /// <summary>
    /// Summary description for ThreadPoolHelper.
    /// </summary>
    [Serializable()]
    public class ThreadPoolHelper
    {
        public static void SetThreadPoolThreadsCount(int myMinWorkerThreads, int myMinIoThreads)
        {
            try
            {
                int maxWorkerThreads, maxIoThreads;
                ThreadPool.GetMaxThreads(out maxWorkerThreads, out maxIoThreads);
                int minWorkerThreads, minIoThreads;
                ThreadPool.GetMinThreads(out minWorkerThreads, out minIoThreads);
                _log.Info("before set, maxWorkerThreads=" + maxWorkerThreads + " maxIoThreads=" + maxIoThreads);
                _log.Info("before set, minWorkerThreads=" + minWorkerThreads + " minIoThreads=" + minIoThreads);

                // Each limit is only ever raised. For example, with min 8/8, max 32767/1000 and a
                // request of 64/16, the minimum becomes 64/16 and the maximum stays as it was.
                if (maxWorkerThreads < myMinWorkerThreads)
                    maxWorkerThreads = myMinWorkerThreads;
                if (minWorkerThreads < myMinWorkerThreads)
                    minWorkerThreads = myMinWorkerThreads;
                if (maxIoThreads < myMinIoThreads)
                    maxIoThreads = myMinIoThreads;
                if (minIoThreads < myMinIoThreads)
                    minIoThreads = myMinIoThreads;
                // The maximum is set before the minimum because SetMinThreads refuses values above
                // the current maximum. The after-set log reads the limits back and shows what took
                // effect.
                ThreadPool.SetMaxThreads(maxWorkerThreads, maxIoThreads);
                ThreadPool.SetMinThreads(minWorkerThreads, minIoThreads);

                ThreadPool.GetMaxThreads(out maxWorkerThreads, out maxIoThreads);
                ThreadPool.GetMinThreads(out minWorkerThreads, out minIoThreads);
                _log.Info("after set, maxWorkerThreads=" + maxWorkerThreads + " maxIoThreads=" + maxIoThreads);
                _log.Info("after set, minWorkerThreads=" + minWorkerThreads + " minIoThreads=" + minIoThreads);
            }
            catch (Exception ex)
            {
                _log.Error(ex);
            }
        }

        /// <summary>
        /// logger
        /// </summary>
        private static LogWrapper _log = MyLogManager.GetLogger("IxreVik.Common.ThreadHelper.ThreadPoolHelper", true);
    }
}
