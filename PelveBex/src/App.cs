using Acr.UserDialogs;
using AutoMapper;
using AutoMapper.Configuration;
using Data;
using Data.Models;
using FreshMvvm;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.Models;
using PelveBex.PageModels;
using PelveBex.RestClients;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace PelveBex
{
    /// <summary>
    /// The application a phone starts: registers the services, builds the authentication and main
    /// containers and shows the main one once an account is stored.
    /// </summary>
    public class App : Application
    {
        private readonly PelveBexPageModel _home;

        static App()
        {
            Mapper.Initialize(cfg =>
            {
                // AutoMapper 8 offers each mapped type the non-public extension methods of Enumerable
                // too, and on this runtime some of those cannot be made for Favourite's IDto<Guid>.
                ((List<MethodInfo>)((IProfileConfiguration)cfg).SourceExtensionMethods).RemoveAll(m => !m.IsPublic);

                // A favourite is saved under its store's id, with the contact details of the vendor.
                cfg.CreateMap<StoreProductModel, Favourite>()
                    .ForMember(f => f.StoreName, o => o.MapFrom(s => s.Name))
                    .ForMember(f => f.VendorName, o => o.MapFrom(s => s.Vendor.Vendor))
                    .ForMember(f => f.ContactName, o => o.MapFrom(s => s.Vendor.ContactName))
                    .ForMember(f => f.ContactPhone, o => o.MapFrom(s => s.Vendor.ContactPhone))
                    .ForMember(f => f.ContactMobile, o => o.MapFrom(s => s.Vendor.ContactMobile))
                    .ForMember(f => f.ContactEmail, o => o.MapFrom(s => s.Vendor.ContactEmail))
                    .ForMember(f => f.Website, o => o.MapFrom(s => s.Vendor.Website));
            });
        }

        public App()
        {
            var container = FreshIOC.Container;
            container.Register<ISettings, Settings>();
            container.Register<IApiClient, ApiClient>();
            container.Register<IIdentityServerClient, IdentityServerClient>();
            container.Register<IPoliClient, PoliClient>();
            container.Register<IAuthentication, Authentication>();
            container.Register<IInvoiceService, InvoiceService>();
            container.Register<IUserDialogs>(UserDialogs.Instance);
            container.Register<IInternationalisationReference, InternationalisationReference>();
            var databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "PelveBex.db3");
            container.Register<IFavouriteRepo>(new FavouriteRepo(new HonestConnection(databasePath)));

            var authentication = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<RegisterPageModel>(), NavigationContainerNames.AuthenticationContainer);

            var main = new FreshTabbedNavigationContainer(NavigationContainerNames.MainContainer);
            _home = (PelveBexPageModel)((NavigationPage)main.AddTab<PelveBexPageModel>("Home", "home.png")).RootPage.BindingContext;
            main.AddTab<FavouritePageModel>("Favourites", "favourites.png");
            main.AddTab<SearchPageModel>("Search", "search.png");

            var settings = container.Resolve<ISettings>();
            MainPage = AccountManager.GetAccount(settings.Username) == null ? (Page)authentication : main;
        }

        /// <summary>
        /// The page model of the page on top: the last modal's, else the main container's.
        /// </summary>
        private FreshBasePageModel CurrentPageModel
        {
            get
            {
                var page = MainPage.Navigation.ModalStack.LastOrDefault() ?? MainPage;
                while (page is IPageContainer<Page> pageContainer)
                    page = pageContainer.CurrentPage;
                return page.BindingContext as FreshBasePageModel;
            }
        }

        protected override async void OnResume()
        {
            if (CurrentPageModel is IAppStateAware appStateAware)
                await appStateAware.OnResumeApplicationAsync();
        }

        /// <summary>
        /// A stall's link opens its store through DummyPageModel, which sends the user to settings
        /// when the store cannot be loaded.
        /// </summary>
        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            var match = _home.StoreValidRegex.Match(uri.ToString());
            if (!match.Success)
                return;

            StoreProductModel store;
            try
            {
                store = await FreshIOC.Container.Resolve<IApiClient>().GetStoreDetailsAsync(Guid.Parse(match.Groups["storeId"].Value));
            }
            catch (Exception)
            {
                store = null;
            }

            await CurrentPageModel.CoreMethods.PushPageModel<DummyPageModel>(store);
        }
    }
}
