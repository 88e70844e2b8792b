/*
 * Shows a URL in the Browser view. When a value is stored under the Identity_Phone key, it first
 * adds that value as an identity_phone query parameter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evneno.ViewModels;

namespace evneno.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPage : ContentPage
    {
        public WebPage(string url)
        {
            InitializeComponent();


            SecureStorageViewModel ssr = new SecureStorageViewModel();
            ssr.Key = "Identity_Phone";
            ssr.OnLoad();

            if (!string.IsNullOrEmpty(ssr.SecuredValue))
            {
                // A URL that already holds a query gets &identity_phone=..., otherwise
                // ?identity_phone=.... Escaping keeps characters such as + or & inside the value.
                if (url.Contains("?"))
                {
                    url = url + "&identity_phone=" + Uri.EscapeDataString(ssr.SecuredValue);
                }
                else
                {
                    url = url + "?identity_phone=" + Uri.EscapeDataString(ssr.SecuredValue);
                }
            }


            //显示地址
            Browser.Source = url;
         }
    
    }
}
