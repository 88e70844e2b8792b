using Xamarin.Forms;
using evneno.Views;

namespace evneno
{
    /// <summary>
    /// The application that the phone's platform project loads.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            MainPage = new MainPage();
        }
    }
}
