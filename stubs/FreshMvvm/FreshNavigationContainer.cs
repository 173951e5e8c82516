// Stand-in for FreshMvvm's navigation containers (FreshMvvm is not served here): each registers
// itself under its name, so SwitchOutRootNavigation can show it.
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshNavigationContainer : NavigationPage
    {
        public FreshNavigationContainer(Page root, string navigationServiceName) : base(root)
        {
            ((FreshBasePageModel)root.BindingContext).CurrentNavigationServiceName = navigationServiceName;
            FreshIOC.Container.Register<Page>(this, navigationServiceName);
        }
    }

    /// <summary>
    /// Tabs, each in a navigation page of its own.
    /// </summary>
    public class FreshTabbedNavigationContainer : TabbedPage
    {
        private readonly string _navigationServiceName;

        public FreshTabbedNavigationContainer(string navigationServiceName)
        {
            _navigationServiceName = navigationServiceName;
            FreshIOC.Container.Register<Page>(this, navigationServiceName);
        }

        public Page AddTab<T>(string title, string icon) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>();
            ((FreshBasePageModel)page.BindingContext).CurrentNavigationServiceName = _navigationServiceName;
            var tab = new NavigationPage(page) { Title = title, IconImageSource = icon };
            Children.Add(tab);
            return tab;
        }
    }
}
