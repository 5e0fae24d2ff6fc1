/*
 * Used as ReactiveUI's default exception handler: it logs each error and rethrows it on the
 * main-thread scheduler, so it surfaces there.
 */
using System;
using System.Reactive.Concurrency;
using TorteRa;
using ReactiveUI;

namespace IxreVik.WpfControls;

public class MyRxAppExceptionHandler : IObserver<Exception>
{
    private static LogWrapper _log = MyLogManager.GetLogger(typeof(MyRxAppExceptionHandler).FullName, true);

    public void OnNext(Exception value)
    {
        _log.Error("MyRxAppExceptionHandler.OnNext: " + value.Message, value);
        // Throwing inside the scheduled action moves the exception to the UI thread, where
        // InitExceptionHandler's hooks can record it.
        Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
        {
            throw value;
        });
    }

    public void OnError(Exception error)
    {
        _log.Error("MyRxAppExceptionHandler.OnError: " + error.Message, error);
        Scheduler.Schedule(RxApp.MainThreadScheduler, () =>
        {
            throw error;
        });
    }

    public void OnCompleted()
    {
    }
}
