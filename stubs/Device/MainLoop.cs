// Stands in for Android's main (UI) thread and its Looper: one thread running a queue of work, with
// a SynchronizationContext so that `await` on it resumes on it, timers in real time, and a way to
// wait until the app is idle (queue empty, no HTTP request of the app under way). An exception
// thrown by work on it, including one from an async void method (which rethrows it through the
// context), is reported, and the loop goes on: a crash log that does not kill the phone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SELRIREN.Stubs.Device
{
    public sealed class MainLoop : IDisposable
    {
        readonly object _gate = new object();
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly HashSet<Timer> _timers = new HashSet<Timer>();
        readonly Thread _thread;
        readonly Action<Exception> _onError;
        readonly HttpWatcher _http = new HttpWatcher();
        bool _running;
        bool _stopped;
        int _busy;
        long _activity;
        DateTime _lastWorkUtc = DateTime.UtcNow;

        public MainLoop(Action<Exception> onError)
        {
            _onError = onError;
            Context = new MainContext(this);
            _thread = new Thread(Run) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        /// <summary>The main thread's SynchronizationContext.</summary>
        public SynchronizationContext Context { get; }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        /// <summary>A count of the work done so far: pieces run on the main thread, HTTP requests and device work begun.</summary>
        public long Activity
        {
            get { lock (_gate) return _activity + _http.Started; }
        }

        /// <summary>Raised on the main thread after each piece of work (the renderer's turn).</summary>
        public event Action Stepped;

        public void Post(Action action)
        {
            lock (_gate)
            {
                if (_stopped) return;
                _queue.Enqueue(action);
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>Runs the function on the main thread and waits for it; an exception is reported and gives default.</summary>
        public T Invoke<T>(Func<T> function)
        {
            if (IsMainThread) return Guard(function);
            var result = default(T);
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = Guard(function); }
                    finally { done.Set(); }
                });
                while (!done.Wait(100))
                    lock (_gate) if (_stopped) break;
            }
            return result;
        }

        public void Invoke(Action action) => Invoke(() => { action(); return true; });

        T Guard<T>(Func<T> function)
        {
            try { return function(); }
            catch (Exception e) { _onError(e); return default(T); }
        }

        /// <summary>Device.StartTimer: calls back on the main thread after each interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (_gate) _timers.Remove(timer);
                timer.Dispose();
                Post(() =>
                {
                    if (callback()) StartTimer(interval, callback);
                });
            });
            lock (_gate)
            {
                if (_stopped) return;
                _timers.Add(timer);
            }
            timer.Change(interval < TimeSpan.Zero ? TimeSpan.Zero : interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Marks work of the device itself (a download, a running animation) that the idle wait waits for.</summary>
        public IDisposable Busy()
        {
            lock (_gate)
            {
                _busy++;
                _activity++;
            }
            return new Release(this);
        }

        sealed class Release : IDisposable
        {
            MainLoop _loop;
            public Release(MainLoop loop) { _loop = loop; }
            public void Dispose()
            {
                var loop = Interlocked.Exchange(ref _loop, null);
                if (loop == null) return;
                lock (loop._gate)
                {
                    loop._busy--;
                    loop._lastWorkUtc = DateTime.UtcNow;
                    Monitor.PulseAll(loop._gate);
                }
            }
        }

        /// <summary>
        /// Waits until the main queue has been empty for <paramref name="quiet"/> with no HTTP request
        /// or device work under way, or until <paramref name="most"/> has passed. True when idle.
        /// </summary>
        public bool WaitIdle(TimeSpan quiet, TimeSpan most)
        {
            var deadline = DateTime.UtcNow + most;
            lock (_gate)
            {
                while (true)
                {
                    var now = DateTime.UtcNow;
                    if (_http.InFlight > 0 || _busy > 0) _lastWorkUtc = now;
                    var idle = _queue.Count == 0 && !_running && now - _lastWorkUtc >= quiet;
                    if (idle || _stopped) return true;
                    if (now >= deadline) return false;
                    Monitor.Wait(_gate, 25);
                }
            }
        }

        void Run()
        {
            while (true)
            {
                Action next;
                lock (_gate)
                {
                    while (_queue.Count == 0 && !_stopped) Monitor.Wait(_gate);
                    if (_stopped) return;
                    next = _queue.Dequeue();
                    _running = true;
                    _activity++;
                }
                SynchronizationContext.SetSynchronizationContext(Context);
                Execute(next);
                Execute(Stepped);
                lock (_gate)
                {
                    _running = false;
                    _lastWorkUtc = DateTime.UtcNow;
                    Monitor.PulseAll(_gate);
                }
            }
        }

        void Execute(Action action)
        {
            try { action?.Invoke(); }
            catch (Exception e) { _onError(e); }
        }

        public void Dispose()
        {
            lock (_gate)
            {
                _stopped = true;
                foreach (var timer in _timers) timer.Dispose();
                _timers.Clear();
                _queue.Clear();
                Monitor.PulseAll(_gate);
            }
            _http.Dispose();
            if (!IsMainThread) _thread.Join(2000);
        }

        sealed class MainContext : SynchronizationContext
        {
            readonly MainLoop _loop;
            public MainContext(MainLoop loop) { _loop = loop; }
            public override void Post(SendOrPostCallback d, object state) => _loop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (_loop.IsMainThread) d(state);
                else _loop.Invoke(() => d(state));
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    /// <summary>
    /// Counts the app's HttpClient requests under way, through the diagnostics that HttpClient
    /// writes, so that the idle wait lets an answer of the server come in. A request that gets no
    /// answer within half a minute is not waited for any more.
    /// </summary>
    sealed class HttpWatcher : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
    {
        readonly ConcurrentDictionary<object, DateTime> _requests = new ConcurrentDictionary<object, DateTime>();
        readonly List<IDisposable> _subscriptions = new List<IDisposable>();
        readonly IDisposable _all;
        long _started;

        public HttpWatcher()
        {
            _all = DiagnosticListener.AllListeners.Subscribe(this);
        }

        public long Started => Interlocked.Read(ref _started);

        public int InFlight
        {
            get
            {
                var count = 0;
                foreach (var request in _requests)
                    if (DateTime.UtcNow - request.Value < TimeSpan.FromSeconds(30)) count++;
                return count;
            }
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name != "HttpHandlerDiagnosticListener") return;
            lock (_subscriptions)
                _subscriptions.Add(listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response"));
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            var id = e.Value?.GetType().GetProperty("LoggingRequestId")?.GetValue(e.Value);
            if (id == null) return;
            if (e.Key == "System.Net.Http.Request")
            {
                _requests[id] = DateTime.UtcNow;
                Interlocked.Increment(ref _started);
            }
            else _requests.TryRemove(id, out _);
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }
        void IObserver<DiagnosticListener>.OnError(Exception error) { }
        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }
        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }

        public void Dispose()
        {
            _all.Dispose();
            lock (_subscriptions)
            {
                foreach (var subscription in _subscriptions) subscription.Dispose();
                _subscriptions.Clear();
            }
        }
    }
}
