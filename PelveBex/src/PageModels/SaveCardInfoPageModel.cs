/*
 * Shows a fixed HTML notice, in a web view, about how saved card details are handled by the
 * external payment provider. It adds a back command that closes the page. BackCommand pops
 * modally, so the page must have been pushed as a modal for the pop to close it.
 */
using PelveBex.Helpers;
using System;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    public class SaveCardInfoPageModel : AppStateAwareBasePageModel
    {
        /// <summary>
        /// Static markup shared by all instances, with its styles inlined on the body tag since no
        /// stylesheet is referenced.
        /// </summary>
        private static readonly string _html = @"
            <html>
              <body style='background-color:#efeff4;font-family:sans-serif;font-size:1em;'>
                <div>
                    <p>For Credit and Debit card payments we use Stripe as our payment provider. Stripe provides a secure mechanism to save your card information so it can be used for subsequent payments. It is
                    important to note:
                    </p>
                    <ul>
                        <li>We never store your card details either in the app or on our servers</li>
                        <li>Your card details are exchanged securely with Stripe directly from the app</li>
                        <li>Your card details are never transmitted to our servers</li>
                        <li>From the app settings you can request that the saved card details are deleted from the app</li>
                    </ul>
              </div>
              </body>
            </html>
        ";

        
        public SaveCardInfoPageModel(ISettings settings) : base(settings)
        {
        }

        /// <summary>
        /// A new source is built on every read, always from the same static string.
        /// </summary>
        public HtmlWebViewSource WebViewSource => new HtmlWebViewSource { Html = _html };
        
        public Xamarin.Forms.Command BackCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                await CoreMethods.PopPageModel(modal: true, animate: true);
            });
    }
}
