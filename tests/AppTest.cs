/*
 * Base for the UI tests. Each test instance sends console output to a buffer, empties the stored
 * phone so the app starts signed out, and starts the app through the host. Tests then drive it by
 * tapping tiles and list rows through their tap recognizers and polling until a page appears.
 * Output takes the same lock the synchronized writer holds on itself, because timer callbacks and
 * alerts can print from other threads.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using evneno.Host;
using evneno.ViewModels;
using evneno.Views;
using Xamarin.Forms;

namespace evneno.Tests
{
    /// <summary>
    /// Starts the app signed out through the host, as the phone does, and reads what the stand-in
    /// platform prints.
    /// </summary>
    public abstract class AppTest
    {
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter console;

        protected readonly TabbedPage MainPage;

        protected AppTest()
        {
            console = TextWriter.Synchronized(output);
            Console.SetOut(console);
            // Single lives for the whole process, so the stored phone is emptied before Start,
            // letting every test begin signed out whatever an earlier test stored.
            SecureStorageViewModel.Single.SecuredValue = string.Empty;
            MainPage = (TabbedPage)Program.Start().MainPage;
        }

        protected string Output
        {
            get
            {
                lock (console)
                {
                    return output.ToString();
                }
            }
        }

        protected NavigationPage Tab(string title)
        {
            return (NavigationPage)MainPage.Children.Single(tab => tab.Title == title);
        }

        /// <summary>
        /// Taps the 首页 tile that carries the label.
        /// </summary>
        protected void TapTile(string label)
        {
            // The tile is the label's parent and must carry exactly one recognizer, a tap; Single
            // throws if two labels share the text.
            View tile = (View)Tab("首页").RootPage.Descendants().OfType<Label>().Single(l => l.Text == label).Parent;
            ((TapGestureRecognizer)tile.GestureRecognizers.Single()).SendTapped(tile);
        }

        /// <summary>
        /// Taps the 服务 row of that name.
        /// </summary>
        protected void TapRow(string name)
        {
            ListView list = Tab("服务").RootPage.FindByName<ListView>("lstView");
            View row = list.TemplatedItems.Cast<ViewCell>().Single(cell => ((VeggieViewModel)cell.BindingContext).Name == name).View;
            ((TapGestureRecognizer)row.GestureRecognizers.Single()).SendTapped(row);
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms, about ten seconds, and returns the first non-null
        /// result; a condition is written as a lambda that returns an object when true and null
        /// when false.
        /// </summary>
        protected static T WaitFor<T>(Func<T> find) where T : class
        {
            for (int tries = 0; tries < 100; tries++)
            {
                T found = find();
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException();
        }

        protected static HtmlWebViewSource Html(Page page)
        {
            return (HtmlWebViewSource)page.FindByName<GeoWebView>("Browser").Source;
        }
    }
}
