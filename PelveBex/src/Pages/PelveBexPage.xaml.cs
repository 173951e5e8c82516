/*
 * Code-behind that only loads this page's XAML through InitializeComponent.
 */
using Xamarin.Forms;

namespace PelveBex.Pages
{
    public partial class PelveBexPage : ContentPage
    {
        public PelveBexPage()
        {
            InitializeComponent();
        }
    }
}
