using System;
using Xamarin.Forms;

namespace PelveBex.Helpers
{
    /// <summary>
    /// WebView behavior that hands certain links to the device's external opener instead of loading
    /// them in the view.
    /// </summary>
    public class WebViewNavigator : Behavior<WebView>
    {
        /// <summary>
        /// Matched by exact, case-sensitive string equality, so a different trailing slash, query
        /// or letter case is not intercepted.
        /// </summary>
        static string[] _uris = new string[] { "https://sendgrid.com/", "https://www.vendor-portal.example/account/updateprofile", "https://www.vendor-portal.example/ui/home/TermsAndConditions" };

        protected override void OnAttachedTo(WebView bindable)
        {
            bindable.Navigating += Bindable_Navigating;
        }

        protected override void OnDetachingFrom(WebView bindable)
        {
            // Unsubscribing here keeps the handler from firing after the behavior is removed.
            bindable.Navigating -= Bindable_Navigating;
        }

        private void Bindable_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(e.Url) && (Array.IndexOf(_uris, e.Url) > -1))
            {
                Device.OpenUri(new Uri(e.Url));
                // Cancelling stops the WebView from loading the page itself after it has been
                // opened externally.
                e.Cancel = true;
            }
        }
    }
}
