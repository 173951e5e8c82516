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
            var connection = new HonestConnection(Path.Combine(Path.GetTempPath(), $"favourites-{Guid.NewGuid():N}.db3"));
            // The connection starts creating its table without waiting for it; the app's first use
            // comes long after, a test's at once.
            connection.CreateTableAsync<Favourite>().Wait();
            _repo = new FavouriteRepo(connection);
        }

        [Fact]
        public async Task KeepsFavouritesUnderTheirIdUntilDeleted()
        {
            var storeId = Guid.NewGuid();
            await _repo.CreateAsync(new Favourite { Id = storeId, StoreName = "Orchard", VendorName = "Hillside", LocationLat = -36.85m });
            await _repo.CreateAsync(new Favourite { StoreName = "Other" });

            var saved = await _repo.GetAsync(storeId);
            Assert.Equal("Orchard", saved.StoreName);
            Assert.Equal(-36.85m, saved.LocationLat);
            Assert.Equal(2, (await _repo.GetAllAsync()).Count());
            Assert.DoesNotContain(await _repo.GetAllAsync(), f => f.Id == Guid.Empty);

            saved.StoreName = "Orchard Stall";
            await _repo.UpdateAsync(saved);
            Assert.Equal("Orchard Stall", (await _repo.GetOrDefaultAsync(storeId)).StoreName);

            await _repo.DeleteAsync(storeId);
            Assert.Null(await _repo.GetOrDefaultAsync(storeId));
            Assert.Single(await _repo.GetAllAsync());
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
