/*
 * Runs the home screen. On appearing, it signs the user in when the stored bearer token is missing
 * or expired, shows a first-run tip once, and controls the scan button through IsCameraEnabled.
 * Scanning pushes a ZXing scanner page, and the scanned text is checked against a store URL
 * pattern. A match yields a store id that is fetched from the API and, if the store is found and
 * published, opened on the store page. The camera flag is cleared while a login or store lookup is
 * under way, and it is set again whenever the flow ends without opening a store.
 */
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using FreshMvvm;
using PelveBex.Helpers;
using PelveBex.Models;
using PelveBex.RestClients;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace PelveBex.PageModels
{
    public class PelveBexPageModel : AppStateAwareBasePageModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IAuthentication _authentication;
        private readonly IApiClient _apiClient;
        private readonly ISettings _settings;

        private bool _isCameraEnabled = true;
        private ZXingScannerPage _scanPage;
        private bool? _showTip = null;

        public bool IsCameraEnabled
        {
            get => _isCameraEnabled;
            set
            {
                if (_isCameraEnabled == value)
                    return;

                _isCameraEnabled = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Accepts only an http or https address on one of two fixed www hosts, with the path
        /// /store/ followed by a GUID in 8-4-4-4-12 hex form captured as storeId. The anchors
        /// reject any extra text, and matching ignores case.
        /// </summary>
        public Regex StoreValidRegex { get; } = new Regex(@"^https?://www\.(?:roadstall\.example|farmgatestall\.example)/store/(?<storeId>[0-9A-Fa-f]{8}[-][0-9A-Fa-f]{4}[-][0-9A-Fa-f]{4}[-][0-9A-Fa-f]{4}[-][0-9A-Fa-f]{12})$", RegexOptions.IgnoreCase);

        public PelveBexPageModel(IUserDialogs userDialogs,
                                   IAuthentication authentication,
                                   IApiClient apiClient,
                                   ISettings settings) : base(settings)
        {
            _userDialogs = userDialogs;
            _authentication = authentication;
            _apiClient = apiClient;
            _settings = settings;
        }

        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // This is read once per page-model instance, so later appearances reuse the cached
            // answer instead of asking settings again.
            if (_showTip is null)
                _showTip = _settings.IsFirstRun(false);

            IsCameraEnabled = true;

            // An Expiry of DateTime.MinValue counts as no expiry, so in that case only a missing
            // or blank token triggers login. Otherwise a past expiry also triggers it.
            if (string.IsNullOrWhiteSpace(_settings.Bearer) ||
               (_settings.Expiry != System.DateTime.MinValue && _settings.Expiry < System.DateTime.UtcNow))
            {
                var (loggedin, message) = (false, "");
                IsCameraEnabled = false;

                using (_userDialogs.Loading("Signing in..."))
                {
                    (loggedin, message) = await _authentication.Login();
                }

                if (loggedin)
                    IsCameraEnabled = true;
                else
                    await CurrentPage.DisplayAlert("Oh Noes", message, "OK");
            }

            // The flag is cleared before the alert, so the tip is shown at most once per instance.
            if (_showTip == true)
            {
                _showTip = false;

                await CurrentPage.DisplayAlert("Quick Tip", "On a different device or computer, browse to www.farmgatestall.example/demo and use the app to access our demo store.", "OK");
            }
        }

        public Command SettingsCommand => new Command(async () => await CoreMethods.PushPageModel<SettingsPageModel>(true));

        public Command ScanCommand => new Command(async () =>
        {
            _scanPage = new ZXingScannerPage();

            // Each scan gets a fresh scanner page and handler pair. Each handler unsubscribes
            // both, so whichever of disappearing or a result fires first is the only one acted on,
            // and the pop after a result does not re-enter the disappearing handler.
            _scanPage.Disappearing += ScanPage_Disappearing;
            _scanPage.OnScanResult += ScanPage_OnScanResult;

            await CurrentPage.Navigation.PushAsync(_scanPage);
        });

        private void ScanPage_Disappearing(object sender, System.EventArgs e)
        {
            _scanPage.IsScanning = false;

            _scanPage.Disappearing -= ScanPage_Disappearing;
            _scanPage.OnScanResult -= ScanPage_OnScanResult;

            Device.BeginInvokeOnMainThread(async () =>
            {
                await CurrentPage.Navigation.PopAsync();
            });
        }

        private void ScanPage_OnScanResult(Result result)
        {
            _scanPage.IsScanning = false;

            _scanPage.Disappearing -= ScanPage_Disappearing;
            _scanPage.OnScanResult -= ScanPage_OnScanResult;

            // Navigation and alerts are moved to the main thread, because the result event may
            // arrive on the scanner's worker thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Stop analyzing and scanning and return to previous page.
                await CurrentPage.Navigation.PopAsync();

                if (!StoreValidRegex.IsMatch(result.Text))
                {
                    await CurrentPage.DisplayAlert("No match", "The QR Code scanned doesn't match a My PelveBex store. Perhaps you scanned something else?", "OK");

                    IsCameraEnabled = true;

                    return;
                }

                IsCameraEnabled = false;

                // The regex has already required a well-formed GUID in that group, so Parse
                // receives a valid value.
                var storeId = System.Guid.Parse(StoreValidRegex.Match(result.Text).Groups["storeId"].Value);

                await AccessStore(storeId);
            });
        }

        private async System.Threading.Tasks.Task AccessStore(System.Guid storeId)
        {
            using (_userDialogs.Loading("Loading details..."))
            {
                StoreProductModel store = await _apiClient.GetStoreDetailsAsync(storeId);

                // The camera is re-enabled only on the two failure paths. After a store opens it
                // stays off until the next appearance sets it back on.
                if (store is null)
                {
                    await CurrentPage.DisplayAlert("Slow down, tiger", "We couldn't find any details for that My PelveBex. Please speak with" 
                                                                       + " a store keeper" 
                                                                       + " and double check that the code you have scanned is correct.", "OK");

                    IsCameraEnabled = true;
                }
                else if (store.IsUnpublished)
                {
                    await CurrentPage.DisplayAlert("Not so fast", "This My PelveBex is currently unpublished. Sorry for the inconvenience but please try again soon!", "OK");

                    IsCameraEnabled = true;
                }
                else
                {
                    // Open the store that was scanned.
                    await CoreMethods.PushPageModel<StorePageModel>(store, true);
                }
            }
        }
    }
}
