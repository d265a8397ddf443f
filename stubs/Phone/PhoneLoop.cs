// Stands in for the phone's main (UI) thread: one thread that runs the app's work from a queue,
// with a SynchronizationContext so that every await of the app comes back to it, and the timers
// of Device.StartTimer on the phone's own clock (real time, moved on at once by `wait`). It also
// tells when the app has settled (nothing queued, no HTTP call under way, no short timer or async
// handler still running).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace HeadlessPhone
{
    sealed class PhoneLoop : SynchronizationContext, IDisposable
    {
        // A timer due within this time keeps the phone busy until its first tick; longer ones
        // (and the later ticks of a repeating one, such as a countdown) do not.
        static readonly TimeSpan ShortTimer = TimeSpan.FromSeconds(5);
        // Async handlers that have made no progress for this long wait on something from outside
        // (the user, the camera...), so they stop keeping the phone busy.
        static readonly TimeSpan Stall = TimeSpan.FromSeconds(6);
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(150);

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<PhoneTimer> timers = new List<PhoneTimer>();
        readonly Timer waker;
        readonly Thread thread;
        readonly Stopwatch clock = Stopwatch.StartNew();
        TimeSpan skew;
        volatile bool advancing;
        int running, asyncHandlers, settledHandlers, shortTimers;
        long lastActivity;

        /// <summary>Runs after each piece of work, on the loop (the phone redraws there).</summary>
        public Action AfterEach;
        /// <summary>Told of each exception the app's work let out (a real phone would crash).</summary>
        public Action<Exception> Crashed;

        public PhoneLoop()
        {
            waker = new Timer(_ => Enqueue(RunDue), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            thread = new Thread(Run) { IsBackground = true, Name = "phone main thread" };
            thread.Start();
        }

        public bool IsLoopThread => Thread.CurrentThread == thread;

        public void Enqueue(Action action)
        {
            Touch();
            if (!queue.IsAddingCompleted)
                try { queue.Add(action); } catch (InvalidOperationException) { }
        }

        /// <summary>Runs the function on the loop and waits for its result.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsLoopThread)
                return func();
            if (queue.IsAddingCompleted)
                throw new ObjectDisposedException("phone");
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                if (!done.Wait(TimeSpan.FromMinutes(1)))
                    throw new TimeoutException("The phone's main thread has not answered for a minute: the app blocks it.");
            }
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
            return result;
        }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

        public override SynchronizationContext CreateCopy() => this;

        // The compiler's async void methods report their start and end here.
        public override void OperationStarted()
        {
            Interlocked.Increment(ref asyncHandlers);
            Touch();
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref asyncHandlers);
            Touch();
        }

        /// <summary>The phone's clock: real time since the phone started, plus what `wait` moved it on.</summary>
        TimeSpan Now
        {
            get
            {
                lock (timers)
                    return clock.Elapsed + skew;
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var timer = new PhoneTimer { Interval = interval, Callback = callback, FirstTick = interval <= ShortTimer };
            if (timer.FirstTick)
                Interlocked.Increment(ref shortTimers);
            lock (timers)
            {
                timer.Due = Now + interval;
                timers.Add(timer);
            }
            Wake();
        }

        /// <summary>
        /// The user waits (called off the loop): the clock moves that far at once, and each tick
        /// that falls due in that time runs in order on the loop, with the clock at its time; the
        /// work a tick hands to the loop runs before the next tick.
        /// </summary>
        public void Advance(TimeSpan span)
        {
            var end = Now + span;
            advancing = true;
            try
            {
                while (NextDue(end) is PhoneTimer timer)
                {
                    MoveClockTo(timer.Due);
                    Invoke(() =>
                    {
                        Tick(timer);
                        return 0;
                    });
                    while (queue.Count > 0 || Volatile.Read(ref running) > 0)
                        Thread.Sleep(1);
                }
                MoveClockTo(end);
            }
            finally
            {
                advancing = false;
                Wake();
            }
        }

        void MoveClockTo(TimeSpan time)
        {
            lock (timers)
                if (time > Now)
                    skew = time - clock.Elapsed;
        }

        PhoneTimer NextDue(TimeSpan time)
        {
            lock (timers)
                return timers.Where(t => t.Due <= time).OrderBy(t => t.Due).FirstOrDefault();
        }

        /// <summary>Runs one tick: the callback again in its interval when it asks for that, else the timer ends.</summary>
        void Tick(PhoneTimer timer)
        {
            lock (timers)
                timers.Remove(timer);
            if (timer.FirstTick)
            {
                timer.FirstTick = false;
                Interlocked.Decrement(ref shortTimers);
            }
            if (!timer.Callback())
                return;
            lock (timers)
            {
                timer.Due = Now + timer.Interval;
                if (!queue.IsAddingCompleted)
                    timers.Add(timer);
            }
        }

        /// <summary>Sets the real-time waker to the first tick due; it runs the ticks due on the loop.</summary>
        void Wake()
        {
            lock (timers)
            {
                if (queue.IsAddingCompleted)
                    return;
                if (timers.Count == 0)
                {
                    waker.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                    return;
                }
                var wait = timers.Min(t => t.Due) - Now;
                waker.Change(wait < TimeSpan.Zero ? TimeSpan.Zero : wait, Timeout.InfiniteTimeSpan);
            }
        }

        void RunDue()
        {
            if (advancing)
                return;
            try
            {
                while (NextDue(Now) is PhoneTimer timer)
                    Tick(timer);
            }
            finally
            {
                Wake();
            }
        }

        sealed class PhoneTimer
        {
            public TimeSpan Due, Interval;
            public Func<bool> Callback;
            public bool FirstTick;
        }

        /// <summary>
        /// The async handlers running now wait for the user (a dialog opened): they no longer keep
        /// the phone busy.
        /// </summary>
        public void UserMustAnswer() => Volatile.Write(ref settledHandlers, Volatile.Read(ref asyncHandlers));

        /// <summary>Waits until the app has settled, or the cap has passed (then false).</summary>
        public bool WaitIdle(TimeSpan cap)
        {
            var start = clock.Elapsed;
            var quietSince = clock.Elapsed;
            while (true)
            {
                var now = clock.Elapsed;
                var handlers = Volatile.Read(ref asyncHandlers);
                if (handlers < Volatile.Read(ref settledHandlers))
                    Volatile.Write(ref settledHandlers, handlers);
                var waiting = handlers > Volatile.Read(ref settledHandlers)
                    && now - TimeSpan.FromTicks(Interlocked.Read(ref lastActivity)) < Stall;
                var busy = queue.Count > 0 || Volatile.Read(ref running) > 0 || HttpWatch.InFlight > 0
                    || Volatile.Read(ref shortTimers) > 0 || waiting;
                if (busy)
                    quietSince = now;
                else if (now - quietSince >= Quiet)
                {
                    Volatile.Write(ref settledHandlers, handlers);
                    return true;
                }
                if (now - start >= cap)
                    return false;
                Thread.Sleep(10);
            }
        }

        void Touch() => Interlocked.Exchange(ref lastActivity, clock.Elapsed.Ticks);

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref running, 1);
                try
                {
                    action();
                    AfterEach?.Invoke();
                }
                catch (Exception e)
                {
                    Crashed?.Invoke(e);
                }
                finally
                {
                    Touch();
                    Interlocked.Exchange(ref running, 0);
                }
            }
        }

        public void Dispose()
        {
            lock (timers)
            {
                timers.Clear();
                queue.CompleteAdding();
            }
            waker.Dispose();
        }
    }

    /// <summary>
    /// Counts the HTTP calls under way in this process (HttpClient's diagnostic events).
    /// </summary>
    sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static readonly List<IDisposable> subscriptions = new List<IDisposable>();
        static int inFlight;

        public static int InFlight => Math.Max(0, Volatile.Read(ref inFlight));

        public static void Start()
        {
            lock (subscriptions)
                if (subscriptions.Count == 0)
                    subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(new HttpWatch()));
        }

        public static void Stop()
        {
            lock (subscriptions)
            {
                subscriptions.ForEach(s => s.Dispose());
                subscriptions.Clear();
            }
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (subscriptions)
                    subscriptions.Add(listener.Subscribe(this));
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted() { }

        public void OnError(Exception error) { }
    }
}
