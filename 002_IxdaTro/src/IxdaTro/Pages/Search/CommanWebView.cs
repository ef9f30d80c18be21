using Xamarin.Forms;

namespace IxdaTro.Pages.Search
{
    /// <summary>
    /// Shows a web menu entry's site.
    /// </summary>
    public class CommanWebView : ContentPage
    {
        public CommanWebView(string title, string url)
        {
            Title = title;
            Content = new WebView { Source = url };
        }
    }
}
