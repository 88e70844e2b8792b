/*
 * Home screen whose tap handlers each push a page, most often a LocalWebPage for a named HTML
 * file. The work order and my-info handlers first check
 * SecureStorageViewModel.Single.SecuredValue. When it is null or empty, they show an alert and
 * push MyPage instead. Several handlers await GetLocation before navigating. GetLocation only
 * writes the last known position to the console and passes nothing to the page that is pushed.
 */
using System;
using evneno.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evneno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The location lookup is awaited first, so the page opens only after GetLocation has
        /// finished.
        /// </summary>
        async void LocationGoToCM_Tapped(System.Object sender, System.EventArgs e)
        {
            await GetLocation();
            await Navigation.PushAsync(new LocalWebPage("LocationGoToCM.html"));
        }

        async void ChooseGoToCM_Tapped(System.Object sender, System.EventArgs e)
        {

            await Navigation.PushAsync(new LocalWebPage("cmchoose.html"));
        }



        async void WorkOrder_Tapped(System.Object sender, System.EventArgs e)
        {
            // A null or empty stored value counts as not logged in, and the user is sent to MyPage
            // instead of the work order page.
            if (string.IsNullOrEmpty(evneno.ViewModels.SecureStorageViewModel.Single.SecuredValue))
            {
                await DisplayAlert("提示", "请选登录！", "确定");
                await Navigation.PushAsync(new MyPage());
            }
            else
            {
                await GetLocation();
                await Navigation.PushAsync(new LocalWebPage("workorder.html"));
            }
        }

        async void ViewVR_Tapped(System.Object sender, System.EventArgs e)
        {
            await GetLocation();
            // This page goes on the modal stack rather than the navigation stack used by the other
            // handlers.
            await Navigation.PushModalAsync(new LocalWebPage("solution.html"));

        }

        async void MyInfo_Tapped(System.Object sender, System.EventArgs e)
        {
            // This is the same login check as in WorkOrder_Tapped, but this path never asks for
            // the location.
            if (string.IsNullOrEmpty(evneno.ViewModels.SecureStorageViewModel.Single.SecuredValue))
            {
                await DisplayAlert("提示", "请选登录！", "确定");
                await Navigation.PushAsync(new MyPage());
            }
            else
            {
                await Navigation.PushAsync(new LocalWebPage("myinfo.html"));
            }
        }

        async void PowerCut_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new LocalWebPage("powercut.html"));
        }

        async void NavigationStation_Tapped(System.Object sender, System.EventArgs e)
        {

            await GetLocation();
            await Navigation.PushAsync(new LocalWebPage("locations.html"));

        }

        async void Live_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new LocalWebPage("live.html"));
        }

        async void Installation_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new WebPage("https://www.vr-tours.example/installation/index.html?view_uuid=10df3977c5766d78"));

        }


        public async System.Threading.Tasks.Task<bool> GetLocation()
        {
            // Any exception from the lookup is discarded, so a failed lookup never stops the
            // caller from navigating.
            try
            {

                // This returns a cached position without a fresh fix, and it is null when nothing
                // is cached.
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");

                }

            }
            catch
            {
            }

            // The result is true in every case, whether a location was found, was null or the
            // lookup threw.
            return await System.Threading.Tasks.Task.FromResult(true);
        }


    }
}
