/*
 * Debounces an action. Each call waits the given delay, then runs the action only if no newer call
 * has started in the meantime, or, with mustMatchLast false, only if more than the delay has
 * passed since the last run. Both modes share the instance's two fields across calls, and the
 * returned task completes after that check.
 */
namespace IxreVik.Common;

/// <summary>多次调用 CallDelyOnlyLastOneInThreadPool 后, 只会执行最后一个. 当然, 例如第一个调用执行完毕, 再第二次调用也是有效的</summary>
public class InvokeDelyOnlyLastOne
{
    private Guid     _lastGuid;

    private DateTime _lastInvokeTime = DateTime.MinValue;

    /// <summary>多次调用此函数 CallDelyOnlyLastOneInThreadPool 后, 只会执行最后一个.   当然, 例如第一个调用执行完毕, 再第二次调用也是有效的</summary>
    public async Task CallDelyOnlyLastOneInThreadPool(int delayInMiliseconds, Action action, bool mustMatchLast = true)
    {
        var guid = Guid.NewGuid();
        // E.g. delay 500 ms with calls at 0 and 100 ms: the first wakes at 500, finds the second
        // call's guid and skips; the second runs at 600.
        _lastGuid = guid;

        await TaskHelper.Run(async () =>
                             {
                                 await Task.Delay(delayInMiliseconds);
                                 var shouldInvoke = false;
                                 if (mustMatchLast)
                                 {
                                     if (guid == _lastGuid)
                                     {
                                         shouldInvoke = true;
                                     }
                                 }
                                 else
                                 {
                                     // _lastInvokeTime starts at MinValue, so the first check in
                                     // this mode always passes.
                                     if (DateTime.Now - _lastInvokeTime > TimeSpan.FromMilliseconds(delayInMiliseconds))
                                     {
                                         shouldInvoke = true;
                                     }
                                 }

                                 if (shouldInvoke)
                                 {
                                     _lastInvokeTime = DateTime.Now;

                                     action();
                                 }
                             }
                            );
    }
}
