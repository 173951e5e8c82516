/*
 * Keeps user settings in two places: the username, expiry, first-run flag and provider go in the
 * platform settings store, while the password, tokens, customer id and card suffix are read and
 * written through AccountManager against the account for the current Username. Changing Username
 * therefore switches which account every secure property reads. The Password setter is the only
 * path that creates an account, so Username and then Password must be set before Bearer, Refresh,
 * CustomerId or CardNumberSuffix will store anything.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;

namespace PelveBex.Helpers
{
    public class Settings : ISettings
    {
        static Plugin.Settings.Abstractions.ISettings AppSettings => CrossSettings.Current;

        const string _usernameKey = "username_key";
        const string _expiryKey = "expiry_key";
        const string _isFirstRunKey = "isFirstRun_key";
        /// <summary>
        /// Returned when no username has been saved yet.
        /// </summary>
        static readonly string _usernameDefault = "";
        const string _mostRecentProvider = "mostRecentProvider";

        public string Username
        {
            get => AppSettings.GetValueOrDefault(_usernameKey, _usernameDefault);
            set => AppSettings.AddOrUpdateValue(_usernameKey, value);
        }

        public string Password
        {
            get
            {
                var account = AccountManager.GetAccount(Username);
                return account == null ? null : AccountManager.GetPassword(account);
            }
            // Creates the account on first set; later sets only replace the password.
            set
            {
                var account = AccountManager.GetAccount(Username);
                if (account == null)
                    AccountManager.CreateAndSaveAccount(Username, value);
                else
                    AccountManager.SetPassword(account, value);
            }
        }

        public string Bearer
        {
            get
            {
                var account = AccountManager.GetAccount(Username);
                return account == null ? null : AccountManager.GetBearer(account);
            }
            // Writes are silently dropped while no account exists for Username; the same holds for
            // Refresh, CustomerId and CardNumberSuffix.
            set
            {
                var account = AccountManager.GetAccount(Username);
                if (account != null)
                    AccountManager.SetBearer(account, value);
            }
        }

        public string Refresh
        {
            get
            {
                var account = AccountManager.GetAccount(Username);
                return account == null ? null : AccountManager.GetRefresh(account);
            }
            set
            {
                var account = AccountManager.GetAccount(Username);
                if (account != null)
                    AccountManager.SetRefresh(account, value);
            }
        }

        public string CustomerId
        {
            get
            {
                var account = AccountManager.GetAccount(Username);
                return account == null ? null : AccountManager.GetCustomerId(account);
            }
            set
            {
                var account = AccountManager.GetAccount(Username);
                if (account != null)
                    AccountManager.SetCustomerId(account, value);
            }
        }

        public string CardNumberSuffix
        {
            get
            {
                var account = AccountManager.GetAccount(Username);
                return account == null ? null : AccountManager.GetCardNumberSuffix(account);
            }
            set
            {
                // Checked before the account lookup, so a five-character value throws even when no
                // account exists.
                if (value.Length > 4)
                    throw new ArgumentException("Card number suffix can be a maximum of 4 characters");
                var account = AccountManager.GetAccount(Username);
                if (account != null)
                    AccountManager.SetCardNumberSuffix(account, value);
            }
        }

        public DateTime Expiry
        {
            // Yields DateTime.MinValue until an expiry has been saved.
            get => AppSettings.GetValueOrDefault(_expiryKey, DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(_expiryKey, value);
        }

        /// <summary>
        /// Fixed value, never read from storage, so the setter-less contract cannot change it.
        /// </summary>
        public int Timeout => 20000;

        /// <summary>
        /// The stored flag defaults to true. The first call with update true returns true and
        /// stores false, so every later call returns false; calling with update false only peeks
        /// and keeps returning true until an updating call.
        /// </summary>
        public bool IsFirstRun(bool update = true)
        {
            var isFirstRun = AppSettings.GetValueOrDefault(_isFirstRunKey, true);

            if (isFirstRun && update)
                AppSettings.AddOrUpdateValue(_isFirstRunKey, false);

            return isFirstRun;
        }

        public int MostRecentProvider
        {
            // Defaults to 1 when nothing is stored.
            get => AppSettings.GetValueOrDefault(_mostRecentProvider, 1);
            set => AppSettings.AddOrUpdateValue(_mostRecentProvider, value);
        }
    }
}
