/*
 * Binds the generic SQLite repository to Favourite rows keyed by Guid, adding no behaviour of its
 * own.
 */
namespace Data
{
    using Models;
    using SQLite;

    /// <summary>
    /// Repository for favourites
    /// </summary>
    public class FavouriteRepo : RepoBase<Favourite, System.Guid>, IFavouriteRepo
    {
        public FavouriteRepo(SQLiteAsyncConnection con)
            :base(con)
        {
        }
    }
}
