using PelveBex.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelveBex.Helpers
{
    /// <summary>
    /// The amounts of an order at a store: a line per product with a quantity, and the tax each
    /// tax code holds. Prices include tax, so a line's tax is its total * rate / (1 + rate).
    /// </summary>
    public class Payment : IPayment
    {
        public Payment(StoreProductModel store)
        {
            var taxRates = store.Vendor.TaxRates ?? new List<VendorTaxRateModel>();

            LineItems = (store.Products ?? new List<ProductModel>())
                .Where(p => p.Qty > 0)
                .Select(p =>
                {
                    // A product that names no tax rate of its vendor carries no tax.
                    var taxRate = taxRates.FirstOrDefault(t => t.Id == p.VendorTaxRateId);
                    var lineTotal = p.Qty * p.Price;
                    var rate = taxRate?.Rate ?? 0M;

                    return (ILineItem)new LineItem
                    {
                        Product = p.Product,
                        UnitPrice = p.Price,
                        Qty = p.Qty,
                        TaxCode = taxRate?.Code,
                        TaxRate = rate,
                        TaxAmount = Math.Round(lineTotal * rate / (1 + rate), 2),
                        LineTotal = lineTotal
                    };
                })
                .ToList();

            Taxes = LineItems
                .Where(li => !string.IsNullOrEmpty(li.TaxCode))
                .GroupBy(li => li.TaxCode)
                .Select(g => (ITax)new Tax
                {
                    Code = g.Key,
                    Description = taxRates.First(t => t.Code == g.Key).Description,
                    Rate = g.First().TaxRate,
                    Total = g.Sum(li => li.TaxAmount)
                })
                .ToList();

            Total = LineItems.Sum(li => li.LineTotal);
        }

        public decimal Total { get; }

        public IList<ILineItem> LineItems { get; }

        public IList<ITax> Taxes { get; }
    }
}
