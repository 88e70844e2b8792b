/*
 * Shows a local HTML file in a web view: the platform service supplies the markup and base
 * address, a phone placeholder is filled from secure storage, and mail and phone links open on the
 * device.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evneno.ViewModels;
using evneno;

namespace evneno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalWebPage : ContentPage
    {
        public LocalWebPage(string filename)
        {
            InitializeComponent();
            String BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            String WebSource = DependencyService.Get<IBaseUrl>().GetHtml(filename);
            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            // A null stored value becomes an empty string, so the placeholder is removed rather
            // than left in the page.
            WebSource = WebSource.Replace("{#Identity_Phone#}", SecureStorageViewModel.Single.SecuredValue ?? string.Empty);
            htmlSource.Html = WebSource;
            htmlSource.BaseUrl = BaseUrl;
            Browser.Source = htmlSource;
        }

        // Opens mail and phone links outside the web view
        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith("mailto", StringComparison.CurrentCulture))
            {
                Device.OpenUri(new Uri(e.Url));
                // Cancelling stops the web view from navigating itself once the device has opened
                // the link.
                e.Cancel = true;
            }
            else if (e.Url.StartsWith("tel:", StringComparison.CurrentCulture))
            {
                Device.OpenUri(new Uri(e.Url));
                e.Cancel = true;
            }
        }
    }
}
