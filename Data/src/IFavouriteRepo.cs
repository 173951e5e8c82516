namespace Data
{
    using Models;

    /// <summary>
    /// Repository for favourites, keyed by the store's id
    /// </summary>
    public interface IFavouriteRepo : IRepoBase<Favourite, System.Guid>
    {
    }
}
