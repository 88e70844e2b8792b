/*
 * Lets a user sign in with a phone number and an SMS code, then switches the page between a login
 * panel and a profile panel. The code button asks an SMS service for a code over HTTP and keeps
 * the phone number and the returned code in fields. The login button checks the entered phone and
 * code against those fields and, on a match, stores the phone in
 * SecureStorageViewModel.Single.SecuredValue. The constructor reads that value to pick a panel,
 * and the exit button clears it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using evneno.ViewModels;
using Newtonsoft.Json;
using evneno.Models;

namespace evneno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPage : ContentPage
    {
        HttpClient client;

        public ObservableCollection<VeggieViewModel> veggies { get; set; }

        string m_Phone = string.Empty;

        string m_ValidateCode = string.Empty;

        /// <summary>
        /// Starts two hours in the past, so the 120-second wait can never block the first request.
        /// </summary>
        DateTime m_ValidateTime = DateTime.Now.AddHours(-2);

        public MyPage()
        {
            InitializeComponent();
            BindingContext = SecureStorageViewModel.Single;
            client = new HttpClient();

            // An empty stored value means no one is logged in, so only the login panel is shown.
            if (string.IsNullOrEmpty(SecureStorageViewModel.Single.SecuredValue))
            {
                slProfile.IsVisible = false;
                slLogin.IsVisible = true;

            }
            else
            {
                slProfile.IsVisible = true;
                slLogin.IsVisible = false;
            }
        }

        async void btnLogin_Clicked(object sender, EventArgs e)
        {
            var tel = txtTel.Text;
            var validateCode = txtValidateCode.Text;
            // The phone must equal the one the code was requested for, so changing the number
            // after a send fails here.
            if (string.IsNullOrEmpty(tel) || m_Phone != tel)
            {
                await DisplayAlert("提示", "验证手机号不正确！", "确定");
                return;
            }

            // An empty stored code is rejected, so login fails before any successful send, even if
            // the code box is also empty.
            if (m_ValidateCode != validateCode || string.IsNullOrEmpty(m_ValidateCode))
            {
                await DisplayAlert("提示", "验证码不正确！", "确定");
                return;
            }

            // A non-empty stored phone is what marks the session as logged in.
            SecureStorageViewModel.Single.SecuredValue = m_Phone;
            slProfile.IsVisible = true;
            slLogin.IsVisible = false;

            //按钮按下的效果
            await Task.Delay(100);
        }

        async void btnExist_Clicked(object sender, EventArgs e)
        {
            // Clearing the value logs out, and the constructor will show the login panel next
            // time.
            SecureStorageViewModel.Single.SecuredValue = string.Empty;
            slProfile.IsVisible = false;
            slLogin.IsVisible = true;

            //按钮按下的效果
            await Task.Delay(100);
        }

        async void btnValidateCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                string phone = txtTel.Text;
                double elapsedSeconds = (DateTime.Now - m_ValidateTime).TotalSeconds;
                var buttonText = btnValidateCode.Text;
                if (string.IsNullOrEmpty(phone))
                {
                    await DisplayAlert("提示", "手机号不正确！", "确定");
                    return;
                }

                // A click is ignored while the label shows a countdown and less than 120 seconds
                // have passed. For example, 30 seconds after a send the label is a number, so
                // nothing happens.
                if (buttonText != "获取验证码" && elapsedSeconds < 120)
                {
                    //按钮按下的效果
                    await Task.Delay(100);
                    return;
                }

                m_ValidateTime = DateTime.Now;
                m_Phone = phone;
                // Cleared before the request, so a failed send leaves no old code valid.
                m_ValidateCode = string.Empty;

                string url = $"{Environment.GetEnvironmentVariable("SMS_SERVICE_URL") ?? "https://www.sms-service.example"}/weixin/sendcode.php?tel={Uri.EscapeDataString(m_Phone)}";
                var responseFromServer = await client.GetAsync(url);

                var result = await responseFromServer.Content.ReadAsStringAsync();
                var response = JsonConvert.DeserializeObject<ResponseItem>(result);

                // Status is compared as a string, not a number.
                if (response.Status == "200")
                {
                    m_ValidateCode = response.code;
                    await DisplayAlert("提示", "验证码发送成功！", "确定");

                    // Ticks once a second. The first tick swaps the idle label for 120, each later
                    // tick subtracts one, and the tick after 0 restores the label and returns
                    // false to stop. That is about 122 ticks in all.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        var text = btnValidateCode.Text;
                        if (text == "获取验证码")
                        {
                            btnValidateCode.Text = "120";
                            return true;
                        }

                        // Outside the idle label the text is always a number this timer wrote.
                        var second = int.Parse(text);
                        if (second <= 0)
                        {
                            btnValidateCode.Text = "获取验证码";
                            return false;
                        }

                        btnValidateCode.Text = (second - 1).ToString();

                        return true;
                    });

                    return;
                }

                await DisplayAlert("提示", "验证码发送失败，请稍后重试！", "确定");

                //按钮按下的效果
                await Task.Delay(100);
            }
            catch (Exception)
            {
                // Network, HTTP or JSON errors all end in the same failure alert.
                await DisplayAlert("提示", "验证码发送失败，请稍后重试！", "确定");
            }
        }

        async void ViewCell_Tapped(System.Object sender, System.EventArgs e)
        {
            // The tap parameter picks the local page to open; any other value does nothing.
            switch ((e as Xamarin.Forms.TappedEventArgs)?.Parameter)
            {
                case "我的工单":
                    await Navigation.PushAsync(new LocalWebPage("myorder.html"));
                    break;
                case "我的信息":
                    await Navigation.PushAsync(new LocalWebPage("myinfo.html"));
                    break;
                default:
                    break;
            }
        }
    }
}
