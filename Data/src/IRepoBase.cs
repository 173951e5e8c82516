namespace Data
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Repository base
    /// </summary>
    public interface IRepoBase<T, PKType>
        where T : IDto<PKType>, new()
        where PKType : struct
    {
        /// <summary>
        /// Creates a new entity in the backing store
        /// </summary>
        Task<T> CreateAsync(T entity);

        /// <summary>
        /// Deletes an existing entity in the backing store by id
        /// </summary>
        Task DeleteAsync(PKType id);

        /// <summary>
        /// Gets an existing entity by id or throws exception if not found
        /// </summary>
        Task<T> GetAsync(PKType id);

        /// <summary>
        /// Gets an existing entity by id or returns default (null)
        /// </summary>
        Task<T> GetOrDefaultAsync(PKType id);

        /// <summary>
        /// Updates an existing entity in the backing store
        /// </summary>
        Task<T> UpdateAsync(T entity);

        /// <summary>
        /// Returns every stored row, loaded into a list at once; an empty table gives an empty
        /// list.
        /// </summary>
        Task<IEnumerable<T>> GetAllAsync();
    }
}
