/*
 * Signs in through the 我的 tab against the SMS code service, which must be running with its console
 * written to the file named by SMS_LOG. Codes are read back from that log as the phone's user
 * would read the message. Type and Click act on the tab's root page, alerts are awaited by polling
 * the captured output, and the stored phone is checked through Single and SecureStorage.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using evneno.ViewModels;
using evneno.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace evneno.Tests
{
    /// <summary>
    /// Runs against the SMS code service's stand-in that stubs/SmsService/run starts.
    /// </summary>
    public class SignInTests : AppTest
    {
        /// <summary>
        /// The 我的 tab's root page; Type, Click and TapProfileRow all search it by element name.
        /// </summary>
        private MyPage My => (MyPage)Tab("我的").RootPage;

        [Fact]
        public void CodeRequestAlertsAnEmptyOrRefusedNumber()
        {
            // An empty entry gets a different alert than a number the service refuses; the service
            // answers 400 for "12345" and logs no message, so Sms gives null.
            Click("btnValidateCode");
            WaitForOutput("Alert 提示 / 手机号不正确！");

            Type("txtTel", "12345");
            Click("btnValidateCode");
            WaitForOutput("Alert 提示 / 验证码发送失败，请稍后重试！");
            Assert.Null(Sms("12345"));
        }

        [Fact]
        public void CodeRequestSendsOnceThenCountsDown()
        {
            Type("txtTel", "13800000006");
            Click("btnValidateCode");
            WaitForOutput("Alert 提示 / 验证码发送成功！");
            Button button = My.FindByName<Button>("btnValidateCode");
            // The button shows the countdown from 120; waiting for 119 proves the timer ticks.
            WaitFor(() => button.Text == "120" ? button : null);
            WaitFor(() => button.Text == "119" ? button : null);
            int sent = SmsTo("13800000006").Count;

            // A click during the countdown must not send again: the log still holds one message
            // for the number and only one success alert is printed.
            Click("btnValidateCode");
            Thread.Sleep(500);

            Assert.Equal(1, sent);
            Assert.Equal(sent, SmsTo("13800000006").Count);
            Assert.Single(Regex.Matches(Output, "验证码发送成功"));
        }

        [Fact]
        public void LoginChecksTheNumberAndTheCodeThenStoresThePhone()
        {
            Type("txtTel", "13800000007");
            Click("btnValidateCode");
            WaitForOutput("Alert 提示 / 验证码发送成功！");
            string code = Sms("13800000007");

            // A code sent to ...07 is refused for ...08, then a wrong code for ...07 is refused;
            // neither attempt may change the stored phone, which stays empty.
            Type("txtTel", "13800000008");
            Type("txtValidateCode", code);
            Click("btnLogin");
            WaitForOutput("Alert 提示 / 验证手机号不正确！");
            Type("txtTel", "13800000007");
            Type("txtValidateCode", "0");
            Click("btnLogin");
            WaitForOutput("Alert 提示 / 验证码不正确！");
            Assert.Equal(string.Empty, SecureStorageViewModel.Single.SecuredValue);
            Type("txtValidateCode", code);
            Click("btnLogin");

            Assert.True(My.FindByName<StackLayout>("slProfile").IsVisible);
            Assert.False(My.FindByName<StackLayout>("slLogin").IsVisible);
            Assert.Equal("13800000007", SecureStorageViewModel.Single.SecuredValue);
            // Identity_Phone is the key Single uses, so login must store the phone through it as
            // well as show the profile.
            Assert.Equal("13800000007", SecureStorage.GetAsync("Identity_Phone").Result);
        }

        [Fact]
        public void LogoutClearsThePhoneAndShowsTheLogin()
        {
            SecureStorageViewModel.Single.SecuredValue = "13800000000";
            MyPage page = new MyPage();

            ((IButtonController)page.Descendants().OfType<Button>().Single(button => button.Text == "退出")).SendClicked();

            // Logout must store an empty string; a removed key would give null here.
            Assert.Equal(string.Empty, SecureStorage.GetAsync("Identity_Phone").Result);
            Assert.True(page.FindByName<StackLayout>("slLogin").IsVisible);
            Assert.False(page.FindByName<StackLayout>("slProfile").IsVisible);
        }

        [Fact]
        public void ProfileRowsOpenTheirPages()
        {
            TapProfileRow("我的工单");
            Assert.Contains("<title>我的工单</title>", Html(WaitFor(() => Tab("我的").CurrentPage as LocalWebPage)).Html);
            // Returning to MyPage before the next tap, so the row is found on the root page again.
            Tab("我的").PopAsync();

            TapProfileRow("我的信息");
            Assert.Contains("<title>我的信息</title>", Html(WaitFor(() => Tab("我的").CurrentPage as LocalWebPage)).Html);
        }

        private void Type(string entry, string text)
        {
            My.FindByName<Entry>(entry).Text = text;
        }

        private void Click(string button)
        {
            ((IButtonController)My.FindByName<Button>(button)).SendClicked();
        }

        private void TapProfileRow(string name)
        {
            // Profile rows are found by their tap recognizer's CommandParameter, which must equal
            // the name; Single throws on none or several.
            View row = My.Descendants().OfType<View>().Single(view => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any(tap => name.Equals(tap.CommandParameter)));
            ((TapGestureRecognizer)row.GestureRecognizers.Single()).SendTapped(row);
        }

        private void WaitForOutput(string text)
        {
            WaitFor(() => Output.Contains(text) ? text : null);
        }

        private static MatchCollection SmsTo(string tel)
        {
            // Each log line like "SMS to 13800000006: 042137" gives one match, with the six digits
            // in group 1.
            return Regex.Matches(File.ReadAllText(Environment.GetEnvironmentVariable("SMS_LOG")), $"SMS to {tel}: ([0-9]{{6}})");
        }

        /// <summary>
        /// The code in the last message sent to the number, as its user reads it.
        /// </summary>
        private static string Sms(string tel)
        {
            // LastOrDefault gives null when no message was sent, so Sms returns null instead of
            // throwing.
            return SmsTo(tel).LastOrDefault()?.Groups[1].Value;
        }
    }
}
