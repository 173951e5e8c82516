/*
 * Code-behind that only loads this page's XAML through InitializeComponent.
 */
using Xamarin.Forms;

namespace PelveBex.Pages
{
    public partial class FavouritePage : ContentPage
    {
        public FavouritePage()
        {
            InitializeComponent();
        }
    }
}
