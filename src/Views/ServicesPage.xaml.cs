/*
 * Builds a fixed list of eight service entries, shows them in lstView, and turns a tap into
 * navigation. The tap handler matches the tap parameter against the entry names and pushes a local
 * or remote web page. Two entries first check a stored secured value and send the user to MyPage
 * when it is empty. Three entries fetch a location before they navigate.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evneno.ViewModels;
using evneno.Models;


namespace evneno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesPage : ContentPage
    {
        /// <summary>
        /// Because this is an ObservableCollection, entries added after ItemsSource is set would
        /// still appear in the list.
        /// </summary>
        public ObservableCollection<VeggieViewModel> veggies { get; set; }

        public ServicesPage()
        {
            InitializeComponent();
            veggies = new ObservableCollection<VeggieViewModel>() { };

            veggies.Add(new VeggieViewModel { Name = "定位经理", Desc = "Location Customer Service", Image = "location.png" });
            veggies.Add(new VeggieViewModel { Name = "选择经理", Desc = "Select Customer Service", Image = "customermanager.png" });
            veggies.Add(new VeggieViewModel { Name = "上门服务", Desc = "On-site service", Image = "workorder.png" });
            veggies.Add(new VeggieViewModel { Name = "停电查询", Desc = "Power outage inquiry", Image = "powerfailure.png" });
            veggies.Add(new VeggieViewModel { Name = "用户报装", Desc = "User Report", Image = "report.png" });
            veggies.Add(new VeggieViewModel { Name = "我的信息", Desc = "My Profile", Image = "myprofile.png" });
            veggies.Add(new VeggieViewModel { Name = "导航供电所", Desc = "Navigation Power Station", Image = "navigation.png" });
            veggies.Add(new VeggieViewModel { Name = "台风直播", Desc = "", Image = "typhoon.png" });

            lstView.ItemsSource = veggies;

          

           

        }
        /// <summary>
        /// Nothing happens when the args are not TappedEventArgs, when they carry no parameter, or
        /// when the parameter matches no case. Each case label equals one Name added in the
        /// constructor.
        /// </summary>
        async void ViewCell_Tapped(object sender, EventArgs e)
        {
            object parameter = (e as TappedEventArgs)?.Parameter;
            if (parameter != null)
            {
                switch (parameter)
                {
                  
                    // The location is awaited before the page is pushed, but its result is not
                    // passed to the page.
                    case "定位经理":
                        //请求定位                 
                        await GetLocation();
                        await Navigation.PushAsync(new LocalWebPage("LocationGoToCM.html"));
                        break;
                    case "选择经理":
                        await Navigation.PushAsync(new LocalWebPage("cmchoose.html"));
                        break;

                    case "上门服务":
                        // A null or empty secured value counts as logged out. The alert is
                        // awaited, then MyPage is pushed instead of the work order page.
                        if (string.IsNullOrEmpty(SecureStorageViewModel.Single.SecuredValue))
                        {
                            await DisplayAlert("提示", "请选登录！", "确定");
                            await Navigation.PushAsync(new MyPage());
                        }
                        else
                        {
                            //请求定位
                            await GetLocation();
                            await Navigation.PushAsync(new LocalWebPage("workorder.html"));
                        }                   
                        break;
                    case "停电查询":
                        await Navigation.PushAsync(new LocalWebPage("powercut.html"));
                        break;
                    case "用户报装":
                        // This URL already holds a query, so WebPage adds identity_phone after an
                        // ampersand rather than a question mark.
                        await Navigation.PushAsync(new WebPage("https://panorama.example/installation/index.html?view_uuid=10df3977c5766d78"));
                        break;
                    case "我的信息":
                        if (string.IsNullOrEmpty(SecureStorageViewModel.Single.SecuredValue))
                        {
                            await DisplayAlert("提示", "请选登录！", "确定");
                            await Navigation.PushAsync(new MyPage());
                        }
                        else
                        {
                            await Navigation.PushAsync(new LocalWebPage("myinfo.html"));
                        }
                        
                        break;
                    case "导航供电所":
                        await GetLocation();
                        await Navigation.PushAsync(new LocalWebPage("locations.html"));
                        break;
                    case "台风直播":
                        await Navigation.PushAsync(new LocalWebPage("live.html"));
                        break;
                }
            }
        }

        /// <summary>
        /// Reads only the cached last known position, without asking for a fresh fix, and writes
        /// its coordinates to the console when one exists.
        /// </summary>
        public async Task<bool> GetLocation()
        {
            try
            {
                // Returns null when no position is cached. Any exception goes to the empty catch,
                // so it never reaches the tap handler.
                Location location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {

                    Console.WriteLine($"Latitude: {location.Latitude}, Longitude: {location.Longitude}, Altitude: {location.Altitude}");
                }
            }
            catch
            {
                // Unable to get location
            }

            // The result is true whether or not a location was found, so it cannot signal failure.
            // The tap handler ignores it.
            return  await Task.FromResult(true);
        }

    }
}
