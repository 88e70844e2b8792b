using Xamarin.Forms;

namespace evneno.Views
{
    /// <summary>
    /// The app's web view, placed by LocalWebPage and WebPage.
    /// </summary>
    public class GeoWebView : WebView
    {
    }
}
