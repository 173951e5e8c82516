/*
 * Maps one row of the Favourites table, holding store, vendor, location and contact details keyed
 * by Guid.
 */
namespace Data.Models
{
    using SQLite;
    using System;

    [Table("Favourites")]
    public class Favourite : IDto<Guid>
    {
        /// <summary>
        /// Key that the repository's FindAsync lookups search by.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        public Guid Id { get; set; }

        /// <summary>
        /// MaxLength only sets the declared column size; SQLite does not reject longer strings.
        /// </summary>
        [MaxLength(128)]
        public string StoreName { get; set; }

        public Guid VendorId { get; set; }

        [MaxLength(128)]
        public string VendorName { get; set; }

        [MaxLength(4096)]
        public string Description { get; set; }

        [MaxLength(512)]
        public string LocationAddress { get; set; }

        /// <summary>
        /// Coordinates are nullable so a favourite can lack a position.
        /// </summary>
        public decimal? LocationLat { get; set; }

        public decimal? LocationLong { get; set; }

        [MaxLength(512)]
        public string PlaceId { get; set; }

        [MaxLength(64)]
        public string ContactName { get; set; }

        [MaxLength(16)]
        public string ContactPhone { get; set; }

        [MaxLength(16)]
        public string ContactMobile { get; set; }

        [MaxLength(256)]
        public string ContactEmail { get; set; }

        [MaxLength(256)]
        public string Website { get; set; }
    }
}
