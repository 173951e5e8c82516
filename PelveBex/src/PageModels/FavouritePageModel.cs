/*
 * Shows the user's saved favourites sorted by vendor name and, when one is chosen, fetches that
 * stall's details from the API and pushes a detail page for it. The list is reloaded from the
 * favourites repository each time the view appears, and the whole collection is replaced so that
 * IsEmpty is raised again. Selecting a row sets SelectedItem, which runs FavouriteDetailCommand
 * and then clears the selection so the same row can be tapped again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.RestClients;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    /// <summary>
    /// Lists the saved favourite stalls and opens a stall's detail page when one is tapped.
    /// </summary>
    public class FavouritePageModel : AppStateAwareBasePageModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IApiClient _apiClient;
        private readonly IInternationalisationReference _i18n;
        private readonly ISettings _settings;
        private readonly Data.IFavouriteRepo _favRepo;

        private Data.Models.Favourite _selectedItem = null;
        private ObservableCollection<Data.Models.Favourite> _favourites = new ObservableCollection<Data.Models.Favourite>();

        public FavouritePageModel(IUserDialogs userDialogs,
                                  IApiClient apiClient,
                                  IInternationalisationReference i18n,
                                  ISettings settings,
                                  Data.IFavouriteRepo favRepo) : base(settings)
        {
            _userDialogs = userDialogs;
            _apiClient = apiClient;
            _i18n = i18n;
            _settings = settings;
            _favRepo = favRepo;
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // This reloads on every appearance, so favourites changed elsewhere show up here.
            // Assigning a new collection, rather than editing the old one, is what makes the
            // setter raise IsEmpty.
            Favourites = new ObservableCollection<Data.Models.Favourite>((await _favRepo.GetAllAsync()).OrderBy(f => f.VendorName));
        }

        public ObservableCollection<Data.Models.Favourite> Favourites
        {
            get => _favourites;
            set
            {
                if (Equals(_favourites, value))
                    return;

                _favourites = value;

                RaisePropertyChanged(nameof(IsEmpty));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A null collection gives false, not true, because the null-conditional yields null and
        /// null == 0 is false.
        /// </summary>
        public bool IsEmpty => Favourites?.Count == 0;

        /// <summary>
        /// The getter builds a new Command on each read. The loading dialog stays up until the
        /// store details are fetched and the detail page push completes, and disposing it closes
        /// the dialog.
        /// </summary>
        public Command<Data.Models.Favourite> FavouriteDetailCommand => new Command<Data.Models.Favourite>(async (Data.Models.Favourite favourite) =>
        {            
            using (_userDialogs.Loading())
            {
                var store = await _apiClient.GetStoreDetailsAsync(favourite.Id);

                await CoreMethods.PushPageModel<FavouriteDetailPageModel>(store, true);

                _selectedItem = null;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        });

        public Data.Models.Favourite SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                    return;

                _selectedItem = value;

                RaisePropertyChanged();

                // Execute returns at the command's first await, so the clearing below runs while
                // the fetch is still pending. Clearing removes the list's highlight and lets a
                // second tap on the same row count as a change.
                FavouriteDetailCommand.Execute(_selectedItem);

                _selectedItem = null;
                RaisePropertyChanged();
            }
        }

        public Command PreviewCommand => new Command(async () => await CoreMethods.PushPageModel<PreviewPageModel>(true));
    }
}
