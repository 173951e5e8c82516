/*
 * Page model for a store's detail screen. Init takes a StoreProductModel, sorts its products,
 * works out currency and culture from the vendor's country, passes the culture into the page's
 * resources and checks the favourites repository. Bound properties derive display flags and text
 * from Store, and setters raise change notifications for the computed properties that depend on
 * them. Commands open the vendor's website, map, dialler or email, push a product detail page,
 * toggle the favourite record with a flip animation, and slide the main content to reveal vendor
 * details. Many members use the concrete FavouriteDetailPage captured in Init, so Init must run
 * first.
 */
using AutoMapper;
using Data;
using Data.Models;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.Models;
using PelveBex.Pages;
using FreshMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    /// <summary>
    /// Inherits the resume-time sign-in check; settings are passed to the base and also kept here.
    /// </summary>
    public class FavouriteDetailPageModel : AppStateAwareBasePageModel
    {
        private readonly IInternationalisationReference _i18n;
        private readonly ISettings _settings;
        private readonly IFavouriteRepo _favouriteRepo;

        private bool _isExpanded = false;
        private bool _isFavourite = false;

        /// <summary>
        /// Shared image instances that the icon properties switch between, so their Equals checks
        /// skip redundant changes.
        /// </summary>
        private static readonly ImageSource _favImg = "favourite.png";
        private static readonly ImageSource _unfavImg = "unfavourite.png";
        private static readonly ImageSource _expandImg = "expand.png";
        private static readonly ImageSource _collapseImg = "collapse.png";
        private static readonly ScreenMetrics _screenMetrics = DeviceDisplay.ScreenMetrics;

        public FavouriteDetailPageModel(IInternationalisationReference i18n, ISettings settings, IFavouriteRepo favouriteRepo)
            : base(settings)
        {
            _i18n = i18n;
            _settings = settings;
            _favouriteRepo = favouriteRepo;
        }

        private StoreProductModel _store;
        public StoreProductModel Store
        {
            get => _store;
            set
            {
                // Raises changes for every computed property that reads Store, and for the command
                // properties, which build a new Command on each get, so bindings fetch commands
                // that capture the new store.
                if (Equals(_store, value))
                {
                    return;
                }

                _store = value;
                RaisePropertyChanged(nameof(HasWebsite));
                RaisePropertyChanged(nameof(Website));
                RaisePropertyChanged(nameof(HasLocation));
                RaisePropertyChanged(nameof(HasContactName));
                RaisePropertyChanged(nameof(HasContactPhone));
                RaisePropertyChanged(nameof(HasContactMobile));
                RaisePropertyChanged(nameof(HasContactEmail));
                RaisePropertyChanged(nameof(HasDescription));

                RaisePropertyChanged(nameof(OpenUrlCommand));
                RaisePropertyChanged(nameof(PhoneCommand));
                RaisePropertyChanged(nameof(MobileCommand));
                RaisePropertyChanged(nameof(Store));
            }
        }

        /// <summary>
        /// Starts empty so bindings always have a collection; Init replaces it only when the store
        /// has products.
        /// </summary>
        private ObservableCollection<ProductModel> _products = new ObservableCollection<ProductModel>();

        public ObservableCollection<ProductModel> Products
        {
            get => _products;
            set
            {
                if (Equals(_products, value))
                {
                    return;
                }

                _products = value;
                RaisePropertyChanged(nameof(Products));
            }
        }

        private decimal _total;
        public decimal Total
        {
            get => _total;
            set
            {
                if (Equals(_total, value))
                {
                    return;
                }

                _total = value;
                // PaymentTotal is built from Total, CurrencyCode and CultureInfo, so each of their
                // setters raises it.
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(Total));
            }
        }

        private string _currencyCode;
        public string CurrencyCode
        {
            get => _currencyCode;
            private set
            {
                if (string.Equals(_currencyCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _currencyCode = value;
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(CurrencyCode));
            }
        }

        private CultureInfo _culture;
        public CultureInfo CultureInfo
        {
            get => _culture;
            private set
            {
                if (Equals(_culture, value))
                {
                    return;
                }

                _culture = value;
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(CultureInfo));
            }
        }

        /// <summary>
        /// These getters dereference Store and Store.Vendor directly, so they rely on Init having
        /// set Store before any binding reads them.
        /// </summary>
        public bool HasWebsite => !string.IsNullOrWhiteSpace(Store.Vendor.Website);
        public string Website =>
            string.IsNullOrWhiteSpace(Store.Vendor.Website)
                ? ""
                : Regex.Replace(Store.Vendor.Website, @"^http(s)?:\/\/", "");

        public bool HasLocation => !string.IsNullOrWhiteSpace(Store.LocationAddress);
        public bool HasContactName => !string.IsNullOrWhiteSpace(Store.Vendor.ContactName);
        public bool HasContactPhone => !string.IsNullOrWhiteSpace(Store.Vendor.ContactPhone);
        public bool HasContactMobile => !string.IsNullOrWhiteSpace(Store.Vendor.ContactMobile);
        public bool HasContactEmail => !string.IsNullOrWhiteSpace(Store.Vendor.ContactEmail);

        /// <summary>
        /// A non-null store description wins even when it is blank, in which case the vendor's
        /// description is not checked and this is false.
        /// </summary>
        public bool HasDescription => !string.IsNullOrWhiteSpace(Store.Description ?? Store.Vendor.Description);

        private FavouriteDetailPage _favouritesDetailPage;
        public FavouriteDetailPage FavDetailPage
        {
            get => _favouritesDetailPage;
            private set
            {
                if (Equals(_favouritesDetailPage, value))
                {
                    return;
                }

                _favouritesDetailPage = value;
                RaisePropertyChanged(nameof(FavDetailPage));
            }
        }
        
        private string _favouriteText;
        public string FavouriteText
        {
            get => _favouriteText;
            private set
            {
                if (string.Equals(_favouriteText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _favouriteText = value;
                RaisePropertyChanged(nameof(FavouriteText));
            }
        }

        public string PaymentTotal
        {
            get
            {
                // "C2" uses the culture's currency symbol with two decimals; for example, Total
                // 12.5 with en-GB gives "£12.50", and the result is "Pay £12.50 GBP". A null
                // CurrencyCode leaves a trailing space.
                var formattedAmount = Total.ToString("C2", CultureInfo);
                return $"Pay {formattedAmount} {CurrencyCode}";
            }
        }

        /// <summary>
        /// Init returns void, so callers cannot await it: Store, Products and the culture are set
        /// before the first await, while FavouriteIcon is updated later, once the repository lookup
        /// completes.
        /// </summary>
        public async override void Init(object initData)
        {
            Store = (StoreProductModel)initData;

            // Products are sorted by their Product property; without products the initial empty
            // collection stays.
            if (Store.Products != null && Store.Products.Any())
            {
                Products = new ObservableCollection<ProductModel>(Store.Products.OrderBy(p => p.Product));
            }

            // A vendor country missing from the list gives a null currency code; the culture
            // lookup on the next line keeps the device's culture in the same case.
            CurrencyCode = _i18n.Countries.FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.CurrencyCode;
            CultureInfo = new CultureInfo(_i18n.Countries.FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.LanguageTag ?? CultureInfo.CurrentCulture.Name);
            ((Culture)CurrentPage.Resources["culture"]).CultureInfo = CultureInfo;
            // FavDetailPage is null if the current page is of another type, and later members
            // dereference it.
            FavDetailPage = CurrentPage as FavouriteDetailPage;

            // A null result means no favourite record exists for this store id.
            FavouriteIcon = await _favouriteRepo.GetOrDefaultAsync(Store.Id) == null
                ? _unfavImg
                : _favImg;
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            // Clearing the list's selection when the page reappears lets the same product be
            // tapped again to reopen it.
            base.ViewIsAppearing(sender, e);
            if(FavDetailPage.ProductList != null)
            {
                FavDetailPage.ProductList.SelectedItem = null;
            }
        }             

        #region commands

        /// <summary>
        /// Start states: collapsed icon, and the not-favourite icon until Init's lookup sets the
        /// real one.
        /// </summary>
        private ImageSource _revealIcon = _expandImg;
        public ImageSource RevealIcon
        {
            get => _revealIcon;
            set
            {
                if (Equals(_revealIcon, value))
                {
                    return;
                }

                _revealIcon = value;
                RaisePropertyChanged(nameof(RevealIcon));
            }
        }

        private ImageSource _favouriteIcon = _unfavImg;
        public ImageSource FavouriteIcon
        {
            get => _favouriteIcon;
            set
            {
                if (Equals(_favouriteIcon, value))
                {
                    return;
                }

                _favouriteIcon = value;
                RaisePropertyChanged(nameof(FavouriteIcon));
            }
        }

        private ProductModel _selectedProduct;
        public ProductModel SelectedProduct
        {
            get => _selectedProduct;
            set 
            {
                if (Equals(_selectedProduct, value))
                {
                    return;
                }

                _selectedProduct = value;
                RaisePropertyChanged(nameof(SelectedProduct));

                // Selecting a product navigates at once; a cleared selection (null) only updates
                // the property.
                if(value != null)
                {
                    ProductSelectedCommand.Execute(value);
                }
            }
        }

        public Command OpenUrlCommand => new Command(() =>
        {
            var url = Regex.IsMatch(Store.Vendor.Website, @"^https?://")
                ? Store.Vendor.Website
                : $"http://{Store.Vendor.Website}";

            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch
            {
                // NOTE: Nothing we can do
            }
        });

        public Command OpenLocationCommand => new Command(async () =>
        {
            // Without both coordinates the command does nothing; the coordinates are converted to
            // double for Location.
            if(Store.LocationLat.HasValue && Store.LocationLong.HasValue)
            {
                var location = new Location(
                    (double)Store.LocationLat.Value,
                    (double)Store.LocationLong.Value);

                // The map label falls back to the vendor's name when the store has none.
                var options = new MapsLaunchOptions { Name = Store.Name ?? Store.Vendor.Vendor };

                try
                {
                    await Maps.OpenAsync(location, options);
                }
                catch
                {
                    // NOTE: Nothing we can do
                }
            }
        });

        /// <summary>
        /// PhoneCommand and MobileCommand differ only in which vendor number they dial.
        /// </summary>
        public Command PhoneCommand => new Command(() =>
        {
            try
            {
                PhoneDialer.Open(Store.Vendor.ContactPhone);
            }
            catch
            {
                // NOTE: Nothing we can do
            }
        });

        public Command MobileCommand => new Command(() =>
        {
            try
            {
                PhoneDialer.Open(Store.Vendor.ContactMobile);
            }
            catch
            {
                // NOTE: Nothing we can do
            }
        });

        /// <summary>
        /// Composes a message to the vendor's contact email with a fixed subject; failures to
        /// compose are ignored.
        /// </summary>
        public Command EmailCommand => new Command(async () =>
        {
            var message = new EmailMessage
            {
                To = new List<string> { Store.Vendor.ContactEmail },
                Subject = "Contact from My PelveBex"
            };

            try
            {
                await Email.ComposeAsync(message);
            }
            catch
            {
                // NOTE: Nothing we can do
            }
        });

        /// <summary>
        /// The product detail page receives a Tuple of the product and this page's culture, so it
        /// can format with the same culture.
        /// </summary>
        public Command<ProductModel> ProductSelectedCommand => new Command<ProductModel>(async product => 
        {
            await CoreMethods.PushPageModel<ProductDetailPageModel>(
                new Tuple<ProductModel, CultureInfo>(product, CultureInfo), false, true);
        });

        /// <summary>
        /// The flag gates the command while a toggle runs. The command is cached, unlike the
        /// others, so ChangeCanExecute reaches the same instance the view is bound to.
        /// </summary>
        private bool _canToggleFavourite = true;
        private Command _toggleFavouriteCommand;
        public Command ToggleFavouriteCommand => _toggleFavouriteCommand ?? (_toggleFavouriteCommand = new Command(async () =>
        {
            // The command's can-execute is re-queried whenever this flag changes, so bound
            // controls are disabled meanwhile.
            _canToggleFavourite = false;
            ToggleFavouriteCommand.ChangeCanExecute();

            FavDetailPage.Favourite.IsVisible = true;

            // The repository write starts now but is awaited only after the animation, so the icon
            // and text change at once and the store call runs during the roughly three-second
            // flip.
            Task favTask;
            // A fresh repository lookup, not the current icon, decides whether to add or remove.
            if (await _favouriteRepo.GetOrDefaultAsync(Store.Id) == null)
            {
                // Uses AutoMapper's static Mapper, so a map from StoreProductModel to Favourite
                // must be configured.
                favTask = _favouriteRepo.CreateAsync(Mapper.Map<Favourite>(Store));
                FavouriteIcon = _favImg;
                FavouriteText = "Added to favourites";
            }
            else
            {
                favTask = _favouriteRepo.DeleteAsync(Store.Id);
                FavouriteIcon = _unfavImg;
                FavouriteText = "Removed from favourites";
            }

            // Flips the banner to 180 degrees, holds it for a second, then turns it edge-on at 90
            // degrees before hiding it.
            await FavDetailPage.Favourite.RotateXTo(180, 1000, Easing.BounceOut);
            await Task.Delay(1000);
            await FavDetailPage.Favourite.RotateXTo(90, 1000, Easing.SpringIn);
            FavDetailPage.Favourite.IsVisible = false;

            // The command is re-enabled only after the write finishes, so a second toggle sees the
            // stored result of the first.
            await favTask;
            _canToggleFavourite = true;
            ToggleFavouriteCommand.ChangeCanExecute();
        }, () => _canToggleFavourite));

        /// <summary>
        /// Not gated like the favourite toggle, so each tap flips _isExpanded and starts new
        /// animations.
        /// </summary>
        public Command ToggleRevealCommand => new Command(async () =>
        {
            _isExpanded = !_isExpanded;

            // Height / Density converts the screen height from pixels to device-independent units;
            // subtracting y, the content's vertical screen coordinate, gives the translation that
            // moves its top to the bottom edge. For example, 2400 / 3 = 800, and y = 200 gives
            // 600.
            var (_, y) = ScreenCoords.GetScreenCoordinates(FavDetailPage.MainContent);
            var screenMetrics = DeviceDisplay.ScreenMetrics;

            if (_isExpanded)
            {
                RevealIcon = _collapseImg;

                // The slide, the vendor panel turning flat to 0 degrees and its fade-in run
                // together; the command finishes when all three complete.
                await Task.WhenAll(
                    FavDetailPage.MainContent.TranslateTo(0, screenMetrics.Height / screenMetrics.Density - y, 1000, Easing.BounceOut),
                    FavDetailPage.VendorDetail.RotateXTo(0, 1000, Easing.SpringOut),
                    FavDetailPage.VendorDetail.FadeTo(1, 1000)
                );
            }
            else
            {
                RevealIcon = _expandImg;

                // Collapsing returns the content to its untranslated position and turns the vendor
                // panel edge-on, while it fades out in half the time.
                await Task.WhenAll(
                    FavDetailPage.MainContent.TranslateTo(0, 0, 1000, Easing.BounceOut),
                    FavDetailPage.VendorDetail.RotateXTo(90, 1000),
                    FavDetailPage.VendorDetail.FadeTo(0, 500)
                );
            }
        });
        #endregion
    }
}
