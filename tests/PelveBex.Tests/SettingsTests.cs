/*
 * Checks that Settings keeps the account for each user name in the app data folder, so a new
 * instance reads back what an earlier one wrote. It also checks that the first-run flag is used up
 * only when asked. The constructor points the data folder at a new empty directory before each
 * test, and the assembly runs its tests one at a time.
 */
using System;
using System.IO;
using PelveBex.Helpers;
using Xunit;

namespace PelveBex.Tests
{
    public class SettingsTests
    {
        public SettingsTests()
        {
            Session.UseCleanDataFolder();
        }

        [Fact]
        public void AccountIsKeptPerUsernameAcrossNewInstances()
        {
            var settings = new Settings { Username = "ann@example.com" };
            // A bearer set before any password is not kept.
            settings.Bearer = "ignored";
            Assert.Null(settings.Bearer);

            settings.Password = "Tuatara#2024";
            settings.Bearer = "bearer";
            settings.CustomerId = "cus_1";
            settings.CardNumberSuffix = "4242";
            settings.Expiry = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);

            // A fresh instance reads everything back, including the expiry with its UTC kind.
            var restarted = new Settings();
            Assert.Equal(("ann@example.com", "Tuatara#2024", "bearer", "cus_1", "4242"),
                (restarted.Username, restarted.Password, restarted.Bearer, restarted.CustomerId, restarted.CardNumberSuffix));
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc), restarted.Expiry);

            // Switching the user name leaves ann's account and bearer intact, while bob has no
            // account and so no password.
            restarted.Username = "bob@example.com";
            Assert.Null(restarted.Password);
            Assert.Null(AccountManager.GetAccount("bob@example.com"));
            Assert.Equal("bearer", AccountManager.GetBearer(AccountManager.GetAccount("ann@example.com")));
        }

        [Fact]
        public void FirstRunIsConsumedOnlyWhenAskedTo()
        {
            var settings = new Settings();
            // Passing false checks the flag without using it up. The default call uses it up, and
            // a new instance then sees false.
            Assert.True(settings.IsFirstRun(false));
            Assert.True(settings.IsFirstRun());
            Assert.False(new Settings().IsFirstRun());
        }
    }
}
