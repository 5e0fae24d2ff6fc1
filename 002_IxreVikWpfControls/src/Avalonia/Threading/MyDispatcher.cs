/*
 * Runs callbacks on the Avalonia UI thread and logs anything they throw instead of letting it
 * reach the caller or the dispatcher. Every overload follows the same pattern: it wraps the
 * callback in a try/catch lambda and hands that lambda to Dispatcher.UIThread, optionally with a
 * priority. The InvokeAndWait overloads block until the lambda has run. The InvokeAsync overloads
 * return the dispatcher's operation or task.
 */
using System;
using System.Threading.Tasks;
using TorteRa;

namespace Avalonia.Threading;

/// <summary>
/// 功能: 封装 Dispatcher 方法, 让框架自行捕获异常. 
/// 以后尽量使用 Dispatcher.UIThread.InvokeAsync(()=>{}) 这样简短的写法调用 UI 线程.
/// </summary>
public static class MyDispatcher
{
    /// <summary>
    /// One logger is shared by every overload, so all swallowed UI-thread exceptions end up in the
    /// same log category.
    /// </summary>
    private static LogWrapper _log = MyLogManager.GetLogger("Avalonia.Threading.MyDispatcher", true);


    /// <summary>
    /// 功能:  同步调度。
    /// 例子:  Dispatcher.UIThread.InvokeAsync(() => { 执行操作(); }).Wait();
    /// </summary>
    public static void InvokeAndWait(Action callback)
    {
        // The exception is caught inside the lambda, so Invoke returns normally even when callback
        // throws, and the caller cannot tell success from failure.
        Dispatcher.UIThread.Invoke(() =>
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        });
    }

    public static void InvokeAndWait(DispatcherPriority priority, Action callback)
    {
        Dispatcher.UIThread.Invoke(() =>
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }, priority);
    }

    /// <summary>
    /// 功能:  异步调度。
    /// 例子:  Dispatcher.UIThread.InvokeAsync(() => { 执行操作(); });
    /// </summary>
    public static DispatcherOperation InvokeAsync(Action callback)
    {
        // The returned operation never reports the callback's exception, because it is caught and
        // logged inside the lambda.
        return Dispatcher.UIThread.InvokeAsync(() =>
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        });
    }

    public static Task InvokeAsync(Func<Task> callback)
    {
        // The lambda awaits the callback's task, so an exception thrown after its first await is
        // also logged here, and the returned Task completes only when that task does.
        return Dispatcher.UIThread.InvokeAsync(async () =>
        {
            try
            {
                await callback?.Invoke();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        });
    }

    public static DispatcherOperation InvokeAsync(DispatcherPriority priority, Action callback)
    {
        return Dispatcher.UIThread.InvokeAsync(() =>
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }, priority);
    }

    /// <summary>
    /// Same as the async overload without a priority, except that the dispatcher schedules the
    /// lambda at the given priority.
    /// </summary>
    public static Task InvokeAsync(DispatcherPriority priority, Func<Task> callback)
    {
        return Dispatcher.UIThread.InvokeAsync(async () =>
        {
            try
            {
                await callback?.Invoke();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }, priority);
    }


}
