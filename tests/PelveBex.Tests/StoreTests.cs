/*
 * Exercises store pages opened by scanning codes or by app links, from a session that the
 * constructor signs in before every test. Tests check cart totals, vendor contact actions, the
 * favourite toggle and navigation back out. They often use Since(mark) to look only at new output,
 * and they strip carriage returns before matching line ends.
 */
using System.Threading;
using Xunit;

namespace PelveBex.Tests
{
    [Collection("app")]
    public class StoreTests
    {
        private readonly Session _session;

        public StoreTests(Server server)
        {
            _session = new Session(server);
            // xUnit constructs the class for each test, so every fact starts from a freshly
            // signed-in session.
            _session.StartSignedIn();
        }

        private string Scan(string text)
        {
            _session.Tap("button Scan");
            return _session.Do($"scan {text}");
        }

        [Fact]
        public void ScanOpensTheStoreItNamesAndExplainsEveryOtherCode()
        {
            Assert.Contains("! Quick Tip: On a different device", _session.Output);

            var mark = _session.Output.Length;
            Scan("https://www.example.com/hello");
            Scan("https://www.farmgatestall.example/store/00000000-0000-4000-8000-000000000000");
            Scan("https://www.roadstall.example/store/8c7d6e5f-4a3b-4c2d-8e1f-0a9b8c7d6e02");
            // The (?s) option lets the dots span lines, so the three scans must produce their
            // three messages in this order.
            Assert.Matches("(?s)! No match:.*! Slow down, tiger:.*! Not so fast:", _session.Since(mark));
            // Carriage returns are removed so the line-ending check holds whether the screen uses
            // \r\n or \n.
            Assert.Contains("button Scan\n", _session.Screen.Replace("\r", ""));

            var screen = Scan(Session.NzStore);
            Assert.Contains("=== StorePage: Hillside Orchard Stall", screen);
            Assert.Matches("(?s)Braeburn Apples 1kg\\s+\\$4\\.50.*Free Range Eggs.*Manuka Honey 500g.*Pear Chutney.*Sparkling", screen);
            Assert.Contains("! Quick Tip: To clear the number of items selected", _session.Since(mark));
        }

        [Fact]
        public void ProductsAddUpToThePayTotalAndOpenTheirDetail()
        {
            var screen = Scan(Session.NzStore);
            Assert.Contains("button Pay $0.00 NZD (disabled)", screen);

            _session.Tap("button +", "Manuka Honey");
            _session.Tap("button +", "Manuka Honey");
            screen = _session.Tap("button +", "Braeburn");
            // Braeburn is $4.50, and two Manuka Honey bring the total to $28.50, so each honey
            // adds $12.00; the trailing newline also rules out a (disabled) suffix.
            Assert.Contains("button Pay $28.50 NZD\n", screen.Replace("\r", ""));

            screen = _session.Menu("Manuka Honey", "Clear");
            // Clearing the honey drops both units at once: $28.50 - 2 × $12.00 = $4.50.
            Assert.Contains("button Pay $4.50 NZD\n", screen.Replace("\r", ""));
            Assert.Contains("button Pay $0.00 NZD (disabled)", _session.Menu("Braeburn", "Clear"));

            screen = _session.Select("Pear Chutney");
            Assert.Contains("=== ProductDetailPage: Pear Chutney 300g", screen);
            Assert.Contains("$5.80", screen);
            Assert.Contains("=== StorePage", _session.Do("back"));
        }

        [Fact]
        public void VendorDetailsOpenTheBrowserMapDialerAndEmail()
        {
            Scan(Session.NzStore);
            _session.Tap("image button expand.png");
            _session.Tap("www.hillsideorchard.example");
            _session.Tap("Te Mata Road");
            _session.Tap("Phone +64");
            _session.Tap("Mobile +64");
            var screen = _session.Tap("orders@hillsideorchard.example");

            Assert.Contains("image button collapse.png", screen);
            // The regex requires the browser, map, two dial and email actions in the same order as
            // the taps.
            Assert.Matches("(?s)> browser: http://www.hillsideorchard.example/.*> map: Hillside Orchard Stall at .*> dial: \\+64 9 555 0101.*> dial: \\+64 21 555 0102.*> email: to orders@hillsideorchard.example, subject Contact from My PelveBex", _session.Output);
        }

        [Fact]
        public void FavouriteToggleAddsTheStallAndRemovesItAgain()
        {
            Scan(Session.NzStore);
            Assert.Contains("Added to favourites", _session.Tap("image button unfavourite.png"));
            // Right after adding, the button is disabled, so this second tap must not remove the
            // stall.
            Assert.DoesNotContain("Removed from favourites", _session.Tap("image button favourite.png (disabled)"));
            // Waits for the button to become enabled again before the screen is redrawn with show.
            Thread.Sleep(3000);
            Assert.Contains("image button favourite.png", _session.Do("show"));

            Assert.Contains("Removed from favourites", _session.Tap("image button favourite.png"));
            Thread.Sleep(3000);
            Assert.Contains("image button unfavourite.png", _session.Do("show"));
        }

        [Fact]
        public void AStallInACountryTheAppDoesNotListOpensItsStorePaymentAndFavouritePages()
        {
            Assert.Contains("=== StorePage: Maple Hollow Sugar Shack", Scan(Session.CaStore));
            _session.Tap("image button unfavourite.png");
            Thread.Sleep(3000);
            _session.Tap("button +", "Maple Syrup");
            // \S* accepts any currency sign or code before 14.00.
            Assert.Matches(@"Total \S*14\.00", _session.Tap("button Pay"));
            Assert.Contains("=== StripePage: Card payment", _session.Tap("button Pay now"));

            _session.Tap("button Cancel");
            // Backs out of the payment and store pages; tab 1 is Favourites, where the stall added
            // above is expected to be listed.
            _session.Do("back");
            _session.Do("back");
            _session.Do("tab 1");
            Assert.Contains("=== FavouriteDetailPage: Maple Hollow Sugar Shack", _session.Select("Maple Hollow Sugar Shack"));
            Assert.DoesNotContain("! crash", _session.Output);
        }

        [Fact]
        public void AppLinkOpensTheStoreAndBackLeavesNoEmptyPage()
        {
            var screen = _session.Do($"link {Session.GbStore}");
            Assert.Contains("=== StorePage: Borough Lane Deli", screen);
            Assert.Contains("£6.50", screen);

            // Back from a store opened by a link is expected to land on the main page rather than
            // leave an empty page.
            Assert.Contains("=== PelveBexPage", _session.Do("back"));
            // A link to a different store address is expected to land on SettingsPage instead of a
            // store.
            Assert.Contains("=== SettingsPage", _session.Do("link https://www.farmgatestall.example/store/00000000-0000-4000-8000-000000000000"));
        }
    }
}
