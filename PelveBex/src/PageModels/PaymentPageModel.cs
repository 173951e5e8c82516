/*
 * Builds the checkout summary for a store: line items and taxes from a Payment built over the
 * store, an optional card surcharge, and a total formatted in the vendor country's culture and
 * currency. Init must run first, because it creates the Payment that Purchases, Taxes, SubTotal
 * and Surcharge read. The chosen provider index is stored in settings and decides whether POLi or
 * Stripe is shown and charged; outside NZL it is fixed to Stripe. PayNowCommand routes to the demo
 * message, the Stripe page or the POLi page. Store and SelectIndex raise every dependent property
 * so that bindings recompute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Acr.UserDialogs;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.Models;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    public class PaymentPageModel : AppStateAwareBasePageModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IInternationalisationReference _i18n;
        private readonly ISettings _settings;
        private IPayment _payment;
        private CultureInfo _cultureInfo;

        private StoreProductModel _store;
        private bool _isMultipleTaxRates;
        private string _currencyCode;

        public PaymentPageModel(IUserDialogs userDialogs,
                                IInternationalisationReference i18n,
                                ISettings settings) : base(settings)
        {
            _userDialogs = userDialogs;
            _i18n = i18n;
            _settings = settings;
        }

        /// <summary>
        /// Expects a StoreProductModel. The order matters: the Payment must exist before Purchases
        /// is grouped by tax code. Countries are matched on the vendor's three-letter code, and
        /// with no match CurrencyCode stays null.
        /// </summary>
        public override void Init(object initData)
        {
            Store = (StoreProductModel)initData;

            // Note: Some calculations are in an IPayment object to make it easier to test different iterations.
            _payment = new Payment(Store);

            IsMultipleTaxRates = Purchases.GroupBy(li => li.TaxCode).Count() > 1;

            CurrencyCode = _i18n.Countries.FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.CurrencyCode;

            // If no country matches, LanguageTag is null and the device's culture is kept.
            CultureInfo = new CultureInfo(_i18n.Countries.FirstOrDefault(c => c.Alpha3 == Store.Vendor.CountryCode)?.LanguageTag ?? CultureInfo.CurrentCulture.Name);
            ((Culture)CurrentPage.Resources["culture"]).CultureInfo = CultureInfo;
        }

        public override async void ReverseInit(object returnedData)
        {
            // Expects a bool from the page being returned from; true unwinds the whole navigation
            // stack to the root page.
            if ((bool)returnedData)
                await CoreMethods.PopToRoot(true);
        }

        public CultureInfo CultureInfo
        {
            get => _cultureInfo;

            private set
            {
                if (Equals(_cultureInfo, value))
                    return;

                _cultureInfo = value;

                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged();
            }
        }

        public StoreProductModel Store
        {
            get => _store;
            set
            {
                if (Equals(_store, value))
                    return;

                _store = value;

                RaisePropertyChanged(nameof(IsNzl));
                RaisePropertyChanged(nameof(SelectIndex));
                RaisePropertyChanged(nameof(IsPoli));
                RaisePropertyChanged(nameof(IsNzlStripe));
                RaisePropertyChanged(nameof(IsSubtotalRequired));
                RaisePropertyChanged(nameof(TaxListHeight));
                RaisePropertyChanged(nameof(IsStripe));
                RaisePropertyChanged(nameof(PayNowCommand));
                RaisePropertyChanged(nameof(Surcharge));
                RaisePropertyChanged(nameof(Total));
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged(nameof(IsStripeOnly));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Lines with a zero or negative total are dropped and the rest are ordered by product;
        /// Products materialises this same sequence as a list.
        /// </summary>
        public IEnumerable<ILineItem> Purchases => _payment.LineItems.Where(li => li.LineTotal > 0M).OrderBy(li => li.Product);

        public IList<ILineItem> Products => Purchases.ToList();

        public IList<ITax> Taxes => _payment.Taxes.Where(tax => tax.Total > 0M).ToList();

        public bool IsMultipleTaxRates
        {
            get => _isMultipleTaxRates;
            private set
            {
                if (_isMultipleTaxRates == value)
                    return;

                _isMultipleTaxRates = value;

                RaisePropertyChanged();
            }
        }

        public string PaymentTotal
        {
            get
            {
                var price = Total.ToString("C2", CultureInfo);

                // C2 gives the culture's currency symbol and two decimals, and the code after it
                // tells apart currencies that share a symbol. A null CurrencyCode leaves a
                // trailing space.
                return $"Total {price} {CurrencyCode}";
            }
        }

        public int SelectIndex
        {
            // Outside NZL this always reads 1 (Stripe), whatever is stored. Setting 1 there does
            // nothing, while setting 0 still writes the setting but reads back as 1.
            get => IsNzl ? _settings.MostRecentProvider : 1;
            set
            {
                if (SelectIndex == value)
                    return;

                _settings.MostRecentProvider = value;

                RaisePropertyChanged(nameof(IsPoli));
                RaisePropertyChanged(nameof(IsNzlStripe));
                RaisePropertyChanged(nameof(IsSubtotalRequired));
                RaisePropertyChanged(nameof(TaxListHeight));
                RaisePropertyChanged(nameof(IsStripe));
                RaisePropertyChanged(nameof(PayNowCommand));
                RaisePropertyChanged(nameof(Surcharge));
                RaisePropertyChanged(nameof(Total));
                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged();
            }
        }

        public bool IsNzl => Store.Vendor.CountryCode.Equals("NZL");

        public bool IsPoli => SelectIndex == 0;

        /// <summary>
        /// True only when Stripe is chosen in NZL and the vendor does not absorb the surcharge,
        /// which is exactly when a surcharge is charged.
        /// </summary>
        public bool IsNzlStripe => (SelectIndex == 1) && IsNzl && !Store.Vendor.StripeVendorAbsorbsSurcharge;

        public bool IsStripe => SelectIndex == 1 || IsStripeOnly;

        public bool IsStripeOnly => !IsNzl;  // Always Stripe outside of NZL

        //Note: This requirement is an edge case.
        //      I felt it added too much confusion to the NZL Stripe x-fer which is the more general use.
        public bool IsSubtotalRequired => IsNzlStripe || Taxes.Any();

        public decimal SubTotal => _payment.Total;

        /// <summary>
        /// The fixed % + fixed 30c to offset credit card fees.
        /// </summary>
        public decimal Surcharge => IsNzl && !Store.Vendor.StripeVendorAbsorbsSurcharge
                                    ? SelectIndex * (Math.Round((SubTotal + 0.3m) / 0.971m, 2) - SubTotal)  // 2.9% + 30c
                                    : 0M;

        /// <summary>
        /// The surcharge is multiplied by SelectIndex, so it is zero for POLi (0) and applied in
        /// full for Stripe (1). It grosses the subtotal up: a subtotal of 10.00 gives 10.30 / 0.971
        /// = 10.6076, rounded to 10.61, so the surcharge is 0.61 and the total is 10.61. Math.Round
        /// with no mode rounds midpoints to the even digit.
        /// </summary>
        public decimal Total => SubTotal + Surcharge;

        public string CurrencyCode
        {
            get => _currencyCode;
            private set
            {
                if (string.Equals(_currencyCode, value, StringComparison.Ordinal))
                    return;

                _currencyCode = value;

                RaisePropertyChanged(nameof(PaymentTotal));
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is a hack to control the height of the stacked panel.
        /// </summary>
        public double TaxListHeight => 46 * ((IsSubtotalRequired ? 0.9 : 0) + Taxes.Count + (IsNzlStripe ? 0.9 : 0));

        public Command PayNowCommand
        {
            get
            {
                // The demo store check comes first and ignores case, so it overrides either
                // provider. Otherwise Stripe is used when IsStripe is true, else POLi. A new
                // Command is built on each read, which is why Store and SelectIndex raise
                // PayNowCommand.
                if (Store.Vendor.Vendor.Equals("My Demo Store", StringComparison.OrdinalIgnoreCase))
                {
                    return new Command(async () =>
                    {
                        await CurrentPage.DisplayAlert("Well Done!", "Awesome, you've passed. We can't let you make a payment from our demo store but you're now ready to use a real one!", "OK");

                        await CoreMethods.PopToRoot(true);
                    });
                }

                if (IsStripe)
                {
                    return new Command(async () => await CoreMethods.PushPageModel<StripePageModel>(Store, true, true));
                }

                return new Command(async () => await CoreMethods.PushPageModel<PoliPageModel>(Store, true, true));
            }         
        }
    }
}
