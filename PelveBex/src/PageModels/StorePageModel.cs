/*
 * Page model for a store screen. Init receives a StoreProductModel, sorts its products, and takes
 * currency and culture from the vendor's country. It then exposes bindable properties and commands
 * for contacting the vendor, changing product quantities, favouriting and revealing vendor
 * details. The quantity commands change ProductModel.Qty and then recompute Total, whose setter
 * re-raises PaymentTotal and PaymentCommand so the pay button re-checks Total > 0. Favourite state
 * lives in the favourite repository keyed by Store.Id. The animations drive elements of the
 * StorePage view, which Init takes from CurrentPage, so Init must run before any of those
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AutoMapper;
using Data;
using Data.Models;
using FreshMvvm;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.Models;
using PelveBex.Pages;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Location = Xamarin.Essentials.Location;

namespace PelveBex.PageModels
{
    public class StorePageModel : AppStateAwareBasePageModel
    {
        /// <summary>
        /// These images are shared by every instance, and the icon properties switch between them
        /// by assigning these same objects.
        /// </summary>
        private static readonly ImageSource _favImg = ImageSource.FromFile("favourite.png");
        private static readonly ImageSource _unfavImg = ImageSource.FromFile("unfavourite.png");
        private static readonly ImageSource _expandImg = ImageSource.FromFile("expand.png");
        private static readonly ImageSource _collapseImg = ImageSource.FromFile("collapse.png");
        private static readonly ScreenMetrics _screenMetrics = DeviceDisplay.ScreenMetrics;

        private readonly IInternationalisationReference _i18n;
        private readonly ISettings _settings;
        private readonly IFavouriteRepo _favouriteRepo;

        private bool _isExpanded;
        private bool _isFavourite;
        private StoreProductModel _store;
        private decimal _total;
        private string _currencyCode;
        private CultureInfo _cultureInfo;
        private StorePage _storePage;
        private string _favouriteText;
        private ObservableCollection<ProductModel> _products = new ObservableCollection<ProductModel>();
        private ProductModel _selectedProduct;
        private ImageSource _revealIcon = _expandImg;
        private ImageSource _favouriteIcon = _unfavImg;
        /// <summary>
        /// Backs the CanExecute of ToggleFavouriteCommand, so a second tap is refused while a
        /// toggle's animation and repository call are still running.
        /// </summary>
        private bool _canToggleFavourite = true;
        
        public StorePageModel(IInternationalisationReference i18n, ISettings settings, IFavouriteRepo favouriteRepo) : base(settings)
        {            
            _i18n = i18n;
            _settings = settings;
            _favouriteRepo = favouriteRepo;
        }

        /// <summary>
        /// The Has* and Website getters and several commands are computed from Store, so the setter
        /// raises their names as well as its own. The commands are new instances on each get, so
        /// raising them makes bindings fetch fresh ones.
        /// </summary>
        public StoreProductModel Store {
            get => _store;
            set {
                if (Equals(_store, value))
                    return;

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
        /// The quantity commands are raised again here so bindings refetch them whenever the
        /// collection is replaced.
        /// </summary>
        public ObservableCollection<ProductModel> Products
        {
            get => _products;
            set         
            {
                if (Equals(_products, value))
                    return;

                _products = value;
                RaisePropertyChanged(nameof(ProductIncrementedCommand));
                RaisePropertyChanged(nameof(ProductClearedCommand));
                RaisePropertyChanged(nameof(Products));
            }
        }

        /// <summary>
        /// PaymentCommand is raised so the bound control takes a new Command whose CanExecute
        /// (Total &gt; 0) is evaluated against the new total.
        /// </summary>
        public decimal Total {
            get => _total;
            set {
                if (decimal.Equals(_total, value))
                    return;

                _total = value;
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(PaymentCommand));
                RaisePropertyChanged(nameof(Total));
            }
        }

        /// <summary>
        /// PaymentTotal embeds this code, so it must be raised as well.
        /// </summary>
        public string CurrencyCode {
            get => _currencyCode;
            private set {
                if (string.Equals(_currencyCode, value, StringComparison.Ordinal))
                    return;

                _currencyCode = value;
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(CurrencyCode));
            }
        }

        /// <summary>
        /// Used as the format provider for PaymentTotal and passed on to the product detail page.
        /// </summary>
        public CultureInfo CultureInfo {
            get => _cultureInfo;
            private set {
                if (Equals(_cultureInfo, value))
                    return;

                _cultureInfo = value;
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(CultureInfo));
            }
        }

        /// <summary>
        /// Like the other vendor checks, this requires Store and Store.Vendor to be non-null when
        /// it is read.
        /// </summary>
        public bool HasWebsite => !string.IsNullOrWhiteSpace(Store.Vendor.Website);

        public string Website =>
            string.IsNullOrWhiteSpace(Store.Vendor.Website) ? "" : Regex.Replace(Store.Vendor.Website, @"^http(s)?:\/\/", "");

        public bool HasLocation => !string.IsNullOrWhiteSpace(Store.LocationAddress);

        public bool HasContactName => !string.IsNullOrWhiteSpace(Store.Vendor.ContactName);

        public bool HasContactPhone => !string.IsNullOrWhiteSpace(Store.Vendor.ContactPhone);

        public bool HasContactMobile => !string.IsNullOrWhiteSpace(Store.Vendor.ContactMobile);

        public bool HasContactEmail => !string.IsNullOrWhiteSpace(Store.Vendor.ContactEmail);

        /// <summary>
        /// The vendor description is used only when Store.Description is null. An empty
        /// Store.Description makes this false even if the vendor has a description.
        /// </summary>
        public bool HasDescription => !string.IsNullOrWhiteSpace(Store.Description ?? Store.Vendor.Description);

        public StorePage StorePage {
            get => _storePage;
            private set {
                if (Equals(_storePage, value))
                    return;

                _storePage = value;
                RaisePropertyChanged(nameof(StorePage));
            }
        }

        public string FavouriteText {
            get => _favouriteText;
            private set {
                if (string.Equals(_favouriteText, value, StringComparison.Ordinal))
                    return;

                _favouriteText = value;
                RaisePropertyChanged(nameof(FavouriteText));
            }
        }

        /// <summary>
        /// C2 gives two decimals with the culture's currency symbol. For example, Total 12.5 under
        /// en-GB with code GBP yields "Pay £12.50 GBP". A null CultureInfo formats with the current
        /// culture, and a null CurrencyCode leaves a trailing space.
        /// </summary>
        public string PaymentTotal {
            get {
                var total = Total.ToString("C2", CultureInfo);
                return $"Pay {total} {CurrencyCode}";
            }
        }

        public ImageSource RevealIcon {
            get => _revealIcon;
            set {
                if (Equals(_revealIcon, value))
                    return;

                _revealIcon = value;
                RaisePropertyChanged(nameof(RevealIcon));
            }
        }

        public ImageSource FavouriteIcon {
            get => _favouriteIcon;
            set {
                if (Equals(_favouriteIcon, value))
                    return;

                _favouriteIcon = value;
                RaisePropertyChanged(nameof(FavouriteIcon));
            }
        }

        /// <summary>
        /// Setting a product opens its detail page. Setting null, as happens when the list
        /// selection is cleared, changes the value without navigating.
        /// </summary>
        public ProductModel SelectedProduct {
            get => _selectedProduct;
            set {
                if (Equals(_selectedProduct, value))
                    return;

                _selectedProduct = value;

                RaisePropertyChanged(nameof(SelectedProduct));

                if (value != null) {
                    ProductSelectedCommand.Execute(value);
                }
            }
        }

        public Command OpenUrlCommand =>
            new Command(() => {
                    string uri = Regex.IsMatch(Store.Vendor.Website, @"^https?://")
                        ? Store.Vendor.Website
                        : $"http://{Store.Vendor.Website}";
                    
                    try {
                        Device.OpenUri(new Uri(uri));
                    }
                    catch {
                        // ignored
                    }
                });

        /// <summary>
        /// Without both coordinates there is nothing to show. The map label falls back to the
        /// vendor name when the store has none.
        /// </summary>
        public Command OpenLocationCommand => new Command(async () => {
            if(Store.LocationLat == null || Store.LocationLong == null)
                return;
            
            var location = new Location((double)Store.LocationLat.Value, (double)Store.LocationLong.Value);
            var options = new MapsLaunchOptions
            {
                Name = Store.Name ?? Store.Vendor.Vendor
            };
            
            try {
                await Maps.OpenAsync(location, options);
            }
            catch {
                // ignored
            }
        });

        /// <summary>
        /// Exceptions from the dialer, for example on a device without telephony, are swallowed.
        /// </summary>
        public Command PhoneCommand =>
            new Command(() => {
                try {
                    PhoneDialer.Open(Store.Vendor.ContactPhone);
                }
                catch {
                }
            });

        public Command MobileCommand =>
            new Command(() => {
                try {
                    PhoneDialer.Open(Store.Vendor.ContactMobile);
                }
                catch {
                }
            });

        /// <summary>
        /// Composes a mail to the single vendor contact address. A compose failure is ignored.
        /// </summary>
        public Command EmailCommand => new Command(async () =>
        {
            var recipients = new List<string>
            {
                Store.Vendor.ContactEmail
            };

            var message = new EmailMessage
            {
                To = recipients,
                Subject = "Contact from My PelveBex"
            };

            try
            {
                await Email.ComposeAsync(message);
            }
            catch
            {
                
            }
        });

        /// <summary>
        /// Passes the page's culture along with the product, so the detail page can format prices
        /// the same way.
        /// </summary>
        public Command<ProductModel> ProductSelectedCommand => new Command<ProductModel>(async product => {
            await CoreMethods.PushPageModel<ProductDetailPageModel>(new Tuple<ProductModel, CultureInfo>(product, CultureInfo));
        });

        public Command PaymentCommand => new Command(async () => {
            await CoreMethods.PushPageModel<PaymentPageModel>(Store);
        }, () => Total > 0);

        /// <summary>
        /// Recomputes the whole total instead of adding one price, so it stays in step after items
        /// are cleared.
        /// </summary>
        public Command ProductIncrementedCommand => new Command<ProductModel>(product => {
            product.Qty++;
            UpdateTotal();
        });

        public Command ProductClearedCommand => new Command<ProductModel>(product => {
            product.Qty = 0;
            UpdateTotal();
        });

        /// <summary>
        /// Cached, unlike the other commands, so ChangeCanExecute acts on the same instance the
        /// view is bound to. A fresh instance per get would leave the bound button unaffected.
        /// </summary>
        private Command _toggleFavouriteCommand;
        public Command ToggleFavouriteCommand => _toggleFavouriteCommand ?? (_toggleFavouriteCommand = new Command(async () => {
            // Disabled before the first await, so a tap arriving during the repository lookup
            // cannot start a second toggle.
            _canToggleFavourite = false;
            ToggleFavouriteCommand.ChangeCanExecute();
            StorePage.Favourite.IsVisible = true;

            Task favTask = null;

            // Whether to add or remove is decided from the repository's current state, not from
            // the icon.
            var inRepo = await _favouriteRepo.GetOrDefaultAsync(Store.Id) != null;
        
            if (!inRepo)
            {
                // The repository write is started but not awaited yet, so it runs alongside the
                // animation of about three seconds.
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
            
            // Flips the badge into view, holds it for a second, then turns it edge-on at 90
            // degrees before hiding it.
            await StorePage.Favourite.RotateXTo(180, 1000, Easing.BounceOut);
            await Task.Delay(1000);
            await StorePage.Favourite.RotateXTo(90, 1000, Easing.SpringIn);
            StorePage.Favourite.IsVisible = false;

            // Awaited before re-enabling the command, so the next toggle reads the committed
            // repository state.
            await favTask;
            _canToggleFavourite = true;
            ToggleFavouriteCommand.ChangeCanExecute();
        }, () => _canToggleFavourite));

        public Command ToggleRevealCommand => new Command(async () => {
            _isExpanded = !_isExpanded;
            // The coordinates are captured before any translation. Y is used as the top edge
            // of the main content.
            var mainContentCoords = StorePage.MainContent.GetScreenCoordinates();
            var screenMetrics = DeviceDisplay.ScreenMetrics;
            
            if (_isExpanded) {
                RevealIcon = _collapseImg;
                
                // Pushes the main content down to the bottom of the screen. For example, height
                // 1920 with density 3 gives 640 units, and with Y at 100 the content moves down
                // 540.
                await Task.WhenAll(
                    StorePage.MainContent.TranslateTo(0, screenMetrics.Height / screenMetrics.Density - mainContentCoords.Y, 1000,
                        Easing.BounceOut),
                    StorePage.VendorDetail.RotateXTo(0, 1000, Easing.SpringOut),
                    StorePage.VendorDetail.FadeTo(1, 1000));
            }
            else {
                RevealIcon = _expandImg;
                
                // Returns the content to its original place. The details fade out in 500 ms, half
                // the rotation time.
                await Task.WhenAll(
                    StorePage.MainContent.TranslateTo(0, 0, 1000, Easing.BounceOut),
                    StorePage.VendorDetail.RotateXTo(90, 1000),
                    StorePage.VendorDetail.FadeTo(0, 500));
            }
        });

        /// <summary>
        /// Store is set first because the lookups and every Has* property read it. Because the
        /// method is async void, callers do not wait for the favourite lookup at the end.
        /// </summary>
        public override async void Init(object initData)
        {
            Store = (StoreProductModel)initData;

            // With no products, Products keeps the empty collection from its field initializer.
            // Otherwise the products are ordered by their Product value.
            if (Store.Products != null && Store.Products.Any())
            {
                Products = new ObservableCollection<ProductModel>(
                    Store.Products.OrderBy(p => p.Product));
            }            

            CurrencyCode = _i18n.Countries.FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.CurrencyCode;
            // Both lookups match the vendor's three-letter country code. With no match,
            // CurrencyCode becomes null and the page keeps the device's culture.
            CultureInfo = new CultureInfo(_i18n.Countries
                .FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.LanguageTag ?? CultureInfo.CurrentCulture.Name);

            ((Culture)CurrentPage.Resources["culture"]).CultureInfo = CultureInfo;

            // Becomes null if the current page is not a StorePage, yet the animations and
            // ViewIsAppearing use its members.
            StorePage = CurrentPage as StorePage;

            // Sets the starting icon from whether this store is already stored as a favourite.
            FavouriteIcon = await _favouriteRepo.GetOrDefaultAsync(Store.Id) != null
                ? _favImg
                : _unfavImg;
        } 
                
        /// <summary>
        /// Clearing the list selection lets the same product be tapped again after returning from
        /// its detail page. Re-selecting an already selected item would not change SelectedProduct.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            if(StorePage.ProductList != null)
                StorePage.ProductList.SelectedItem = null;

            // The tip is shown only when IsFirstRun(true) returns true. Its wording depends on the
            // platform's gesture for clearing a quantity.
            if (_settings.IsFirstRun(true))
            {
                if (Device.RuntimePlatform == Device.Android)
                {                    
                    await CurrentPage.DisplayAlert(
                        "Quick Tip",
                        "To clear the number of items selected, tap and hold the item name.", "OK");
                }
                else
                {                    
                    await CurrentPage.DisplayAlert(
                        "Quick Tip",
                        "To clear the number of items selected, tap the item name and swipe left.", "OK");
                }
                
            }
        }
        
        /// <summary>
        /// Sums Qty × Price over all products. For example, 2 × 3.50 plus 1 × 4.00 gives 11.00.
        /// Total's setter raises changes only when the sum differs.
        /// </summary>
        private void UpdateTotal()
        {
            Total = Products.Sum(p => p.Qty * p.Price);
        }
    }
}
