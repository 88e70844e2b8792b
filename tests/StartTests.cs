/*
 * Starting through the host must give a MainPage titled 明湖智慧供电 with tabs 首页, 服务 and 我的 in that
 * order. Parallel runs are off for the whole assembly because tests share the console, stored
 * phone and environment.
 */
using System.Linq;
using evneno.Host;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace evneno.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainPageIsTheTabbedPageWithItsThreeTabs()
        {
            TabbedPage mainPage = Assert.IsType<evneno.Views.MainPage>(Program.Start().MainPage);

            Assert.Equal("明湖智慧供电", mainPage.Title);
            Assert.Equal(new[] { "首页", "服务", "我的" }, mainPage.Children.Select(tab => tab.Title));
        }
    }
}
