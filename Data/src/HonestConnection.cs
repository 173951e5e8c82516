namespace Data
{
    using Models;
    using SQLite;

    public class HonestConnection : SQLiteAsyncConnection
    {
        /// <summary>
        /// Dates are stored as ticks; the table exists once the constructor returns.
        /// </summary>
        public HonestConnection(string databasePath):base(databasePath, storeDateTimeAsTicks: true)
        {
            this.CreateTablesAsync(CreateFlags.None, typeof(Favourite)).GetAwaiter().GetResult();
        }
    }
}
