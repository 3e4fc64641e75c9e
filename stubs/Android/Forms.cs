// Stand-in for Xamarin.Forms for Android: Forms.Init gives Xamarin.Forms its platform services and
// a main thread, and LoadApplication shows the app on the text screen in place of the renderer.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static UiThread UiThread { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            UiThread = new UiThread();
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            SynchronizationContext.SetSynchronizationContext(UiThread);
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => SynchronizationContext.Current != UiThread;
            public string RuntimePlatform => "Android";
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public void BeginInvokeOnMainThread(Action action) => UiThread.Post(_ => action(), null);
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : 14;
            public Color GetNamedColor(string name) => Color.Default;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public void QuitApplication() { }
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
        }
    }

    // The phone's UI thread: work posted to it runs in order on the thread that runs an input, and
    // async void handlers report their start and end to it.
    public class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));
        public override void OperationStarted() => Interlocked.Increment(ref operations);
        // An operation may end on another thread after its last post; the empty post wakes Run to
        // look again.
        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            Post(_ => { }, null);
        }

        // Runs the input, then the work it posts, until each handler it started has finished or
        // waits on the user.
        public void Run(Action input, Func<bool> waitsOnUser)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                input();
                while (queue.TryTake(out var work, Volatile.Read(ref operations) == 0 || waitsOnUser() ? 0 : Timeout.Infinite))
                {
                    work.Item1(work.Item2);
                }
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public TextScreen Screen { get; private set; }

        protected void LoadApplication(Application application)
        {
            Screen = new TextScreen(application);
        }
    }
}
