/*
 * Runs work on the thread pool with logging and exception capture. The Run overloads wrap a
 * delegate in Task.Run and catch every exception, so the returned task completes normally with a
 * default result for functions. WaitResultSafeForUI blocks the caller on a ManualResetEvent while
 * a pool task awaits the target task. DoTaskWithTimeout builds on it to choose between a
 * completion callback and a timeout callback. The host must assign IsInUIThreadFunc before
 * IsInUIThread is used.
 */
using TorteRa;

namespace IxreVik.Common
{
    public static class TaskHelper
    {
        /// <summary>
        /// 使用线程池执行带超时的 Task, 无明显延时.
        /// </summary>
        /// <typeparam name="TResult">Func 泛型参数</typeparam>
        /// <param name="myFunc">Func 委托</param>
        /// <param name="timeoutMilliseconds">超时时间</param>
        /// <param name="endCallback">正常结束后回调</param>
        /// <param name="timeoutCallBack">超时后回调</param>
        public static void DoTaskWithTimeout<TResult>(Func<TResult> myFunc, int timeoutMilliseconds, Action<TResult> endCallback, Action timeoutCallBack)
        {
            // new Task creates a task that has not started; the overload below starts it.
            DoTaskWithTimeout(new Task<TResult>(myFunc), timeoutMilliseconds, endCallback, timeoutCallBack);
        }

        /// <summary>
        /// 使用线程池执行带超时的 Task, 无明显延时.
        /// </summary>
        /// <typeparam name="TResult">Func 泛型参数</typeparam>
        /// <param name="myTask">Task</param>
        /// <param name="timeoutMilliseconds">超时时间</param>
        /// <param name="endCallback">正常结束后回调</param>
        /// <param name="timeoutCallBack">超时后回调</param>
        public static void DoTaskWithTimeout<TResult>(Task<TResult> myTask, int timeoutMilliseconds, Action<TResult> endCallback, Action timeoutCallBack)
        {
            // Only a task that has not started is started here. A running or finished task is just
            // awaited, since Start on such a task throws InvalidOperationException.
            if (myTask.Status == TaskStatus.Created)
            {
                myTask.Start();
            }
            var timeoutTask = Task.Delay(timeoutMilliseconds);
            // WhenAny completes with whichever task finishes first. A faulted or cancelled myTask
            // also counts as finished.
            var firstFinished = Task.WhenAny(myTask, timeoutTask);
            // The outer wait gets 3000 ms more than the delay, so with 500 ms the delay is 500 ms
            // and the wait 3500 ms. If even that wait runs out, the result is null, which is not
            // myTask, so the timeout callback runs.
            var finishedTask = firstFinished.WaitResultSafeForUI(TimeSpan.FromMilliseconds(timeoutMilliseconds + 3000));
            if (finishedTask == myTask)
            {
                // myTask has already completed here. If it faulted, WaitResultSafeForUI rethrows,
                // endCallback is skipped, and the exception reaches the caller.
                endCallback(myTask.WaitResultSafeForUI());
            }
            else
            {
                // myTask keeps running after a timeout, and its eventual result is ignored.
                timeoutCallBack();
            }
        }

        /// <summary>
        /// Task.Run, 但捕获所有异常.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static Task Run(Action action)
        {
            // Only this first message checks IsInfoEnabled; the messages inside the task call Info
            // directly.
            if (_log.IsInfoEnabled)
                _log.Info($"Before a new task1, 已用线程数={ThreadPool.ThreadCount}");

            return Task.Run(() =>
            {
                try
                {
                    _log.Info("Begin a new task1");
                    action();
                    _log.Info("End a new task1");
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so awaiting the returned task
                    // never shows that it failed.
                    DefautCather(ex);
                    _log.Info("catch Exception in a new task1");
                }
            });
        }

        /// <summary>
        /// Task.Run, 但捕获所有异常.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static Task Run(Func<Task> action)
        {
            if (_log.IsInfoEnabled)
                _log.Info($"Before a new task2, 已用线程数={ThreadPool.ThreadCount}");

            // The async lambda lets Task.Run unwrap the inner task, so exceptions thrown after the
            // first await are caught as well.
            return Task.Run(async () =>
             {
                 try
                 {
                     _log.Info("Begin a new task2");
                     await action();
                     _log.Info("End a new task2");
                 }
                 catch (Exception ex)
                 {
                     DefautCather(ex);
                     _log.Info("catch Exception in a new task2");
                 }
             });
        }

        /// <summary>
        /// Task.Run, 但捕获所有异常.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static Task Run(Action<object?> action, object? state = null)
        {
            if (_log.IsInfoEnabled)
                _log.Info($"Before a new task3, 已用线程数={ThreadPool.ThreadCount}");

            return Task.Run(() =>
            {
                try
                {
                    _log.Info("Begin a new task3");
                    action(state);
                    _log.Info("End a new task3");
                }
                catch (Exception ex)
                {
                    DefautCather(ex);
                    _log.Info("catch Exception in a new task3");
                }
            });
        }

