using System;
using System.Collections.Generic;

namespace PelveBex.Models
{
    /// <summary>
    /// A stall as the API gives it: its place, its vendor and the products it sells.
    /// </summary>
    public class StoreProductModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string LocationAddress { get; set; }
        public decimal? LocationLat { get; set; }
        public decimal? LocationLong { get; set; }
        public string PlaceId { get; set; }
        public bool IsUnpublished { get; set; }
        public Guid VendorId { get; set; }
        public VendorModel Vendor { get; set; }
        public List<ProductModel> Products { get; set; }
    }
}
