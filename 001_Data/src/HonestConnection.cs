namespace Data
{
    using Models;
    using SQLite;

    public class HonestConnection : SQLiteAsyncConnection
    {
        /// <summary>
        /// Dates are stored as ticks; the table creation below is started but not awaited.
        /// </summary>
        public HonestConnection(string databasePath):base(databasePath, storeDateTimeAsTicks: true)
        {
            this.CreateTablesAsync(CreateFlags.None, typeof(Favourite));
        }
    }
}
