/*
 * Code-behind for a XAML page; the constructor only loads its markup.
 */
using Xamarin.Forms;

namespace PelveBex.Pages
{
    public partial class TermsAndConditionsPage : ContentPage
    {
        public TermsAndConditionsPage()
        {
            InitializeComponent();
        }
    }
}
