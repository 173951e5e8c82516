/*
 * Checks how Payment turns a stall's products into line items, per-rate tax totals and a total,
 * with prices that already include tax. Store builds a British vendor with a 20% and a 5% rate and
 * four products, one without a rate, so each test only sets quantities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelveBex.Helpers;
using PelveBex.Models;
using Xunit;

namespace PelveBex.Tests
{
    public class PaymentTests
    {
        /// <summary>
        /// These shared ids link each product to its rate through VendorTaxRateId.
        /// </summary>
        private static readonly Guid Vat = Guid.NewGuid();
        private static readonly Guid Reduced = Guid.NewGuid();

        /// <summary>
        /// A British stall with a standard and a reduced VAT rate, and one product that has none.
        /// </summary>
        public static StoreProductModel Store(int tea, int jam, int bread, int cake = 0) => new StoreProductModel
        {
            Vendor = new VendorModel
            {
                CountryCode = "GBR",
                TaxRates = new List<VendorTaxRateModel>
                {
                    new VendorTaxRateModel { Id = Vat, Code = "VAT", Description = "Value Added Tax", Rate = 0.20m },
                    new VendorTaxRateModel { Id = Reduced, Code = "VAT5", Description = "Reduced rate", Rate = 0.05m }
                }
            },
            Products = new List<ProductModel>
            {
                new ProductModel { Product = "Tea", Price = 6.00m, Qty = tea, VendorTaxRateId = Vat },
                new ProductModel { Product = "Jam", Price = 4.99m, Qty = jam, VendorTaxRateId = Vat },
                new ProductModel { Product = "Bread", Price = 2.10m, Qty = bread, VendorTaxRateId = Reduced },
                new ProductModel { Product = "Cake", Price = 3.00m, Qty = cake }
            }
        };

        [Fact]
        public void LinesTaxesAndTotalOfAStoreWithTwoTaxCodes()
        {
            var payment = new Payment(Store(tea: 2, jam: 1, bread: 3, cake: 1));

            Assert.Equal(new[] { "Tea", "Jam", "Bread", "Cake" }, payment.LineItems.Select(li => li.Product));
            var tea = payment.LineItems[0];
            // 2 × 6.00 = 12.00, and the included tax is 12.00 × 0.20 / 1.20 = 2.00.
            Assert.Equal((12.00m, "VAT", 0.20m, 2.00m), (tea.LineTotal, tea.TaxCode, tea.TaxRate, tea.TaxAmount));
            // 4.99 × 0.20 / 1.20 = 0.8317, which rounds to 0.83.
            Assert.Equal(0.83m, payment.LineItems[1].TaxAmount);
            // 3 × 2.10 = 6.30, and 6.30 × 0.05 / 1.05 = 0.30.
            Assert.Equal((6.30m, 0.30m), (payment.LineItems[2].LineTotal, payment.LineItems[2].TaxAmount));
            // A product without a rate gets a null code and no tax.
            Assert.Equal((null, 0m), (payment.LineItems[3].TaxCode, payment.LineItems[3].TaxAmount));

            // Taxes are totalled per rate, in the order of the vendor's rates: VAT is 2.00 + 0.83
            // = 2.83.
            Assert.Equal(new[] { ("VAT", "Value Added Tax", 0.20m, 2.83m), ("VAT5", "Reduced rate", 0.05m, 0.30m) },
                payment.Taxes.Select(t => (t.Code, t.Description, t.Rate, t.Total)));
            // 12.00 + 4.99 + 6.30 + 3.00 = 26.29. Tax adds nothing on top because it is already
            // included.
            Assert.Equal(26.29m, payment.Total);
        }

        [Fact]
        public void ProductsWithoutQuantityAreLeftOut()
        {
            // A zero quantity drops the line, and a rate with no lines drops out of Taxes.
            var payment = new Payment(Store(tea: 0, jam: 0, bread: 1));

            Assert.Equal("Bread", Assert.Single(payment.LineItems).Product);
            Assert.Equal("VAT5", Assert.Single(payment.Taxes).Code);
            Assert.Equal(2.10m, payment.Total);
        }
    }
}
