// Part of the stand-in server: the data file's stalls, vendors and products that the stand-ins for the app's API and POLi serve from.
using System.Text.Json;

namespace PelveBex.StubServer
{
    /// <summary>
    /// The contents of stalls.json: the app's client credentials at the identity server, and the stalls.
    /// </summary>
    public sealed record Catalogue(ClientCredentials Client, List<Stall> Stalls)
    {
        /// <summary>Reads the data file at <paramref name="path"/>.</summary>
        public static Catalogue Load(string path)
        {
            using FileStream stream = File.OpenRead(path);
            return JsonSerializer.Deserialize<Catalogue>(stream, StubServer.Json) ?? throw new InvalidDataException($"{path} is empty.");
        }

        /// <summary>The stall with that id, or null.</summary>
        public Stall? FindStall(Guid id)
        {
            return Stalls.FirstOrDefault(stall => stall.Id == id);
        }
    }

    /// <summary>A client id and secret, as sent in a Basic Authorization header.</summary>
    public sealed record ClientCredentials(string Id, string Secret);

    /// <summary>
    /// A stall, shaped like the app's StoreProductModel plus the shortcode that search results and product
    /// addresses name it by.
    /// </summary>
    public sealed record Stall(
        Guid Id,
        string Name,
        string Shortcode,
        string? Description,
        string? LocationAddress,
        decimal? LocationLat,
        decimal? LocationLong,
        string? PlaceId,
        bool IsUnpublished,
        Guid VendorId,
        StallVendor Vendor,
        List<StallProduct> Products);

    /// <summary>
    /// A vendor, shaped like the app's VendorModel: StripeApiKey is its connected account id (acct_...), and
    /// the POLi codes are null for a vendor that takes no POLi payments.
    /// </summary>
    public sealed record StallVendor(
        string Vendor,
        string? Description,
        string? CountryCode,
        string? GstNumber,
        string? Website,
        string? ContactName,
        string? ContactPhone,
        string? ContactMobile,
        string? ContactEmail,
        bool StripeVendorAbsorbsSurcharge,
        string? StripeApiKey,
        string? PoliMerchantCode,
        string? PoliAuthenticationCode,
        List<TaxRate> TaxRates);

    /// <summary>A vendor's tax rate, which products name by id; Rate is a fraction, e.g. 0.15.</summary>
    public sealed record TaxRate(Guid Id, string Code, string? Description, decimal Rate);

    /// <summary>
    /// A product of a stall, shaped like the app's ProductModel plus the slug its address names it by; Price is
    /// tax-inclusive and VendorTaxRateId is null for an untaxed product.
    /// </summary>
    public sealed record StallProduct(
        Guid Id,
        string Product,
        string Slug,
        string? Description,
        Guid? ImageId,
        decimal Price,
        int Stock,
        int Qty,
        bool? IsEnabled,
        Guid VendorId,
        Guid? VendorTaxRateId);
}
