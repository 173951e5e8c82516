namespace PelveBex.Models
{
    /// <summary>
    /// A product of a stall found by search, with that stall's details.
    /// </summary>
    public class SearchProductModel : ProductModel
    {
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string DistanceUnit { get; set; }
        public decimal? DistanceValue { get; set; }
        public string StoreAddress { get; set; }
        public string StoreName { get; set; }
        public string StoreShortCode { get; set; }
        public string StorePhoneNumber { get; set; }
        public string Email { get; set; }
    }
}
