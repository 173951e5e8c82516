namespace PelveBex.Models
{
    /// <summary>
    /// A product that matched a search, with the stall (location) that sells it.
    /// </summary>
    public class SearchResultModel
    {
        public string ProductName { get; set; }
        public string ProductSlug { get; set; }
        public string LocationName { get; set; }
        public string LocationShortcode { get; set; }
        public string Address { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public string DistanceUnit { get; set; }
        public decimal? DistanceValue { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
    }
}
