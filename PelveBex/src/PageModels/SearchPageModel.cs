/*
 * Runs a product search through the API client and, on selection, opens the product detail page
 * for the chosen store listing. SearchCommand refills the single bound SearchResults collection.
 * Choosing a row sets SelectedItem, whose setter runs SearchDetailCommand and then clears itself.
 * The detail command loads the product and copies store and location fields from the search result
 * onto it, so the detail page receives them together with the product and a culture.
 */
using Acr.UserDialogs;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.Models;
using PelveBex.RestClients;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace PelveBex.PageModels
{
    public class SearchPageModel : AppStateAwareBasePageModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IApiClient _apiClient;
        private readonly IInternationalisationReference _i18n;
        private readonly ISettings _settings;
        /// <summary>
        /// Created once and refilled in place by SearchCommand, so list bindings to it stay
        /// attached across searches.
        /// </summary>
        private ObservableCollection<SearchResultModel> _searchResults = new ObservableCollection<SearchResultModel>();
        private string _searchTerm;
        private SearchResultModel _selectedItem;

        public SearchPageModel(IUserDialogs userDialogs, IApiClient apiClient, IInternationalisationReference i18n, ISettings settings) : base(settings)
        {
            _userDialogs = userDialogs;
            _apiClient = apiClient;
            _i18n = i18n;
            _settings = settings;
        }

        public ObservableCollection<SearchResultModel> SearchResults
        {
            get => _searchResults;
            set
            {
                if (Equals(_searchResults, value))
                {
                    return;
                }

                _searchResults = value;
                RaisePropertyChanged(nameof(SearchResults));
            }
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                if (string.Equals(_searchTerm, value, StringComparison.Ordinal))
                {
                    return;
                }

                _searchTerm = value;
                RaisePropertyChanged(nameof(SearchTerm));
            }
        }

        public Xamarin.Forms.Command SearchCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                using (_userDialogs.Loading(_i18n.Get(I18nKey.Loading)))
                {
                    var page = await _apiClient.Search(SearchTerm);

                    // Cleared only after the response arrives, so the previous results stay
                    // visible while the request is in flight.
                    SearchResults.Clear();

                    foreach (var result in page.Data.ToList())
                    {
                        SearchResults.Add(result);
                    }
                }
            });

        public Xamarin.Forms.Command<SearchResultModel> SearchDetailCommand =>
            new Xamarin.Forms.Command<SearchResultModel>(async searchResult =>
            {
                using (_userDialogs.Loading(_i18n.Get(I18nKey.Loading)))
                {
                    // The product is fetched by the result's location shortcode and product slug.
                    // It is then overwritten with the store and location details carried by the
                    // search result.
                    var response = await _apiClient.GetStoreProduct(searchResult.LocationShortcode, searchResult.ProductSlug);

                    response.Latitude = searchResult.Latitude;
                    response.Longitude = searchResult.Longitude;
                    response.DistanceUnit = searchResult.DistanceUnit;
                    response.DistanceValue = searchResult.DistanceValue;
                    response.StoreAddress = searchResult.Address;
                    response.StoreName = searchResult.LocationName;
                    response.StoreShortCode = searchResult.LocationShortcode;
                    response.StorePhoneNumber = searchResult.PhoneNumber;
                    response.Email = searchResult.Email;

                    // The search result names no country, so the device's culture formats it.
                    await CoreMethods.PushPageModel<ProductDetailPageModel>(new Tuple<ProductModel, CultureInfo>(response, CultureInfo.CurrentCulture));
                }
            });

        public SearchResultModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem)); 
                // Execute starts the async detail load without waiting for it, so the setter
                // carries on. Resetting to null and raising again deselects the row, so tapping
                // the same result later still counts as a change.
                SearchDetailCommand.Execute(_selectedItem);
                _selectedItem = null;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }
    }
}
