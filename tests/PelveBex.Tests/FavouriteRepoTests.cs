/*
 * Exercises FavouriteRepo on a real SQLite file: create, read, update and delete by id, the
 * exceptions for missing ids, and failure at construction when the file cannot be made. xUnit
 * builds a new instance for each test, so each test gets its own database file named by a new
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Data;
using Data.Models;
using Xunit;

namespace PelveBex.Tests
{
    public class FavouriteRepoTests
    {
        private readonly FavouriteRepo _repo;

        public FavouriteRepoTests()
        {
            _repo = new FavouriteRepo(new HonestConnection(Path.Combine(Path.GetTempPath(), $"favourites-{Guid.NewGuid():N}.db3")));
        }

        [Fact]
        public async Task KeepsFavouritesUnderTheirIdUntilDeleted()
        {
            var storeId = Guid.NewGuid();
            await _repo.CreateAsync(new Favourite { Id = storeId, StoreName = "Orchard", VendorName = "Hillside", LocationLat = -36.85m });
            // This favourite is created without an Id; the check below shows the repo gives it a
            // non-empty one.
            await _repo.CreateAsync(new Favourite { StoreName = "Other" });

            var saved = await _repo.GetAsync(storeId);
            Assert.Equal("Orchard", saved.StoreName);
            // The decimal coordinate comes back unchanged.
            Assert.Equal(-36.85m, saved.LocationLat);
            Assert.Equal(2, (await _repo.GetAllAsync()).Count());
            Assert.DoesNotContain(await _repo.GetAllAsync(), f => f.Id == Guid.Empty);

            saved.StoreName = "Orchard Stall";
            await _repo.UpdateAsync(saved);
            // GetOrDefaultAsync reads the row as updated.
            Assert.Equal("Orchard Stall", (await _repo.GetOrDefaultAsync(storeId)).StoreName);

            await _repo.DeleteAsync(storeId);
            // After a delete, GetOrDefaultAsync gives null, while GetAsync would throw.
            Assert.Null(await _repo.GetOrDefaultAsync(storeId));
            Assert.Single(await _repo.GetAllAsync());
        }

        [Fact]
        public void ADatabaseThatCannotBeCreatedFailsAtOnce()
        {
            var folder = Path.Combine(Path.GetTempPath(), $"missing-{Guid.NewGuid():N}");
            // The folder is never created, so the constructor itself throws, before any query
            // runs.
            Assert.Throws<SQLite.SQLiteException>(() => new HonestConnection(Path.Combine(folder, "favourites.db3")));
        }

        [Fact]
        public async Task MissingIdThrowsOnGetDeleteAndUpdate()
        {
            await Assert.ThrowsAsync<KeyNotFoundException>(() => _repo.GetAsync(Guid.NewGuid()));
            await Assert.ThrowsAsync<KeyNotFoundException>(() => _repo.DeleteAsync(Guid.NewGuid()));
            await Assert.ThrowsAsync<KeyNotFoundException>(() => _repo.UpdateAsync(new Favourite { Id = Guid.NewGuid() }));
        }
    }
}
