/*
 * Code-behind whose constructor only loads the page's XAML layout.
 */
using Xamarin.Forms;

namespace PelveBex.Pages
{
    public partial class PreviewPage : ContentPage
    {
        public PreviewPage()
        {
            InitializeComponent();
        }
    }
}
