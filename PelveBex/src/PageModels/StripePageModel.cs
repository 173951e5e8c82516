/*
 * A Xamarin.Forms page model that takes a store's selected products, works out the amount due plus
 * any card surcharge, and charges a card through Stripe. Init builds an invoice from the store's
 * line items, ViewIsAppearing registers it with the invoice service, and ConfirmCommand charges
 * the card and then reports success, error or exception back to that service. A card can be
 * charged directly, or it can be saved as a customer on the platform account and then re-tokenised
 * on the vendor's account. The customer id and the last four digits are kept in settings so that
 * later visits can reuse the saved card.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.Models;
using PelveBex.Pages;
using Stripe;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    public class StripePageModel : AppStateAwareBasePageModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IInvoiceService _invoiceService;
        private readonly IInternationalisationReference _i18n;
        private readonly ISettings _settings;
        /// <summary>
        /// Built from the store in Init and used there only to supply the invoice lines.
        /// </summary>
        private IPayment _payment;
        private StoreProductModel _store;
        private InvoiceModel _invoice;
        private CultureInfo _cultureInfo;
        private string _currencyCode;
        private string _cardNumber;
        private string _nameOnCard;
        /// <summary>
        /// Zero means no month has been picked yet, and ConfirmCommand cannot execute until a month
        /// is chosen; the same applies to _expiryYear.
        /// </summary>
        private int _expiryMonth;
        private int _expiryYear;
        private string _cvc;
        private bool _saveCard;
        private bool _useSavedCard;
        
        /// <summary>
        /// SubTotal, Surcharge, Total and PaymentTotal are all computed from the store, so the
        /// setter raises a change for each of them too.
        /// </summary>
        public StoreProductModel Store
        {
            get { return _store; }
            set
            {
                if (Equals(_store, value))
                {
                    return;
                }
                _store = value;

                RaisePropertyChanged(nameof(SubTotal));
                RaisePropertyChanged(nameof(Surcharge));
                RaisePropertyChanged(nameof(Total));
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(Store));
            }
        }

        public InvoiceModel Invoice
        {
            get { return _invoice; }
            set
            {
                if (Equals(_invoice, value))
                {
                    return;
                }
                _invoice = value;
                RaisePropertyChanged(nameof(Invoice));
            }
        }

        public StripePageModel(IUserDialogs userDialogs, IInvoiceService invoiceService, IInternationalisationReference i18n, 
            ISettings settings) : base(settings)
        {
            _userDialogs = userDialogs;
            _invoiceService = invoiceService;
            _i18n = i18n;
            _settings = settings;

            // A stored customer id makes the saved card the default choice. IsCardSaved and
            // SavedCardSuffix are read once here and do not change while the page is open.
            UseSavedCard = !string.IsNullOrWhiteSpace(_settings.CustomerId);
            IsCardSaved = !string.IsNullOrWhiteSpace(_settings.CustomerId);
            SavedCardSuffix = _settings.CardNumberSuffix;
        }

        public override void Init(object initData)
        {
            Store = (StoreProductModel) initData;
            // Must run before Init reads _payment.LineItems below.
            _payment = new Payment(Store);
            // Null when no country's Alpha3 matches the vendor's country code. In that case
            // PaymentTotal shows no code, and the charge is sent with no currency.
            CurrencyCode = _i18n.Countries.FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.CurrencyCode;
            // Falls back to the device's current culture when no country matches or the country
            // has no language tag.
            CultureInfo = new CultureInfo(_i18n.Countries.FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.LanguageTag ?? CultureInfo.CurrentCulture.Name);
            ((Culture)CurrentPage.Resources["culture"]).CultureInfo = CultureInfo;

            Invoice = new InvoiceModel
            {
                VendorId = Store.VendorId,
                Vendor = Store.Vendor.Vendor,
                StoreId = Store.Id,
                Store = Store.Name,
                CountryCode = Store.Vendor.CountryCode,
                GstNumber = Store.Vendor.GstNumber,
                Surcharge = Surcharge,
                PaymentProvider = "Stripe",
                PaymentProviderReference = "",
                InvoiceLines = _payment.LineItems.Where(li => li.Qty > 0).Select(li => new InvoiceLineModel
                {
                    Item = li.Product,
                    Qty = li.Qty,
                    UnitPrice = li.UnitPrice,
                    Total = li.LineTotal,
                    TaxCode = li.TaxCode,
                    TaxRate = li.TaxRate,
                    TaxAmount = li.TaxAmount
                }).ToList()
            };
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // An empty Id means the invoice has not been registered yet, so coming back to this
            // page (for example from the info page) does not create a second invoice.
            if (Invoice.Id == Guid.Empty)
            {
                using (_userDialogs.Loading("Initiating payment..."))
                {
                    try
                    {
                        Invoice = await _invoiceService.InvoiceAsync(Invoice);
                    }
                    catch (Exception ex)
                    {
                        // Reporting the failure is best effort; an error while reporting must not
                        // stop the alert and the navigation back.
                        try
                        {
                            await _invoiceService.ExceptionAsync(ex.ToString());
                        }
                        catch
                        {
                            // ignored
                        }

                        await CurrentPage.DisplayAlert("Oh oh", "Sorry, we appear to have a problem. Looks like we won't be able to process your payment today.", "OK");
                        await CoreMethods.PopPageModel(true);
                    }
                }
            }
        }
        
        public CultureInfo CultureInfo
        {
            get => _cultureInfo;
            private set
            {
                if (Equals(_cultureInfo, value))
                {
                    return;
                }
                _cultureInfo = value;
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(CultureInfo));
            }
        }
        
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
        
        /// <summary>
        /// Price times quantity over every product in the store, rounded to 2 decimals.
        /// </summary>
        public decimal SubTotal
        {
            get { return Math.Round(Store.Products.Sum(p => p.Price * p.Qty), 2); }
        }
        
        public decimal Surcharge
        {
            get
            {
                // Only NZL vendors that do not absorb the fee pass a surcharge on; every other
                // vendor gets zero.
                if (!Store.Vendor.CountryCode.Equals("NZL") || Store.Vendor.StripeVendorAbsorbsSurcharge)
                {
                    return decimal.Zero;
                }

                // Grosses the subtotal up so that, after a 2.9% plus 0.30 fee, the vendor still
                // receives the subtotal. For example, a subtotal of 10.00 gives 10.30 / 0.971 =
                // 10.6076, which rounds to 10.61, so the surcharge is 0.61.
                return Math.Round(((SubTotal + 0.3M) / (1.0M - 0.029M)), 2) - SubTotal;
            }
        }

        public decimal Total
        {
            get { return SubTotal + Surcharge; }
        }
        
        public string PaymentTotal
        {
            get
            {
                // Formatted with the vendor country's culture and then suffixed with the ISO code,
                // e.g. a total of 10.61 under en-NZ gives "$10.61 NZD".
                var total = Total.ToString("C2", CultureInfo);
                return string.Format("{0} {1}", total, CurrencyCode);
            }
        }
        
        public string CardNumber
        {
            get => _cardNumber;
            set
            {
                if (string.Equals(_cardNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _cardNumber = value;
                // ConfirmCommand builds a new Command on every get, so raising its change makes
                // the binding fetch a fresh instance and re-run the can-execute check with the new
                // input.
                RaisePropertyChanged(nameof(ConfirmCommand));
                RaisePropertyChanged(nameof(CardNumber));
            }
        }
        
        public string NameOnCard
        {
            get => _nameOnCard;
            set
            {
                if (string.Equals(_nameOnCard, value, StringComparison.Ordinal))
                {
                    return;
                }
                _nameOnCard = value;
                RaisePropertyChanged(nameof(ConfirmCommand));
                RaisePropertyChanged(nameof(NameOnCard));
            }
        }
        
        public int ExpiryMonth
        {
            get => _expiryMonth;
            set
            {
                if (_expiryMonth == value)
                {
                    return;
                }
                _expiryMonth = value;

                RaisePropertyChanged(nameof(ConfirmCommand));
                RaisePropertyChanged(nameof(ExpiryMonth));
            }
        }
        
        public int ExpiryYear
        {
            get => _expiryYear;
            set
            {
                if (_expiryYear == value)
                {
                    return;
                }
                _expiryYear = value;

                RaisePropertyChanged(nameof(ConfirmCommand));
                RaisePropertyChanged(nameof(ExpiryYear));
            }
        }
        
        public string Cvc
        {
            get => _cvc;
            set
            {
                if (string.Equals(_cvc, value, StringComparison.Ordinal))
                {
                    return;
                }
                _cvc = value;

                RaisePropertyChanged(nameof(ConfirmCommand));
                RaisePropertyChanged(nameof(Cvc));
            }
        }

        public bool SaveCard
        {
            get => _saveCard;
            set
            {
                if (_saveCard == value)
                {
                    return;
                }
                _saveCard = value;

                RaisePropertyChanged(nameof(SaveCard));
            }
        }

        public bool UseSavedCard
        {
            get => _useSavedCard;
            set
            {
                if (_useSavedCard == value)
                {
                    return;
                }
                _useSavedCard = value;

                RaisePropertyChanged(nameof(ConfirmCommand));
                RaisePropertyChanged(nameof(UseSavedCard));
            }
        }

        public bool IsCardSaved { get; }

        public string SavedCardSuffix { get; }
        
        /// <summary>
        /// Two-digit labels "01" to "12".
        /// </summary>
        public List<string> Months => Enumerable.Range(1, 12).Select(m => $"{m:00}").ToList();

        /// <summary>
        /// The current year and the 49 years after it.
        /// </summary>
        public List<int> Years => Enumerable.Range(DateTime.Now.Year, 50).ToList();

        public Command InfoCommand => new Command(async () =>
        {
            await CoreMethods.PushPageModel<SaveCardInfoPageModel>(null, true);
        });

        public ImageSource InfoImage => ImageSource.FromFile("info.png");

        /// <summary>
        /// Each focus command casts CurrentPage to StripePage to reach its named controls, so these
        /// commands assume the page model is bound to that page.
        /// </summary>
        public Command FocusCardNumberCommand => new Command(() => { ((StripePage)CurrentPage).CardNumberEntry.Focus(); });

        public Command FocusNameOnCardCommand => new Command(() => { ((StripePage)CurrentPage).NameOnCardEntry.Focus(); });

        public Command FocusCvcCommand => new Command(() => { ((StripePage)CurrentPage).CvcEntry.Focus(); });

        public Command FocusExpiryMonthCommand => new Command(() => { ((StripePage)CurrentPage).ExpiryMonthPicker.Focus(); });

        public Command FocusExpiryYearCommand => new Command(() => { ((StripePage)CurrentPage).ExpiryYearPicker.Focus(); });

        public Command CancelCommand => new Command(async () =>
        {
            // The cancellation is reported before the page pops; an error while popping is
            // ignored.
            await _invoiceService.CancelledAsync();
            try
            {
                await CoreMethods.PopPageModel(true);
            }
            catch
            {
                // ignored
            }
        });

        public Command ConfirmCommand => new Command(async () =>
        {
            const string key = "<STRIPE_SECRET_KEY_PLACEHOLDER>";
            var environment = "live";
            // The client is set globally for the Stripe library, so the token, customer and charge
            // services created below all use it. The API base can be redirected with the
            // PELVEBEX_STRIPE_URL environment variable.
            StripeConfiguration.StripeClient = new StripeClient("sk_" + environment + "_" + Transformer.Transform(key),
                apiBase: Environment.GetEnvironmentVariable("PELVEBEX_STRIPE_URL") ?? "https://api.stripe.com");
            ((StripePage) CurrentPage).ConfirmButton.IsEnabled = false;

            try
            {
                using (_userDialogs.Loading("Processing..."))
                {
                    Charge charge = null;

                    // With no saved card involved, the card is tokenised directly on the vendor's
                    // connected account and charged there.
                    if (!UseSavedCard && !SaveCard)
                    {
                        var stripeAccount = new RequestOptions { StripeAccount = Store.Vendor.StripeApiKey };
                        var token = await CreateCardTokenAsync(stripeAccount);
                        charge = await CreateChargeAsync(token.Id);
                    }
                    else
                    {
                        // Saving the card creates a customer on the platform account. It replaces
                        // any stored customer id, even when UseSavedCard is also set.
                        if (SaveCard)
                        {
                            // Collect the card details directly in the platform account
                            var token = await CreateCardTokenAsync();
                            var customer = await CreateCustomerAsync(token.Id);
                            _settings.CustomerId = customer.Id;
                            // Assumes CardNumber is at least four characters long, which the
                            // card-number patterns used by the can-execute check guarantee.
                            _settings.CardNumberSuffix = CardNumber.Substring(CardNumber.Length - 4);
                        }

                        // Create a new card from the tokenised card number but in the Vendor stripe account
                        var cardToken = await CreateCustomerCardTokenAsync();
                        charge = await CreateChargeAsync(cardToken.Id);
                    }

                    // The charge is null only if an exception skipped this line, so in practice a
                    // charge id is passed here.
                    await _invoiceService.SuccessAsync(charge?.Id);
                }

                await CurrentPage.DisplayAlert("Success", $"Your payment of {PaymentTotal} to {Store.Vendor.Vendor} was successful.", "OK");
                // The extra arguments to PopPageModel differ from the cancel path's, which only
                // pops the page.
                await CoreMethods.PopPageModel(true, true, true);
            }
            catch (StripeException e) when (e.StripeError.Type == "card_error")
            {
                await _invoiceService.ErrorAsync(e.StripeError.Message);
                await CurrentPage.DisplayAlert("Payment fail", e.StripeError.Message, "OK");
                ((StripePage) CurrentPage).ConfirmButton.IsEnabled = true;
            }
            catch (StripeException e)
            {
                // Reporting and the alert run at the same time, and a failure in either is ignored
                // so the button is always re-enabled.
                var invoiceTask = _invoiceService.ErrorAsync(e.StripeError.Message);
                var alertTask = CurrentPage.DisplayAlert("Oh oh", "Oh dear, something has gone wrong. Maybe try again or use an alternative payment method.", "OK");
                try
                {
                    await Task.WhenAll(invoiceTask, alertTask);
                }
                catch
                {
                    // ignored
                }
                ((StripePage) CurrentPage).ConfirmButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                var invoiceTask = _invoiceService.ExceptionAsync(ex.ToString());
                // The charge may or may not have gone through at this point, so the page is left
                // rather than offering a retry.
                var alertTask = CurrentPage.DisplayAlert("Oh oh", "Sorry, we appear to have problem. Your payment may not have been processed - please check your account.", "OK");
                try
                {
                    await Task.WhenAll(invoiceTask, alertTask);
                }
                catch
                {
                    // ignored
                }
                await CoreMethods.PopPageModel(true, true);
            }
            
        }, () => UseSavedCard || (IsValidCardNumber(CardNumber) &&
                !string.IsNullOrWhiteSpace(NameOnCard) &&
                ExpiryMonth != 0 &&
                ExpiryYear != 0 &&
                !string.IsNullOrWhiteSpace(Cvc) &&
                3 <= Cvc.Length && Cvc.Length <= 4));

        /// <summary>
        /// Created on the platform account, since no request options are passed. The customer is
        /// keyed by the signed-in username as its email, with the card token as its source.
        /// </summary>
        private async Task<Customer> CreateCustomerAsync(string cardTokenId)
        {
            var customerService = new CustomerService();
            return await customerService.CreateAsync(new CustomerCreateOptions
            {
                Email = _settings.Username,
                Source = cardTokenId
            });
        }

        /// <summary>
        /// With no options the token is made on the platform account; passing a StripeAccount makes
        /// it on that connected account instead.
        /// </summary>
        private async Task<Token> CreateCardTokenAsync(RequestOptions requestOptions = null)
        {
            var tokenCreateOptions = new TokenCreateOptions
            {
                Card = new TokenCardOptions
                {
                    Number = CardNumber,
                    ExpMonth = ExpiryMonth.ToString(),
                    ExpYear = ExpiryYear.ToString(),
                    Cvc = Cvc,
                    Name = NameOnCard
                }
            };
            var tokenService = new TokenService();
            return await tokenService.CreateAsync(tokenCreateOptions, requestOptions);
        }

        /// <summary>
        /// Creates a token from the stored customer's card inside the vendor's account, so the
        /// vendor account can charge a card that was saved on the platform.
        /// </summary>
        private async Task<Token> CreateCustomerCardTokenAsync()
        {
            var tokenCreateOptions = new TokenCreateOptions { Customer = _settings.CustomerId };
            var requestOptions = new RequestOptions { StripeAccount = Store.Vendor.StripeApiKey };
            var tokenService = new TokenService();
            return await tokenService.CreateAsync(tokenCreateOptions, requestOptions);
        }

        private async Task<Charge> CreateChargeAsync(string tokenId)
        {
            var chargeCreateOptions = new ChargeCreateOptions
            {
                Amount = (int)Math.Round(Total * 100M),
                Currency = CurrencyCode?.ToLower(),
                Description = Store.Vendor.Vendor,
                Source = tokenId
            };
            // The charge is made on the vendor's account, so the money goes to that vendor.
            var requestOptions = new RequestOptions { StripeAccount = Store.Vendor.StripeApiKey };
            var chargeService = new ChargeService();
            return await chargeService.CreateAsync(chargeCreateOptions, requestOptions);
        }

        static bool IsValidCardNumber(string cardNumber)
        {
            return (!string.IsNullOrWhiteSpace(cardNumber) &&
                    (_visaRegex.IsMatch(cardNumber) ||
                     _mastercardRegex.IsMatch(cardNumber) ||
                     _amexRegex.IsMatch(cardNumber)));
        }

        /// <summary>
        /// Matches 13 or 16 digits starting with 4.
        /// </summary>
        static readonly Regex _visaRegex = new Regex("^4[0-9]{12}(?:[0-9]{3})?$");

        /// <summary>
        /// Matches 16 digits with a prefix from 51 to 55 or from 2221 to 2720.
        /// </summary>
        static readonly Regex _mastercardRegex =
            new Regex(
                "^(?:5[1-5][0-9]{2}|222[1-9]|22[3-9][0-9]|2[3-6][0-9]{2}|27[01][0-9]|2720)[0-9]{12}$");

        /// <summary>
        /// Matches 15 digits starting with 34 or 37.
        /// </summary>
        static readonly Regex _amexRegex = new Regex("^3[47][0-9]{13}$");
    }
}
