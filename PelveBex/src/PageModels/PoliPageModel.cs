/*
 * Runs a POLi bank payment for one store basket inside a web view. Init turns the store passed in
 * into a draft invoice made of the items with a positive quantity. When the view appears, the
 * invoice is created through the invoice service, a POLi transaction is started for the rounded
 * basket total, and the web view is pointed at the address POLi returns. NavigatingCommand then
 * checks each page the web view is about to load. When POLi redirects to the success, cancellation
 * or failure address, it reports the outcome to the invoice service and pops the page. Any
 * exception on either path is logged, shown in an alert and ends in a pop.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FreshMvvm;
using PelveBex.Helpers;
using PelveBex.Models;
using PelveBex.Pages;
using PelveBex.RefitModels;
using PelveBex.RestClients;
using Refit;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    public class PoliPageModel : FreshBasePageModel
    {
        /// <summary>
        /// Base of the three return addresses below, and the homepage sent to POLi when the vendor
        /// has no website of its own.
        /// </summary>
        private const string HOMEPAGE_URL = "https://www.vendor-portal.example";
        /// <summary>
        /// Ends with a slash so that path names can be appended directly; pages under this prefix
        /// are allowed to load in the web view.
        /// </summary>
        private const string POLI_BASE_URL = "https://txn.apac.paywithpoli.com/";

        private readonly IUserDialogs _userDialogs;
        private readonly IPoliClient _poliClient;
        private readonly IApiClient _apiClient;
        private readonly IInvoiceService _invoiceService;
        private readonly ISettings _settings;
        
        /// <summary>
        /// POLi redirects the web view to these addresses when the customer finishes;
        /// NavigatingCommand matches them by prefix and cancels the load, so the pages themselves
        /// are never shown.
        /// </summary>
        private readonly string SUCCESS_URL = $"{HOMEPAGE_URL}/Success";
        private readonly string FAILURE_URL = $"{HOMEPAGE_URL}/Failure";
        private readonly string CANCELLATION_URL = $"{HOMEPAGE_URL}/Cancellation";
        /// <summary>
        /// Ends with a slash so the invoice Id can be appended directly: Id 42 gives
        /// ".../ui/poli/nudge/42", one notification address per invoice.
        /// </summary>
        private readonly string NOTIFICATION_URL = $"{HOMEPAGE_URL}/ui/poli/nudge/";

        private readonly string POLI_SECURITY_URL = "http://www.polipayments.com/security";
        private readonly string BANK_SELECT_URL = $"{POLI_BASE_URL}BankSelection";
        private readonly string CANCEL_TRANSACTION_URL = $"{POLI_BASE_URL}CancelTransaction";
        /// <summary>
        /// Captures everything after "token=" up to the end of the URL: "?token=abc" yields "abc",
        /// while "?token=abc&amp;x=1" yields "abc&amp;x=1".
        /// </summary>
        private readonly Regex _tokenRegex = new Regex("[?&]token=(?<token>.+)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Built from Store in Init; it supplies the line items that become the invoice lines.
        /// </summary>
        IPayment _payment;
        StoreProductModel _store;
        public StoreProductModel Store
        {
            get => _store;
            set
            {
                if (Equals(_store, value))
                {
                    return;
                }
                
                _store = value;
                // Total is computed from Store, so bindings to it are told to refresh whenever the
                // store is replaced.
                RaisePropertyChanged(nameof(Total));
                RaisePropertyChanged();
            }
        }

        InvoiceModel _invoice;
        public InvoiceModel Invoice
        {
            get => _invoice;
            set
            {
                if (Equals(_invoice, value))
                {
                    return;
                }
                
                _invoice = value;
                RaisePropertyChanged();
            }
        }

        string _transactionRefNo;
        public string TransactionRefNo
        {
            get => _transactionRefNo;

            set
            {
                if (string.Equals(_transactionRefNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _transactionRefNo = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Sums quantity times price over items with a positive quantity, then rounds to cents.
        /// Decimal Math.Round uses banker's rounding: a sum of 4.005 becomes 400.5, which rounds to
        /// 400 and gives 4.00.
        /// </summary>
        public decimal Total =>
            Math.Round(100 * Store.Products
                .Where(p => p.Qty > 0)
                .Sum(p => p.Qty * p.Price)) / 100;

        public PoliPageModel(
            IUserDialogs userDialogs,
            IPoliClient poliClient,
            IApiClient apiClient,
            IInvoiceService invoiceService,
            ISettings settings)
        {
            _userDialogs = userDialogs;
            _poliClient = poliClient;
            _apiClient = apiClient;
            _invoiceService = invoiceService;
            _settings = settings;
        }

        public override void Init(object initData)
        {
            // initData must be a StoreProductModel, or the cast throws.
            Store = (StoreProductModel) initData;
            _payment = new Payment(Store);
            // Draft invoice with no surcharge and an empty provider reference; the reference is
            // filled in only after POLi accepts the transaction.
            Invoice = new InvoiceModel
            {
                VendorId = Store.VendorId,
                Vendor = Store.Vendor.Vendor,
                StoreId = Store.Id,
                Store = Store.Name,
                CountryCode = Store.Vendor.CountryCode,
                GstNumber = Store.Vendor.GstNumber,
                Surcharge = decimal.Zero,
                PaymentProvider = "POLi",
                PaymentProviderReference = string.Empty,
                InvoiceLines = _payment.LineItems
                    .Where(li => li.Qty > 0)
                    .Select(li => new InvoiceLineModel
                    {
                        Item = li.Product,
                        Qty = li.Qty,
                        UnitPrice = li.UnitPrice,
                        Total = li.LineTotal,
                        TaxCode = li.TaxCode,
                        TaxRate = li.TaxRate,
                        TaxAmount = li.TaxAmount
                    })
                    .ToList()
            };
        }

        /// <summary>
        /// Any exception in the body is caught below, so none escapes this async void handler. The
        /// loading dialog stays up until the using block ends, and that includes the closing pop.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            using (_userDialogs.Loading("Initiating payment..."))
            {
                try
                {
                    // Create the Invoice so we get the Reference, so we can tell Poli
                    Invoice = await _invoiceService.InvoiceAsync(Invoice);
                    
                    // Cancels only the initiate request if it runs longer than the configured
                    // timeout; the cancellation surfaces as an exception and takes the catch path.
                    var timeoutToken = new CancellationTokenSource();
                    timeoutToken.CancelAfter(_settings.Timeout);
    
                    // HTTP Basic credentials: the Base64 encoding of
                    // "merchantCode:authenticationCode" taken from the vendor.
                    var credentials =
                        Convert.ToBase64String(
                            Encoding.UTF8.GetBytes($"{Store.Vendor.PoliMerchantCode}:{Store.Vendor.PoliAuthenticationCode}"));
                    var poli = RestService.For<IPoli>(_poliClient.HttpClient);
                    // Currency is fixed to NZD. Timeout is how long POLi keeps the transaction
                    // open (900 seconds, or 15 minutes), which is separate from the request
                    // timeout above.
                    var model = new PoliInitiateTransactionModel
                    {
                        Amount = Total,
                        CurrencyCode = "NZD",
                        MerchantReference = $"My PelveBex Invoice {Invoice.Reference}",
                        MerchantReferenceFormat = "",
                        MerchantData = "",
                        MerchantHomepageURL = Store.Vendor.Website ?? HOMEPAGE_URL,
                        SuccessURL = SUCCESS_URL,
                        FailureURL = FAILURE_URL,
                        CancellationURL = CANCELLATION_URL,
                        NotificationURL = $"{NOTIFICATION_URL}{Invoice.Id}",
                        Timeout = 900 /* seconds */
                    };
                    // An unsuccessful response with no exception is handled as a failure below.
                    var poliResponse = await poli.Initiate(model, $"Basic {credentials}", timeoutToken.Token);
                    // success
                    if (poliResponse.Success)
                    {
                        // Kept on the invoice because the success handler sends it back to the
                        // invoice service.
                        Invoice.PaymentProviderReference = poliResponse.TransactionRefNo;
                        await _invoiceService.InitiatedAsync(poliResponse.TransactionRefNo);
                        // Change the PoliView Source to the Navigate
                        ((PoliPage) this.CurrentPage).PoliView.Source = poliResponse.NavigateURL;
                    }
                    else
                    {
                        // Throwing sends an unsuccessful response through the same log, alert and
                        // pop path as an exception.
                        throw new InvalidOperationException("POLi did not initiate the transaction.");
                    }
                }
                catch (Exception ex)
                {
                    // Logging and the alert run at the same time.
                    Task logError = _invoiceService.ExceptionAsync(ex.ToString());
                    Task showPopupError = CurrentPage.DisplayAlert("Oh oh", "Sorry, we appear to have a problem. Please check you have a signal and retry.", "OK");
                    // Failures of either task are swallowed so the pop always runs.
                    try
                    {
                        await Task.WhenAll(logError, showPopupError);
                    }
                    catch
                    {
                    }
                    await CoreMethods.PopPageModel(true,true); // exit purchase
                }
            }
        }

        /// <summary>
        /// Created lazily on first access and then reused.
        /// </summary>
        private Command<WebNavigatingEventArgs> _navigatingCommand;
        public Command<WebNavigatingEventArgs> NavigatingCommand => 
            _navigatingCommand ?? (
                _navigatingCommand = new Command<WebNavigatingEventArgs>(
                    async (param) =>
                    {
                        try
                        {
                            // Cases are tested in order. A URL that matches none of them loads
                            // normally, because Cancel is left unset.
                            var url = param.Url;
                            switch (url)
                            {
                                // Cancelling stops the web view from loading the merchant's
                                // success page. The token is empty when the URL has none.
                                case var _ when url.StartsWith(SUCCESS_URL, StringComparison.OrdinalIgnoreCase):
                                    param.Cancel = true;
                                    var token = _tokenRegex.IsMatch(url) ? _tokenRegex.Match(url).Groups["token"].Value : "";

                                    // The success report and the alert run together, and both
                                    // finish before the page is popped.
                                    var success = _invoiceService.SuccessAsync(Invoice.PaymentProviderReference, token);
                                    var display = CurrentPage.DisplayAlert(
                                        "Success", $"Your payment of ${Total:0.00} to {Store.Vendor.Vendor} was successful.", "OK");

                                    await Task.WhenAll(success, display);
                                    await CoreMethods.PopPageModel(true, true, true); //(payment complete)
                                    break;

                                case var _ when url.StartsWith(CANCELLATION_URL, StringComparison.OrdinalIgnoreCase):
                                    param.Cancel = true;
                                    await _invoiceService.CancelledAsync();
                                    await CoreMethods.PopPageModel(true, true); //(payment cancelled)
                                    break;

                                // The failure is reported with an empty reason.
                                case var _ when url.StartsWith(FAILURE_URL, StringComparison.OrdinalIgnoreCase):
                                    param.Cancel = true;
                                    await _invoiceService.FailedAsync("");
                                    await CoreMethods.PopPageModel(true, true); //(payment failed)
                                    break;

                                // The security page opens in the external browser and is cancelled
                                // in the web view.
                                case var _ when url.StartsWith(POLI_SECURITY_URL, StringComparison.OrdinalIgnoreCase):
                                    // open link in browser
                                    Device.OpenUri(new Uri(POLI_SECURITY_URL));
                                    param.Cancel = true;
                                    break;

                                // Listed after the return addresses; POLi's own pages load in the
                                // web view unchanged.
                                case var _ when url.StartsWith(POLI_BASE_URL, StringComparison.OrdinalIgnoreCase):
                                    // Poli pages in our webview
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reached if reporting the outcome or popping fails; the alert warns
                            // that the payment may not have gone through.
                            Task logError = _invoiceService.ExceptionAsync(ex.ToString());
                            Task showPopupError = CurrentPage.DisplayAlert("Oh oh", "Sorry, we appear to have problem. Your payment may not have been processed - please check your account.", "OK");
                            try
                            {
                                await Task.WhenAll(logError, showPopupError);
                            }
                            catch
                            {
                            }
                            await CoreMethods.PopPageModel(true, true); // exit purchase
                        }
                    },
                    (param) => true));
    }
}
