// Stand-in for the phone's main thread and MAUI's dispatcher: work posted to the main thread waits
// in a queue, and Pump runs it on the thread that pumps until nothing is queued and no async void
// handler of the app is still running.
using System.Collections.Concurrent;

namespace Handheld;

public class MainLoop : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new();
    int operations;

    public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
    public override void Send(SendOrPostCallback d, object state) => d(state);
    public override void OperationStarted() => Interlocked.Increment(ref operations);
    public override void OperationCompleted() => Interlocked.Decrement(ref operations);

    // runs the queued work; each error is handed to onError; false when work was still running at the timeout
    public bool Pump(TimeSpan timeout, Action<Exception> onError)
    {
        var until = DateTime.UtcNow + timeout;
        while (queue.Count > 0 || Volatile.Read(ref operations) > 0)
        {
            var left = until - DateTime.UtcNow;
            if (left <= TimeSpan.Zero) return false;
            if (!queue.TryTake(out var work, left)) continue;
            try { work.callback(work.state); }
            catch (Exception e) { onError(e); }
        }
        return true;
    }

    public bool IsDispatchRequired => Current != this;
    public bool Dispatch(Action action) { Post(_ => action(), null); return true; }
    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }
    public IDispatcherTimer CreateTimer() => throw new NotSupportedException("no timers on this handheld");
    public IDispatcher GetForCurrentThread() => this;
}
