// Stand-in for the phone platform that hosts Xamarin.Forms: there is no screen, alerts are printed
// and answered, addresses to open are printed, and main-thread calls run at once.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform
{
    public static class PhonePlatform
    {
        private static readonly object alertSubscriber = new object();

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"Alert {alert.Title} / {alert.Message} [{alert.Accept}]");
                alert.SetResult(true);
            });
        }

        /// <summary>
        /// A page holds its alerts back until its platform is enabled, as is every page and view of
        /// the app, now and as they are added.
        /// </summary>
        public static void LoadApplication(Application application)
        {
            application.DescendantAdded += (sender, e) => Enable(e.Element);
            foreach (Element element in application.Descendants())
            {
                Enable(element);
            }
        }

        private static void Enable(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
            }
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            public string RuntimePlatform => "StandIn";

            public void BeginInvokeOnMainThread(Action action)
            {
                action();
            }

            /// <summary>
            /// Android runs timer callbacks on the main thread; here each tick runs on a
            /// thread-pool thread, and the timer is disposed once the callback returns false.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(state =>
                {
                    if (!callback())
                    {
                        timer.Dispose();
                    }
                }, null, interval, interval);
            }

            public void OpenUriAction(Uri uri)
            {
                Console.WriteLine($"Open {uri}");
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            // No screen: a view takes no room.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest();
            }

            // Every named font size is the default text size, in points.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                return 14;
            }

            /// <summary>
            /// Android's platform services supply a ticker that drives animations; here asking for
            /// one throws NotSupportedException.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();

            public string GetHash(string input) => throw new NotSupportedException();

            public string GetMD5Hash(string input) => throw new NotSupportedException();


            public Color GetNamedColor(string name) => throw new NotSupportedException();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void QuitApplication() => throw new NotSupportedException();
        }
    }
}
