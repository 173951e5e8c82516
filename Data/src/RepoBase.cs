/*
 * Implements create, read, update, delete and list operations over one sqlite-net table per entity
 * type, all through the connection passed to the constructor. GetAsync is the shared existence
 * check: DeleteAsync and UpdateAsync call it first, so a missing id surfaces as
 * KeyNotFoundException.
 */
namespace Data
{
    using SQLite;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Repository Base
    /// </summary>
    public abstract class RepoBase<T, PKType> : IRepoBase<T, PKType>
        where T : IDto<PKType>, new()
        where PKType : struct
    {
        protected SQLiteAsyncConnection Con { get; private set; }

        protected RepoBase(SQLiteAsyncConnection con)
        {
            this.Con = con;
        }

        public async virtual Task<T> CreateAsync(T entity)
        {
            await this.Con.InsertAsync(entity);
            return entity;
        }

        public async virtual Task DeleteAsync(PKType id)
        {
            var entity = await this.GetAsync(id);
            await this.Con.DeleteAsync(entity);
        }

        public async virtual Task<T> GetAsync(PKType id)
        {
            var entity = await this.Con.FindAsync<T>(id);

            // FindAsync yields null for a missing row, which equals default(T) for class entities.
            if (EqualityComparer<T>.Default.Equals(entity, default(T)))
            {
                throw new KeyNotFoundException();
            }

            return entity;
        }

        public async virtual Task<T> GetOrDefaultAsync(PKType id)
        {
            var entity = await this.Con.FindAsync<T>(id);
            return entity;
        }

        public async virtual Task<T> UpdateAsync(T entity)
        {
            await this.GetAsync(entity.Id);

            // If zero rows change, default is returned instead of the entity.
            return await this.Con.UpdateAsync(entity) > 0 ? entity : default(T);
        }

        /// <summary>
        /// Materialises the whole table into a list.
        /// </summary>
        public async Task<IEnumerable<T>> GetAllAsync() => await this.Con.Table<T>().ToListAsync();
    }
}
