// Part of the stand-in server: stands in for the app's API under /api/v1.0 (registration, stalls, search, invoices).
namespace PelveBex.StubServer
{
    /// <summary>
    /// The app's API: registers users, serves the stalls of the data file and keeps invoices in memory.
    /// </summary>
    public static class Api
    {
        /// <summary>
        /// Stands in for the app's own API under /api/v1.0 and serves everything from the catalogue
        /// and from memory. Each handler first asks Identity.Deny for a token: registration takes
        /// the client token, and every other route takes a user token. Stalls and products are
        /// found by id, or by shortcode and slug compared case-insensitively, and the search leaves
        /// out unpublished stalls. Invoices live only in the dictionary made in Map, under a lock,
        /// and are lost on restart. Each new invoice gets a fresh Id and a reference from the
        /// current count, so the first is INV-0001. A posted status must be one of StatusNames,
        /// compared case-insensitively, and is added to that invoice's list.
        /// </summary>
        private static readonly string[] StatusNames = { "Initiating", "Success", "Failed", "Cancelled", "Initiated", "Exception", "Error", "Completed" };

        /// <summary>Maps the /api/v1.0 routes.</summary>
        public static void Map(WebApplication app, Catalogue catalogue, Identity identity)
        {
            var invoices = new Dictionary<Guid, (Invoice Invoice, List<PaymentStatus> Statuses)>();
            RouteGroupBuilder api = app.MapGroup("/api/v1.0");

            api.MapPost("/users/register", async (HttpContext context) =>
            {
                if (identity.Deny(context, user: false) is IResult denied)
                {
                    return denied;
                }

                Registration? body = await StubServer.ReadJson<Registration>(context);
                if (string.IsNullOrWhiteSpace(body?.Email) || string.IsNullOrEmpty(body.Password))
                {
                    return StubServer.Answer(context, 400, new { message = "An email address and a password are required." }, "missing email or password");
                }

                if (!identity.TryRegister(body.FirstName ?? string.Empty, body.LastName ?? string.Empty, body.Email, body.Password))
                {
                    return StubServer.Answer(context, 400, new { message = "That email address is already registered." }, $"{body.Email} already registered");
                }

                return StubServer.Answer(context, 200, new { body.FirstName, body.LastName, body.Email }, $"registered {body.Email}");
            });

            api.MapGet("/store/{storeId:guid}", (HttpContext context, Guid storeId) =>
            {
                if (identity.Deny(context, user: true) is IResult denied)
                {
                    return denied;
                }

                Stall? stall = catalogue.FindStall(storeId);
                return stall is null
                    ? StubServer.Answer(context, 404, new { message = "No such store." }, $"no store {storeId}")
                    : StubServer.Answer(context, 200, stall, stall.Name + (stall.IsUnpublished ? " (unpublished)" : string.Empty));
            });

            api.MapGet("/store/searchPaged", (HttpContext context, string? searchTerm) =>
            {
                if (identity.Deny(context, user: true) is IResult denied)
                {
                    return denied;
                }

                string term = searchTerm?.Trim() ?? string.Empty;
                var results = catalogue.Stalls
                    .Where(stall => term.Length > 0 && !stall.IsUnpublished)
                    .SelectMany(stall => stall.Products
                        .Where(product => Contains(product.Product, term) || Contains(product.Description, term))
                        .Select(product => new
                        {
                            productName = product.Product,
                            productSlug = product.Slug,
                            locationName = stall.Name,
                            locationShortcode = stall.Shortcode,
                            address = stall.LocationAddress,
                            latitude = stall.LocationLat,
                            longitude = stall.LocationLong,
                            distanceUnit = (string?)null,
                            distanceValue = (decimal?)null,
                            phoneNumber = stall.Vendor.ContactPhone,
                            email = stall.Vendor.ContactEmail,
                        }))
                    .ToList();
                return StubServer.Answer(context, 200, new { data = results }, $"\"{term}\": {results.Count} found");
            });

            api.MapGet("/store/{locationShortcode}/product/{productSlug}", (HttpContext context, string locationShortcode, string productSlug) =>
            {
                if (identity.Deny(context, user: true) is IResult denied)
                {
                    return denied;
                }

                Stall? stall = catalogue.Stalls.FirstOrDefault(s => string.Equals(s.Shortcode, locationShortcode, StringComparison.OrdinalIgnoreCase));
                StallProduct? product = stall?.Products.FirstOrDefault(p => string.Equals(p.Slug, productSlug, StringComparison.OrdinalIgnoreCase));
                if (stall is null || product is null)
                {
                    return StubServer.Answer(context, 404, new { message = "No such product." }, $"no product {locationShortcode}/{productSlug}");
                }

                var body = new
                {
                    product.Id, product.Product, product.Description, product.Price, product.Stock, product.VendorId, product.VendorTaxRateId,
                    product.ImageId, product.IsEnabled, StoreName = stall.Name, StoreShortCode = stall.Shortcode, StoreAddress = stall.LocationAddress,
                    Latitude = stall.LocationLat, Longitude = stall.LocationLong, StorePhoneNumber = stall.Vendor.ContactPhone, Email = stall.Vendor.ContactEmail,
                };
                return StubServer.Answer(context, 200, body, $"{product.Product} at {stall.Name}");
            });

            api.MapPost("/invoice", async (HttpContext context) =>
            {
                if (identity.Deny(context, user: true) is IResult denied)
                {
                    return denied;
                }

                Invoice? invoice = await StubServer.ReadJson<Invoice>(context);
                Stall? stall = invoice is null ? null : catalogue.FindStall(invoice.StoreId);
                if (invoice is null || stall is null)
                {
                    return StubServer.Answer(context, 400, new { message = "Unknown store." }, $"unknown store {invoice?.StoreId}");
                }

                if (invoice.InvoiceLines is null || invoice.InvoiceLines.Count == 0)
                {
                    return StubServer.Answer(context, 400, new { message = "An invoice needs at least one line." }, "no invoice lines");
                }

                lock (invoices)
                {
                    invoice = invoice with { Id = Guid.NewGuid(), Reference = $"INV-{invoices.Count + 1:D4}" };
                    invoices[invoice.Id] = (invoice, new List<PaymentStatus>());
                }

                decimal total = invoice.InvoiceLines.Sum(line => line.Total);
                return StubServer.Answer(context, 200, invoice, $"{invoice.Reference} total={total:0.00} store={stall.Name}");
            });

            api.MapPost("/invoice/{invoiceId:guid}/status", async (HttpContext context, Guid invoiceId) =>
            {
                if (identity.Deny(context, user: true) is IResult denied)
                {
                    return denied;
                }

                (Invoice Invoice, List<PaymentStatus> Statuses) found;
                lock (invoices)
                {
                    if (!invoices.TryGetValue(invoiceId, out found))
                    {
                        return StubServer.Answer(context, 404, new { message = "No such invoice." }, $"no invoice {invoiceId}");
                    }
                }

                PaymentStatus? status = await StubServer.ReadJson<PaymentStatus>(context);
                if (status is null || !StatusNames.Contains(status.Status, StringComparer.OrdinalIgnoreCase))
                {
                    return StubServer.Answer(context, 400, new { message = "Unknown payment status." }, $"bad status {status?.Status}");
                }

                lock (invoices)
                {
                    found.Statuses.Add(status);
                }

                string detail = status.Detail is { Length: > 60 } ? status.Detail.Substring(0, 60) + "..." : status.Detail ?? string.Empty;
                return StubServer.Answer(context, 200, status, $"{found.Invoice.Reference} {status.Status} ref={status.Reference} detail={detail}");
            });
        }

        private static bool Contains(string? text, string term)
        {
            return text is not null && text.Contains(term, StringComparison.OrdinalIgnoreCase);
        }

        private sealed record Registration(string? FirstName, string? LastName, string? Email, string? Password);
    }

    /// <summary>An invoice, shaped like the app's InvoiceModel; the server sets Id and Reference.</summary>
    public sealed record Invoice(
        Guid Id,
        string? Reference,
        Guid VendorId,
        string? Vendor,
        Guid StoreId,
        string? Store,
        string? CountryCode,
        string? GstNumber,
        decimal Surcharge,
        string? PaymentProvider,
        string? PaymentProviderReference,
        List<InvoiceLine>? InvoiceLines);

    /// <summary>One line of an invoice, shaped like the app's InvoiceLineModel.</summary>
    public sealed record InvoiceLine(string? Item, int Qty, decimal UnitPrice, decimal Total, string? TaxCode, decimal TaxRate, decimal TaxAmount);

    /// <summary>A payment outcome posted against an invoice; Status is one of the app's PaymentStatusEnum names.</summary>
    public sealed record PaymentStatus(string? Status, string? Reference, string? Detail);
}
