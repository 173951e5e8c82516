/*
 * Drives the app through checkout against the shared stub server. Each test registers a fresh
 * user, scans a stall's QR link, adds products and pays, then checks the rendered screen, the
 * printed alerts and the server's request log. Checkout and PayAtNzStore build on each other, and
 * CardPage fills in the card form that the card provider leads to. The log checks rely on the
 * server printing one line for each request, with the outcome its handler recorded.
 */
using PelveBex.Helpers;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Joining the app collection makes every test here share one Server. The log these tests read
    /// therefore also holds the requests of earlier tests.
    /// </summary>
    [Collection("app")]
    public class CheckoutTests
    {
        private readonly Server _server;
        private readonly Session _session;

        public CheckoutTests(Server server)
        {
            _server = server;
            _session = new Session(server);
            // Session gives each test a new data folder and a newly registered user, so data saved
            // in the app folder by another test does not carry over.
            _session.StartSignedIn();
        }

        /// <summary>
        /// Opens the store, adds one of each product named and opens the payment summary.
        /// </summary>
        private string Checkout(string store, params string[] products)
        {
            _session.Tap("button Scan");
            _session.Do($"scan {store}");
            foreach (var product in products)
                _session.Tap("button +", product);
            return _session.Tap("button Pay");
        }

        /// <summary>
        /// Opens the New Zealand stall's checkout for one product and pays by the provider: 0 POLi,
        /// 1 card.
        /// </summary>
        private string PayAtNzStore(int provider, string product)
        {
            Checkout(Session.NzStore, product);
            // Number finds the element number of the Pay by picker. The picked index chooses the
            // provider.
            _session.Do($"pick {_session.Number("picker 'Pay by'")} {provider}");
            return _session.Tap("button Pay now");
        }

        private string CardPage(string card)
        {
            _session.Type("Card number", card);
            _session.Type("Name on card", "Ann Smith");
            // The month and year are picked by their index in each picker, not by value.
            _session.Do($"pick {_session.Number("picker 'Expiry month'")} 3");
            _session.Do($"pick {_session.Number("picker 'Expiry year'")} 2");
            return _session.Type("CVC", "123");
        }

        [Fact]
        public void NewZealandSummaryShowsGstAndTheCardSurchargeOnlyForCards()
        {
            var screen = Checkout(Session.NzStore, "Braeburn", "Free Range Eggs");
            // (?s) lets .* cross the lines between the two summary lines. $4.50 + $7.50 gives the
            // $12.00 total checked below.
            Assert.Matches("(?s)1 x\\s+Braeburn Apples 1kg\\s+\\$4\\.50.*1 x\\s+Free Range Eggs \\(dozen\\)\\s+\\$7\\.50", screen);
            // GST is included in the prices: 4.50 × 0.15 / 1.15 ≈ 0.587. So the $0.59 matches the
            // apples line alone carrying the 15% rate.
            Assert.Matches("Inc GST @ 15.00%\\s+\\$0.59", screen);

            screen = _session.Do($"pick {_session.Number("picker 'Pay by'")} 1");
            // Picking the card (index 1) adds the surcharge on top: 12.00 + 0.67 = 12.67.
            Assert.Matches("Card surcharge\\s+\\$0.67", screen);
            Assert.Contains("Total $12.67 NZD", screen);

            screen = _session.Do($"pick {_session.Number("picker 'Pay by'")} 0");
            Assert.DoesNotContain("Card surcharge", screen);
            Assert.Contains("Total $12.00 NZD", screen);
            // A fresh Settings instance reads back the last provider picked, POLi (0), so the
            // choice is persisted.
            Assert.Equal(0, new Settings().MostRecentProvider);
        }

        [Fact]
        public void OutsideNewZealandThereIsNoChoiceAndNoSurcharge()
        {
            var screen = Checkout(Session.GbStore, "Beeswax", "Smokeless", "Wildflower");
            // The Pay by picker is absent, so the provider cannot be chosen outside New Zealand.
            Assert.DoesNotContain("picker 'Pay by'", screen);
            Assert.DoesNotContain("Card surcharge", screen);
            Assert.Matches("Inc VAT @ 20.00%\\s+£1.17", screen);
            Assert.Matches("Inc VAT5 @ 5.00%\\s+£0.50", screen);
            Assert.Contains("Total £24.00 GBP", screen);

            // With no choice to make, Pay now goes straight to the card page for the same £24.00,
            // with no surcharge.
            screen = _session.Tap("button Pay now");
            Assert.Contains("=== StripePage", screen);
            Assert.Contains("£24.00 GBP", screen);
        }

        [Fact]
        public void DemoStoreCongratulatesAndGoesHome()
        {
            Checkout(Session.DemoStore, "Demo Tote Bag");
            var screen = _session.Tap("button Pay now");

            // Alerts are printed to Output rather than to the screen, so the congratulation is
            // checked there.
            Assert.Contains("! Well Done!: Awesome, you've passed.", _session.Output);
            Assert.Contains("=== PelveBexPage", screen);
        }

        [Fact]
        public void PoliSuccessRecordsTheStatusWithTheTokenAndGoesHome()
        {
            var screen = PayAtNzStore(0, "Manuka Honey");
            // POLi opens in a web view whose address carries a token from the stub.
            Assert.Contains("web view: https://txn.apac.paywithpoli.com/?token=", screen);

            // Simulates the web view navigating to the vendor's success address, from which the
            // app takes the token.
            screen = _session.Do("web https://www.vendor-portal.example/Success?token=tok-42");

            Assert.Contains("! Success: Your payment of $12.00 to Hillside Orchard was successful.", _session.Output);
            Assert.Contains("=== PelveBexPage", screen);
            // \1 ties the Success line to the same 12-digit reference as the Initiated line just
            // above it. Carriage returns are removed so that \n and [^\n] line up on every
            // platform.
            Assert.Matches("Initiated ref=(\\d{12})[^\\n]*\\n[^\\n]*Success ref=\\1 detail=tok-42", _server.Log.Replace("\r", ""));
        }

        [Fact]
        public void PoliCancellationAndFailureLeaveThePaymentAndTheSecurityLinkOpensTheBrowser()
        {
            PayAtNzStore(0, "Pear Chutney");

            // The security link is handed to the browser, and the app stays on the POLi page.
            var screen = _session.Do("web http://www.polipayments.com/security");
            Assert.Contains("> browser: http://www.polipayments.com/security", _session.Output);
            Assert.Contains("=== PoliPage", screen);

            Assert.Contains("=== PaymentPage", _session.Do("web https://www.vendor-portal.example/Cancellation"));
            // Cancelling returns to the payment page, so Pay now is tapped again to reach Failure.
            _session.Tap("button Pay now");
            Assert.Contains("=== PaymentPage", _session.Do("web https://www.vendor-portal.example/Failure"));
            // Cancelled must come before Failed, with any number of lines between them.
            Assert.Matches("INV-\\d+ Cancelled[^\\n]*\\n(.*\\n)*.*INV-\\d+ Failed", _server.Log.Replace("\r", ""));
        }

        [Fact]
        public void CardPaymentIsChargedInTheVendorsCurrencyAndADeclineCanBeRetried()
        {
            PayAtNzStore(1, "Manuka Honey");

            // The test expects this card number to be declined by the stub.
            var screen = CardPage("4000000000000002");
            screen = _session.Tap("button Confirm");
            Assert.Contains("! Payment fail: Your card was declined.", _session.Output);
            // Matching the newline after "button Confirm" shows it has no "(disabled)" suffix, so
            // the payment can be retried.
            Assert.Contains("button Confirm\n", screen.Replace("\r", ""));

            // Only the number is retyped; the name, expiry and CVC stay filled in.
            _session.Type("Card number", "4242424242424242");
            screen = _session.Tap("button Confirm");
            Assert.Contains("! Success: Your payment of $12.67 NZD to Hillside Orchard was successful.", _session.Output);
            Assert.Contains("=== PelveBexPage", screen);
            // The charge is logged in cents of the vendor's currency (12.67 NZD becomes 1267 nzd)
            // and against a connected account.
            Assert.Matches("POST /v1/charges -> 200 ch_\\w+ 1267 nzd acct_", _server.Log);
        }

        [Fact]
        public void ASavedCardPaysAgainUntilSettingsRemovesIt()
        {
            PayAtNzStore(1, "Pear Chutney");
            CardPage("5555555555554444");
            // Toggles the switch below the CVC line. After Confirm, Settings holds only the card's
            // last four digits.
            _session.Do($"toggle {_session.Number("switch", "CVC")}");
            _session.Tap("button Confirm");
            Assert.Equal("4444", new Settings().CardNumberSuffix);

            var screen = PayAtNzStore(1, "Braeburn");
            Assert.Contains("Use my saved card ending 4444", screen);
            Assert.Contains("button Confirm\n", screen.Replace("\r", ""));
            _session.Tap("button Confirm");
            // The saved card is charged through a token issued for the stored customer.
            Assert.Matches("POST /v1/tokens -> 200 tok_\\w+ \\w+ 4444 for cus_", _server.Log);

            _session.Tap("toolbar Settings");
            Assert.Contains("Card number ending 4444", _session.Screen);
            // Removing the card clears it, and the Settings page then shows No saved card.
            Assert.Contains("No saved card", _session.Tap("button Remove card"));
            Assert.Contains("> alert: Card Removed: Your card has been removed.", _session.Output);
        }

        [Fact]
        public void CardRulesEnableConfirmAndCancelRecordsTheCancellation()
        {
            PayAtNzStore(1, "Braeburn");
            // A 13-digit number starting with 1 fails the card rules, so Confirm stays disabled.
            Assert.Contains("button Confirm (disabled)", CardPage("1234567890123"));

            // Accepted: 13 digits starting with 4, 16 starting with 51 or 2221, and 15 starting
            // with 37.
            foreach (var valid in new[] { "4111111111111", "5105105105105100", "2221000000000009", "378282246310005" })
                Assert.DoesNotContain("button Confirm (disabled)", _session.Type("Card number", valid));
            // Rejected: 16 digits starting with 6011, 12 starting with 4, 16 starting with 37, and
            // 16 starting with 2721. Prefix and length are judged together.
            foreach (var invalid in new[] { "6011111111111117", "411111111111", "3782822463100051", "2721000000000000" })
                Assert.Contains("button Confirm (disabled)", _session.Type("Card number", invalid));

            _session.Type("Card number", "4242424242424242");
            // With the card number valid, a 2-digit CVC keeps Confirm disabled and a 4-digit one
            // enables it. CardPage's 3-digit CVC is accepted too.
            Assert.Contains("button Confirm (disabled)", _session.Type("CVC", "12"));
            Assert.DoesNotContain("button Confirm (disabled)", _session.Type("CVC", "1234"));

            // The info button opens another page, and Back returns to the card page.
            _session.Tap("image button info.png");
            Assert.Contains("=== StripePage", _session.Tap("button Back"));

            Assert.Contains("=== PaymentPage", _session.Tap("button Cancel"));
            // Cancel on the card page also records the invoice as Cancelled on the server.
            Assert.Matches("INV-\\d+ Cancelled", _server.Log);
        }
    }
}
