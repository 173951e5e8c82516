/*
 * Shows one product together with a culture passed in by the caller. Init unpacks a product and
 * culture pair, publishes both as bindable properties, and copies the culture into the page's
 * "culture" resource. HasDescription follows the product's description and is refreshed whenever
 * the product changes.
 */
using System;
using System.Globalization;
using PelveBex.Helpers;
using PelveBex.Internationalisation;
using PelveBex.Models;
using Xamarin.Forms;

namespace PelveBex.PageModels
{
    public class ProductDetailPageModel : AppStateAwareBasePageModel
    {
        private readonly IInternationalisationReference _i18n;

        ProductModel _product;
        CultureInfo _cultureInfo;

        public ProductDetailPageModel(IInternationalisationReference i18n, ISettings settings) : base(settings)
        {
            _i18n = i18n;
        }

        public ProductModel Product
        {
            get => _product;
            private set
            {
                if (Equals(_product, value))
                {
                    return;
                }

                _product = value;
                // HasDescription is derived from Product, so it is announced as changed too.
                RaisePropertyChanged(nameof(HasDescription));
                RaisePropertyChanged();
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
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// False when the description is null, empty or only whitespace.
        /// </summary>
        public bool HasDescription => !string.IsNullOrWhiteSpace(Product.Description);

        public override void Init(object initData)
        {
            // initData must be a Tuple<ProductModel, CultureInfo>, or the cast throws; the tuple
            // is then split into its two parts.
            var (product, cultureInfo) = (Tuple<ProductModel, CultureInfo>)initData;
            Product = product;
            // The page's resources must hold a Culture object under the "culture" key, or the cast
            // throws; this line needs CurrentPage to be set already.
            CultureInfo = cultureInfo;
            ((Culture)CurrentPage.Resources["culture"]).CultureInfo = CultureInfo;
        }
    }
}
