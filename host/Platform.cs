// Part of host/, the console program that plays the phone: the platform services Xamarin.Forms
// needs to run without a renderer, and the one UI thread the app runs on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PelveBex.Host
{
    /// <summary>
    /// The UI thread: runs what is posted to it, one at a time, and tells when it has been quiet.
    /// </summary>
    public sealed class UiLoop : SynchronizationContext
    {
        /// <summary>
        /// Work posted from any thread waits here; the single loop thread takes it out in order, so
        /// callbacks never overlap.
        /// </summary>
        private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        /// <summary>
        /// Tick count of the last sign of activity: the end of a callback, or a pending request
        /// seen by WaitIdle; it starts at construction, so a new loop counts as just active.
        /// </summary>
        private long _lastActivity = Environment.TickCount64;
        /// <summary>
        /// 1 while a callback runs, so WaitIdle does not take an empty queue for quiet while the
        /// taken item is still running.
        /// </summary>
        private int _running;
        /// <summary>
        /// Async void methods begun on this context and not yet finished; WaitIdle waits 800 ms
        /// instead of 150 ms while this is above zero.
        /// </summary>
        private int _operations;

        public UiLoop(Action<Exception> onError)
        {
            // A background thread, so it does not keep the process alive once Program's input loop
            // ends.
            var thread = new Thread(() =>
            {
                // With this context set on the thread, awaits inside callbacks resume by posting
                // back to this same queue.
                SetSynchronizationContext(this);
                foreach (var (callback, state) in _queue.GetConsumingEnumerable())
                {
                    Interlocked.Exchange(ref _running, 1);
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        // A failing callback is handed to onError and the loop carries on with the
                        // next item.
                        onError(e);
                    }
                    // The timestamp is written before _running is cleared; in the other order
                    // WaitIdle could see nothing running beside an old timestamp and return too
                    // early.
                    Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);
                    Interlocked.Exchange(ref _running, 0);
                }
            }) { IsBackground = true, Name = "UI" };
            thread.Start();
            // Send and PlatformServices.IsInvokeRequired compare against this id to tell whether
            // they are on the UI thread.
            ThreadId = thread.ManagedThreadId;
        }

        public int ThreadId { get; }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        /// <summary>
        /// An async void method (a command, an appearing handler) has started on this thread.
        /// </summary>
        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public override void Send(SendOrPostCallback d, object state)
        {
            // On the UI thread the delegate runs inline, because posting it and then waiting would
            // leave the thread waiting on itself.
            if (Environment.CurrentManagedThreadId == ThreadId)
            {
                d(state);
                return;
            }
            Invoke(() => d(state));
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it to return.
        /// </summary>
        public void Invoke(Action action)
        {
            // Carries either completion or the action's exception back to the waiting caller.
            var done = new TaskCompletionSource<bool>();
            Post(_ =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    // The exception is rethrown to Invoke's caller by GetResult, rather than
                    // reaching onError.
                    done.SetException(e);
                }
            }, null);
            // Blocks the calling thread, so Invoke must not be called from the UI thread itself.
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits until no request is under way and nothing has run on the UI thread for a moment,
        /// longer while an async method has not finished (so answers and animations have landed),
        /// or the limit has passed.
        /// </summary>
        public void WaitIdle(int limitMilliseconds = 30000)
        {
            var limit = Environment.TickCount64 + limitMilliseconds;
            while (Environment.TickCount64 < limit)
            {
                // While any request is under way, the quiet period keeps restarting; e.g. with no
                // async method open, a reply that lands at t lets WaitIdle return at t+150 ms at
                // the earliest, checked in 20 ms steps.
                if (NetworkWatch.Pending > 0)
                    Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);
                else if (_queue.Count == 0 && _running == 0 && Environment.TickCount64 - Interlocked.Read(ref _lastActivity) >= (_operations > 0 ? 800 : 150))
                    return;
                // If the limit passes first, the method simply returns, without reporting that it
                // timed out.
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// Counts the HTTP requests under way in this process.
    /// </summary>
    public sealed class NetworkWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Static, so every subscription adds to one shared count.
        /// </summary>
        private static int _pending;

        static NetworkWatch()
        {
            // Runs on first use of NetworkWatch, so requests started before that are not counted.
            DiagnosticListener.AllListeners.Subscribe(new NetworkWatch());
        }

        public static int Pending => _pending;

        public void OnNext(DiagnosticListener listener)
        {
            // Only HttpClient's diagnostic source is followed; the events of other listeners are
            // ignored.
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            // Each outgoing request raises one Start and one Stop, which keeps the count balanced.
            if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref _pending);
            else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                Interlocked.Decrement(ref _pending);
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }

    public sealed class PlatformServices : IPlatformServices
    {
        private readonly UiLoop _ui;
        private readonly Action<Uri> _openUri;

        public PlatformServices(UiLoop ui, Action<Uri> openUri)
        {
            _ui = ui;
            _openUri = openUri;
        }

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != _ui.ThreadId;

        public string RuntimePlatform => "Headless";

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>
        /// Queues the action without waiting for it to run.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => _ui.Post(_ => action(), null);

        public Ticker CreateTicker() => new UiTicker(_ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(input)));

        /// <summary>
        /// Returns the SHA-256 hex string that GetHash produces.
        /// </summary>
        public string GetMD5Hash(string input) => GetHash(input);

        /// <summary>
        /// Micro 10, Small 12, Large 20; Default, Medium and any other size get 14.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 12 : size == NamedSize.Large ? 20 : 14;

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => _openUri(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // Each tick posts the callback to the UI thread; once the callback returns false, the
            // timer is disposed and no further ticks follow.
            timer = new Timer(_ => _ui.Post(__ =>
            {
                if (!callback())
                    timer.Dispose();
            }, null), null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Every view measures as 100 by 20, whatever its content or constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
    }

    /// <summary>
    /// Animation frames every 16 ms, run on the UI thread, so animations finish.
    /// </summary>
    public sealed class UiTicker : Ticker
    {
        private readonly UiLoop _ui;
        private Timer _timer;

        public UiTicker(UiLoop ui)
        {
            _ui = ui;
        }

        /// <summary>
        /// Frames are posted to the UI queue every 16 ms, so animation steps take turns with the
        /// other UI work.
        /// </summary>
        protected override void EnableTimer() => _timer = new Timer(_ => _ui.Post(__ => SendSignals(), null), null, 16, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    public sealed class PhoneDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// 1080 by 1920 pixels at a scaling factor of 3 gives the 360 by 640 units below.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    public sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// A new, empty dictionary is returned on each call.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
