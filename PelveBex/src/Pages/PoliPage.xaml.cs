using Xamarin.Forms;

namespace PelveBex.Pages
{
    public partial class PoliPage : ContentPage
    {
        public PoliPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands each navigation of the web view to the page model, which may cancel it.
        /// </summary>
        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            ((PageModels.PoliPageModel)BindingContext).NavigatingCommand.Execute(e);
        }
    }
}
