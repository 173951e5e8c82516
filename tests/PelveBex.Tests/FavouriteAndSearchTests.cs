/*
 * Checks the favourites tab and product search through the app against the shared stub server,
 * each test signed in as a new user. The first test adds a stall from its page with the favourite
 * button, finds it on the favourites tab, opens its detail and a product, then removes it. The
 * second test searches the products of every stall and opens a match.
 */
using System.Threading;
using Xunit;

namespace PelveBex.Tests
{
    [Collection("app")]
    public class FavouriteAndSearchTests
    {
        private readonly Session _session;

        public FavouriteAndSearchTests(Server server)
        {
            _session = new Session(server);
            _session.StartSignedIn();
        }

        [Fact]
        public void AFavouriteStallIsListedAndOpensItsDetailWhereItCanBeRemoved()
        {
            var screen = _session.Do("tab 1");
            Assert.Contains("You have no favourites yet.", screen);
            Assert.Contains("=== PreviewPage", _session.Tap("toolbar Preview"));
            Assert.Contains("We appreciate your support", _session.Screen);
            _session.Do("back");

            _session.Do("tab 0");
            _session.Tap("button Scan");
            _session.Do($"scan {Session.NzStore}");
            _session.Tap("image button unfavourite.png");
            Thread.Sleep(3000);
            _session.Do("back");

            screen = _session.Do("tab 1");
            // "list of 1" proves there is exactly one favourite, shown with its vendor, stall name
            // and address.
            Assert.Matches("(?s)list of 1.*Hillside Orchard\\s+Hillside Orchard Stall\\s+214 Te Mata Road", screen);

            screen = _session.Select("Hillside Orchard Stall");
            Assert.Contains("=== FavouriteDetailPage: Hillside Orchard Stall", screen);
            Assert.Contains("image button favourite.png", screen);
            Assert.Contains("=== ProductDetailPage: Manuka Honey 500g", _session.Select("Manuka Honey"));
            _session.Do("back");

            Assert.Contains("Removed from favourites", _session.Tap("image button favourite.png"));
            // After removal the add button is disabled, so tapping it brings no "Added to
            // favourites" message.
            Assert.DoesNotContain("Added to favourites", _session.Tap("image button unfavourite.png (disabled)"));
            Thread.Sleep(3000);
            _session.Tap("image button expand.png");
            // Expanding the detail shows the phone line, and tapping it reports a dial to the
            // host.
            _session.Tap("Phone +64");
            Assert.Contains("> dial: +64 9 555 0101", _session.Output);

            // Going back shows the favourites list refreshed and now empty.
            Assert.Contains("You have no favourites yet.", _session.Do("back"));
        }

        [Fact]
        public void SearchListsMatchingProductsOfEveryStallAndOpensOne()
        {
            _session.Do("tab 2");
            _session.Type("Search products", "honey");
            // Marks the current length of Output so that Since returns only what this search
            // printed, including the loading text.
            var mark = _session.Output.Length;
            var screen = _session.Tap("search 'Search products'");
            Assert.Contains("> loading: Loading...", _session.Since(mark));
            // The two matches come from two different stalls, so the search covers every stall.
            Assert.Matches("(?s)list of 2.*Manuka Honey 500g\\s+Hillside Orchard Stall\\s+214 Te Mata Road.*Wildflower Honey 340g\\s+Borough Lane Deli", screen);

            screen = _session.Select("Wildflower Honey");
            Assert.Contains("=== ProductDetailPage: Wildflower Honey 340g", screen);
            Assert.Contains("$6.50", screen);

            _session.Do("back");
            _session.Type("Search products", "durian");
            // A term with no match gives an empty list.
            Assert.Contains("list of 0", _session.Tap("search 'Search products'"));
        }
    }
}
