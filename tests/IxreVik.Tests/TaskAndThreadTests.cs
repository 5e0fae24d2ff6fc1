/*
 * Tests the threading helpers: TaskHelper.Run catching and logging exceptions in six delegate
 * forms, DoTaskWithTimeout callbacks, WaitResultSafeForUI, MessageQueue ordering, ThreadPoolHelper
 * minimums, InvokeDelyOnlyLastOne debouncing, and the UDP heartbeat sender. Logged errors are read
 * back from the TestSupport.CaptureLog list.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using IxreVik.Common;
using IxreVik.Common.MyLogWrapper;
using IxreVik.Common.ThreadHelper;
using Xunit;

namespace IxreVik.Tests;

public class TaskAndThreadTests
{
    [Fact]
    public async Task Run_CatchesAndLogsWhatEachOfTheSixFormsThrows()
    {
        var entries = TestSupport.CaptureLog();
        // Each cast selects one overload: with or without state, synchronous or async, with or
        // without a result.
        await TaskHelper.Run((Action)(() => throw new InvalidOperationException("form1")));
        await TaskHelper.Run((Func<Task>)(async () => { await Task.Yield(); throw new InvalidOperationException("form2"); }));
        await TaskHelper.Run((Action<object?>)(state => throw new InvalidOperationException("form3 " + state)), "s");
        await TaskHelper.Run((Func<object?, Task>)(async state => { await Task.Yield(); throw new InvalidOperationException("form4 " + state); }), "s");
        // When the delegate throws, the forms with a result complete with default, here null,
        // instead of faulting.
        Assert.Null(await TaskHelper.Run((Func<string>)(() => throw new InvalidOperationException("form5"))));
        Assert.Null(await TaskHelper.Run((Func<Task<string>>)(async () => { await Task.Yield(); throw new InvalidOperationException("form6"); })));

        // Only the first line of each error is compared, because the exception details follow
        // after a newline.
        var errors = entries.Where(e => e.Level == RustLogLevel.Error).Select(e => e.Message.Split('\n')[0]).ToList();
        Assert.Equal(new[] { "form1", "form2", "form3 s", "form4 s", "form5", "form6" }, errors);
        Assert.Equal(42, await TaskHelper.Run(() => 42));
        Assert.Equal("done", await TaskHelper.Run(async () => { await Task.Yield(); return "done"; }));
    }

    [Fact]
    public void DoTaskWithTimeout_CallsTheEndOrTheTimeoutCallback()
    {
        int? result = null;
        var timedOut = false;
        TaskHelper.DoTaskWithTimeout(() => 7, 2000, r => result = r, () => timedOut = true);
        Assert.Equal(7, result);
        Assert.False(timedOut);

        result = null;
        // A TaskCompletionSource that is never completed forces the timeout callback after 100 ms,
        // and the end callback is not called.
        TaskHelper.DoTaskWithTimeout(new TaskCompletionSource<int>().Task, 100, r => result = r, () => timedOut = true);
        Assert.Null(result);
        Assert.True(timedOut);
    }

    [Fact]
    public void WaitResultSafeForUI_GivesTheResultOrDefaultAfterTheTimeout()
    {
        Assert.Equal(5, Task.FromResult(5).WaitResultSafeForUI());
        // On timeout the result is default, 0 for int; an exception from the task surfaces as its
        // own type, not wrapped.
        Assert.Equal(0, new TaskCompletionSource<int>().Task.WaitResultSafeForUI(TimeSpan.FromMilliseconds(100)));
        Assert.Throws<InvalidOperationException>(() => Task.FromException<int>(new InvalidOperationException()).WaitResultSafeForUI(TimeSpan.FromSeconds(2)));
    }

    [Fact]
    public void MessageQueue_ProcessesMessagesInOrder()
    {
        var processed = new List<int>();
        var queue = new MessageQueue<int>("test", i => { lock (processed) processed.Add(i); });
        queue.Start();
        for (int i = 0; i < 5; i++)
            queue.Enqueue(i);
        // The handler runs off the test thread, so the list is locked and the test waits for all
        // five before disposing the queue.
        TestSupport.WaitUntil(() => { lock (processed) return processed.Count == 5; });
        queue.Dispose();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, processed);
    }

    [Fact]
    public void ThreadPoolHelper_RaisesTheMinimumThreadCounts()
    {
        ThreadPool.GetMinThreads(out var worker, out var io);
        try
        {
            ThreadPoolHelper.SetThreadPoolThreadsCount(worker + 3, io + 2);
            ThreadPool.GetMinThreads(out var newWorker, out var newIo);
            Assert.Equal((worker + 3, io + 2), (newWorker, newIo));
        }
        finally
        {
            // The original minimums are restored so other tests see the same pool settings.
            ThreadPool.SetMinThreads(worker, io);
        }
    }

    [Fact]
    public async Task InvokeDelyOnlyLastOne_RunsOnlyTheLastOfQuickCalls()
    {
        var invoker = new InvokeDelyOnlyLastOne();
        var ran = new List<int>();
        // Three calls with a 100 ms delay each: only the last one's action runs, so the list ends
        // as just 3.
        var calls = Enumerable.Range(1, 3).Select(i => invoker.CallDelyOnlyLastOneInThreadPool(100, () => { lock (ran) ran.Add(i); })).ToList();
        await Task.WhenAll(calls);
        Assert.Equal(new[] { 3 }, ran);

        // Without mustMatchLast, a call is skipped when another call's action ran within its own
        // delay. Started together, the 1000 ms call runs and the 2000 ms call wakes about 1000 ms
        // later, inside its window; the gap leaves room for a late start on a busy thread pool.
        ran.Clear();
        invoker = new InvokeDelyOnlyLastOne();
        await Task.WhenAll(invoker.CallDelyOnlyLastOneInThreadPool(1000, () => { lock (ran) ran.Add(4); }, false),
            invoker.CallDelyOnlyLastOneInThreadPool(2000, () => { lock (ran) ran.Add(5); }, false));
        Assert.Single(ran);
    }

    [Fact]
    public async Task HeatbeatPollSender_SendsTheNameOverUdp()
    {
        using var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var port = ((IPEndPoint)receiver.Client.LocalEndPoint!).Port;
        HeatbeatPollSender.Start(() => true, "IxreVik.Tests.process", "3600", "127.0.0.1", port.ToString());
        var received = await receiver.ReceiveAsync().WaitAsync(TimeSpan.FromSeconds(5));
        // The name is sent as the UTF-8 body of a datagram to the given host and port.
        Assert.Equal("IxreVik.Tests.process", Encoding.UTF8.GetString(received.Buffer));

        // A blank name is refused with a plain Exception.
        Assert.Throws<Exception>(() => HeatbeatPollSender.Start(() => true, " "));
    }
}
