/*
 * Builds a page that shows a large centered title above a web view, which loads the given URL and
 * fills the remaining height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrameRo.Pages
{
	public class WebPageViewPage : ContentPage
	{
		public WebPageViewPage (string title, string url)
		{
            Label headerLabel = new Label
            {
                Text = title,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center
            };

            WebView webView = new WebView
            {
                Source = new UrlWebViewSource { Url = url },
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Only iOS gets a 20-unit top inset, giving Thickness(10, 20, 10, 5); elsewhere the
            // top padding is 0.
            int padding = 0;
            if (Device.RuntimePlatform == "iOS")
            {
                padding = 20;
            }

            Padding = new Thickness(10, padding, 10, 5);
            Content = new StackLayout
            {
                Children =
                {
                    headerLabel,
                    webView
                }
            };
        }
	}
}
