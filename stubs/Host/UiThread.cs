// Part of the stand-in phone (stubs/Host): the one UI thread of the app. Work posted to it (continuations,
// BeginInvokeOnMainThread, timers) waits in a queue that Pump runs on the thread that owns it; async void
// methods that the app starts are counted, so the host knows when what a command started has finished.
namespace MellaLio.Host;

public sealed class UiThread : SynchronizationContext
{
    private readonly Queue<(SendOrPostCallback, object)> queue = new();
    private readonly SemaphoreSlim signal = new(0);
    private int outstanding;

    public Thread Thread { get; set; } = Thread.CurrentThread;

    /// <summary>Async void methods of the app that have not finished yet.</summary>
    public int Outstanding => Volatile.Read(ref outstanding);

    public override void Post(SendOrPostCallback d, object state)
    {
        lock (queue) queue.Enqueue((d, state));
        signal.Release();
    }

    public override void Send(SendOrPostCallback d, object state)
    {
        if (Thread.CurrentThread == Thread) { d(state); return; }
        using var done = new ManualResetEventSlim();
        Post(_ => { try { d(state); } finally { done.Set(); } }, null);
        done.Wait();
    }

    public override SynchronizationContext CreateCopy() => this;
    public override void OperationStarted() => Interlocked.Increment(ref outstanding);
    public override void OperationCompleted() => Interlocked.Decrement(ref outstanding);

    /// <summary>Runs everything queued, in order; returns whether anything ran.</summary>
    public bool RunQueued()
    {
        var ran = false;
        while (true)
        {
            (SendOrPostCallback d, object state) work;
            lock (queue)
            {
                if (queue.Count == 0) return ran;
                work = queue.Dequeue();
            }
            ran = true;
            Run(() => work.d(work.state));
        }
    }

    /// <summary>Runs an action on this thread as the app's code runs, catching what would crash the app.</summary>
    public void Run(Action action)
    {
        var previous = Current;
        SetSynchronizationContext(this);
        try { action(); }
        catch (Exception ex) { Console.Error.WriteLine($"! crash (on Android the app would end): {ex}"); }
        finally { SetSynchronizationContext(previous); }
    }

    public void WaitForWork(TimeSpan timeout) => signal.Wait(timeout);
}