        /// <summary>
        /// Task.Run, 但捕获所有异常.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static Task Run(Func<object?, Task> action, object? state = null)
        {
            if (_log.IsInfoEnabled)
                _log.Info($"Before a new task4, 已用线程数={ThreadPool.ThreadCount}");

            return Task.Run(async () =>
            {
                try
                {
                    _log.Info("Begin a new task4");
                    await action(state);
                    _log.Info("End a new task4");
                }
                catch (Exception ex)
                {
                    DefautCather(ex);
                    _log.Info("catch Exception in a new task4");
                }
            });
        }

        /// <summary>
        /// Task.Run, 但捕获所有异常.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="function"></param>
        /// <returns></returns>
        public static Task<TResult?> Run<TResult>(Func<TResult> function)
        {
            if (_log.IsInfoEnabled)
                _log.Info($"Before a new task5, 已用线程数={ThreadPool.ThreadCount}");

            return Task.Run(() =>
            {
                try
                {
                    _log.Info("Begin a new task5");
                    var r = function();
                    _log.Info("End a new task5");
                    return r;
                }
                catch (Exception ex)
                {
                    DefautCather(ex);
                    _log.Info("catch Exception in a new task5");
                    // A failure yields default(TResult), for example 0 for int, which callers
                    // cannot tell apart from a real result.
                    return default;
                }
            });
        }

        /// <summary>
        /// Task.Run, 但捕获所有异常.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="function"></param>
        /// <returns></returns>
        public static Task<TResult?> Run<TResult>(Func<Task<TResult>> function)
        {
            if (_log.IsInfoEnabled)
                _log.Info($"Before a new task6, 已用线程数={ThreadPool.ThreadCount}");

            return Task.Run(async () =>
            {
                try
                {
                    _log.Info("Begin a new task6");
                    var r = await function();
                    _log.Info("End a new task6");
                    return r;
                }
                catch (Exception ex)
                {
                    DefautCather(ex);
                    _log.Info("catch Exception in a new task6");
                    return default;
                }
            });
        }

        /// <summary>
        /// for UI thread
        /// </summary>
        public static Func<bool>? IsInUIThreadFunc;

        /// <summary>
        /// 是否 UI 线程
        /// </summary>
        /// <returns></returns>
        public static bool IsInUIThread()
        {
            // When no function is set, the error is logged and the Invoke below then throws
            // NullReferenceException.
            if (IsInUIThreadFunc == null)
                _log.Error($"{nameof(IsInUIThreadFunc)} must be set.");

            return IsInUIThreadFunc!.Invoke();
        }

        /// <summary>
        /// 等待任务返回结果, 在 UI 线程中不会锁死 UI 主线程. 注意: 这样调用, 任务内不能回到调用者线程.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="task"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static TResult WaitResultSafeForUI<TResult>(this Task<TResult> task, TimeSpan? timeout = null)
        {
            // Without a timeout the wait lasts at most 3 seconds.
            timeout = timeout ?? TimeSpan.FromSeconds(3);

            if (_log.IsInfoEnabled)
                _log.Info($"Before a new WaitResultSafeForUI, 已用线程数={ThreadPool.ThreadCount}");

            var r = default(TResult);

            ManualResetEvent mre = new ManualResetEvent(false);
            // The await runs on a pool thread without the caller's synchronization context, so its
            // continuation never needs the caller thread that WaitOne blocks.
            Task.Run(async () =>
            {
                _log.Info("Begin a new WaitResultSafeForUI Task");
                try
                {
                    r = await task;
                }
                finally
                {
                    // Setting the event in finally wakes the waiter at once when the task faults
                    // or is cancelled, not only on success.
                    mre.Set();
                }
                _log.Info("End a new WaitResultSafeForUI Task");
            });

            // On timeout the method continues and returns default(TResult) unless the task has
            // faulted by now. The pool task may still assign r later, after this method has
            // returned.
            if (!mre.WaitOne(timeout.Value))
                _log.Error("WaitResultSafeForUI timeout");

            // A faulted or cancelled task passes its exception on instead of giving default.
            if (task.IsFaulted || task.IsCanceled)
                task.GetAwaiter().GetResult();

            _log.Info("After a new WaitResultSafeForUI");

            return r!;
        }

        /// <summary>
        /// Logs the exception message together with the exception itself.
        /// </summary>
        public static void DefautCather(Exception ex)
        {
            _log.Error(ex.Message, ex);
        }

        /// <summary>
        /// logger
        /// </summary>
        private static LogWrapper _log = MyLogManager.GetLogger("IxreVik.Common.TaskHelper", true);
    }
}
