/*
 * Code-behind for a XAML page; the constructor only loads its markup.
 */
using Xamarin.Forms;

namespace PelveBex.Pages
{
    public partial class StripePage : ContentPage
    {
        public StripePage()
        {
            InitializeComponent();
        }
    }
}
