/*
 * Drives the 首页 tiles and 服务 rows and checks where each one leads: a local HTML page with a
 * matching title, a page loading a URL, or a modal page. These tests also check that the location
 * fix is printed only when one exists. They cover pages gated on sign-in and pages that add the
 * stored phone, and they check that mail and phone links go to the platform's opener.
 */
using System;
using System.IO;
using evneno.ViewModels;
using evneno.Views;
using Xamarin.Forms;
using Xunit;

namespace evneno.Tests
{
    public class ServicePageTests : AppTest
    {
        [Fact]
        public void HomeTilePushesTheLocalPageAfterPrintingTheFix()
        {
            // The location must be read during the tap, before finally clears the variable;
            // clearing it even on failure leaves later tests without a fix.
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", "22.5,114.25,30");
            try
            {
                TapTile("定位经理");
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_LOCATION", null);
            }

            HtmlWebViewSource source = Html(WaitFor(() => Tab("首页").CurrentPage as LocalWebPage));
            // The fix "22.5,114.25,30" parses to latitude 22.5, longitude 114.25 and altitude 30,
            // which must be printed in this form.
            Assert.Contains("Latitude: 22.5, Longitude: 114.25, Altitude: 30", Output);
            Assert.StartsWith("file:///", source.BaseUrl);
            // Resolving the file name against BaseUrl gives a path in the host's Assets folder, so
            // the page's HTML must be that file's text unchanged.
            Assert.Equal(File.ReadAllText(new Uri(new Uri(source.BaseUrl), "LocationGoToCM.html").LocalPath), source.Html);
            Assert.Contains("<title>定位经理</title>", source.Html);
        }

        [Fact]
        public void ServiceRowOpensItsPageWithoutAFix()
        {
            TapRow("导航供电所");

            HtmlWebViewSource source = Html(WaitFor(() => Tab("服务").CurrentPage as LocalWebPage));
            // Without DEVICE_LOCATION no fix exists, so nothing with Latitude may be printed.
            Assert.DoesNotContain("Latitude", Output);
            Assert.Contains("<title>导航供电所</title>", source.Html);
        }

        [Fact]
        public void PanoramaOpensAsAModalPage()
        {
            TapTile("龙门全景");

            // ModalStack gives null until the modal is pushed; the tab's own stack must still end
            // at HomePage.
            Page modal = WaitFor(() => Tab("首页").Navigation.ModalStack.Count > 0 ? Tab("首页").Navigation.ModalStack[0] : null);
            Assert.Contains("<title>龙门全景</title>", Html(modal).Html);
            Assert.IsType<HomePage>(Tab("首页").CurrentPage);
        }

        [Fact]
        public void SignedOutTheSignedInPageAsksForLoginInstead()
        {
            // The base constructor left the stored phone empty, so this tile must end on MyPage
            // with a login alert and push no local page.
            TapTile("上门服务");

            WaitFor(() => Tab("首页").CurrentPage as MyPage);
            Assert.Contains("Alert 提示 / 请选登录！", Output);
            Assert.DoesNotContain(Tab("首页").Navigation.NavigationStack, page => page is LocalWebPage);
        }

        [Fact]
        public void SignedInTheSignedInPageShowsTheStoredPhone()
        {
            SecureStorageViewModel.Single.SecuredValue = "13800000000";

            TapRow("我的信息");

            HtmlWebViewSource source = Html(WaitFor(() => Tab("服务").CurrentPage as LocalWebPage));
            // The stored phone must appear in the page's HTML inside a paragraph.
            Assert.Contains("<p>13800000000</p>", source.Html);
            Assert.DoesNotContain("请选登录", Output);
        }

        [Fact]
        public void InstallationAddsTheStoredPhoneOnlyWhenSignedIn()
        {
            TapTile("用户报装");
            WebPage signedOut = WaitFor(() => Tab("首页").CurrentPage as WebPage);
            SecureStorageViewModel.Single.SecuredValue = "13800000000";
            TapRow("用户报装");
            WebPage signedIn = WaitFor(() => Tab("服务").CurrentPage as WebPage);

            // The two entries expect different hosts, and only the signed-in one appends
            // &identity_phone= with the stored number after the existing query.
            Assert.Equal("https://www.vr-tours.example/installation/index.html?view_uuid=10df3977c5766d78", Url(signedOut));
            Assert.Equal("https://panorama.example/installation/index.html?view_uuid=10df3977c5766d78&identity_phone=13800000000", Url(signedIn));
        }

        [Fact]
        public void MailAndPhoneLinksGoToThePlatformOthersStayInTheWebView()
        {
            TapTile("选择经理");
            GeoWebView browser = WaitFor(() => Tab("首页").CurrentPage as LocalWebPage).FindByName<GeoWebView>("Browser");
            // Each navigation goes through the view's Navigating handlers; mailto and tel must be
            // cancelled and passed to OpenUriAction, which prints "Open", while http stays in the
            // view.
            WebNavigatingEventArgs mail = Navigate(browser, "mailto:service@power.example");
            WebNavigatingEventArgs phone = Navigate(browser, "tel:95598");
            WebNavigatingEventArgs web = Navigate(browser, "http://power.example/");

            Assert.True(mail.Cancel);
            Assert.True(phone.Cancel);
            Assert.False(web.Cancel);
            Assert.Contains("Open mailto:service@power.example", Output);
            Assert.Contains("Open tel:95598", Output);
            Assert.DoesNotContain("Open http", Output);
        }

        [Fact]
        public void StoredSignInIsFoundByANewViewModel()
        {
            SecureStorageViewModel.Single.SecuredValue = "13800000000";

            // A page built after the phone is stored reads it at construction; with no query in
            // the URL, identity_phone is joined with ? instead of &.
            Assert.True(new MyPage().FindByName<StackLayout>("slProfile").IsVisible);
            Assert.Equal("https://power.example/page?identity_phone=13800000000", Url(new WebPage("https://power.example/page")));
        }

        private static string Url(WebPage page)
        {
            // Url and Html both read the control named Browser; the cast throws if the page holds
            // the other kind of source.
            return ((UrlWebViewSource)page.FindByName<GeoWebView>("Browser").Source).Url;
        }

        private static WebNavigatingEventArgs Navigate(WebView browser, string url)
        {
            // The same args object is returned so the caller can read whether a handler set
            // Cancel.
            WebNavigatingEventArgs navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url);
            browser.SendNavigating(navigating);
            return navigating;
        }
    }
}
