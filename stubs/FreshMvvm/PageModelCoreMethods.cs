// Stand-in for FreshMvvm's page model core methods (FreshMvvm is not served here), written from the
// calls the page models make.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>
    /// Navigation for one page model. A modal push opens a navigation container of its own, so the
    /// pages pushed from a modal page stack inside it.
    /// </summary>
    public class PageModelCoreMethods
    {
        private readonly Page _currentPage;
        private readonly FreshBasePageModel _currentPageModel;

        public PageModelCoreMethods(Page currentPage, FreshBasePageModel pageModel)
        {
            _currentPage = currentPage;
            _currentPageModel = pageModel;
        }

        public Task PushPageModel<T>(bool animate = true) where T : FreshBasePageModel
        {
            return PushPageModel<T>(null, false, animate);
        }

        public async Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data, _currentPageModel);

            if (modal)
                await _currentPage.Navigation.PushModalAsync(new NavigationPage(page), animate);
            else
                await _currentPage.Navigation.PushAsync(page, animate);
        }

        public async Task PopPageModel(bool modal = false, bool animate = true)
        {
            if (modal)
                await _currentPage.Navigation.PopModalAsync(animate);
            else
                await _currentPage.Navigation.PopAsync(animate);
        }

        /// <summary>
        /// Pops this page model, then hands data to the page model that pushed it.
        /// </summary>
        public async Task PopPageModel(object data, bool modal = false, bool animate = true)
        {
            await PopPageModel(modal, animate);
            _currentPageModel.PreviousPageModel?.ReverseInit(data);
        }

        /// <summary>
        /// Closes every modal page and returns the root container to its first page.
        /// </summary>
        public async Task PopToRoot(bool animate)
        {
            var navigation = Application.Current.MainPage.Navigation;
            while (navigation.ModalStack.Count > 0)
                await navigation.PopModalAsync(animate);

            var root = Application.Current.MainPage;
            if ((root as TabbedPage)?.CurrentPage is NavigationPage tab)
                root = tab;
            if (root is NavigationPage navigationPage)
                await navigationPage.PopToRootAsync(animate);
        }

        /// <summary>
        /// Shows the navigation container registered under the name as the app's main page.
        /// </summary>
        public void SwitchOutRootNavigation(string navigationServiceName)
        {
            Application.Current.MainPage = FreshIOC.Container.Resolve<Page>(navigationServiceName);
        }
    }
}
