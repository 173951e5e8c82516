/*
 * Shows a fixed HTML notice about the Preview option in a web view, built from a static string on
 * each read of WebViewSource.
 */
using PelveBex.Helpers;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    public class PreviewPageModel : AppStateAwareBasePageModel
    {
        /// <summary>
        /// The attributes use single quotes because a double quote inside a C# verbatim string
        /// would have to be written twice. The leading newline and indentation are part of the
        /// string.
        /// </summary>
        static readonly string _html =
@"
<html>
    <body style='font-family:sans-serif; margin:0;'>
      <div style='color:#454549; margin:0; padding:10px;'>
          <p>Thank you. We appreciate your support and we are thrilled you are using My PelveBex.</p>
          <p>Today My PelveBex is truly a labour of love because we currently don't generate any income
            from the system. Clearly this isn't sustainable and we want to ensure we can continue to provide
            our service to you for the foreseeable future.</p>
          <p>We are adding options we think our vendors and our users will be willing to pay a little extra
            to access. Favourites is one of those options. While in Preview there will be no charge but please be aware
            that at some point we will ask for a small payment in order to continue to access this functionality.</p>
          <p>We appreciate your understanding and we look forward to building a sustainable ecosystem that benefits everyone.</p>
          <p>Nga mihi nui</p>
          <p>The PelveBex Team</p>
      </div>
    </body>
  </html>
        ";
        public PreviewPageModel(ISettings settings) : base(settings)
        {
        }
        
        /// <summary>
        /// Returns a new source object on every read, each wrapping the same static HTML.
        /// </summary>
        public HtmlWebViewSource WebViewSource => 
            new HtmlWebViewSource
            {
                Html = _html
            };
    }
}
