using System;
using Platform;
using Xamarin.Forms;

namespace evneno.Host
{
    /// <summary>
    /// The start on this machine, as the phone's platform project starts the app.
    /// </summary>
    public static class Program
    {
        public static App Start()
        {
            PhonePlatform.Init();
            DependencyService.Register<IBaseUrl, BaseUrl>();
            App app = new App();
            PhonePlatform.LoadApplication(app);
            return app;
        }

        public static void Main()
        {
            TabbedPage mainPage = (TabbedPage)Start().MainPage;
            Console.WriteLine(mainPage.Title);
            foreach (Page tab in mainPage.Children)
            {
                Console.WriteLine(tab.Title);
            }
        }
    }
}
