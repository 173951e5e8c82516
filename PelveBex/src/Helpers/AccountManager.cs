using Plugin.Settings;

namespace PelveBex.Helpers
{
    /// <summary>
    /// The device's store of accounts, one per username, holding what must not sit in plain
    /// preferences: password, tokens and the saved card. Kept in the app's settings store, so an
    /// account survives a restart.
    /// </summary>
    public static class AccountManager
    {
        static Plugin.Settings.Abstractions.ISettings Store => CrossSettings.Current;

        static string Key(string username) => $"account_{username}";

        /// <summary>
        /// Null when no account is stored for the username.
        /// </summary>
        public static Account GetAccount(string username) => Store.GetValueOrDefault<Account>(Key(username), null);

        public static void CreateAndSaveAccount(string username, string password) =>
            Save(new Account { Username = username, Password = password });

        public static string GetPassword(Account account) => account.Password;

        public static void SetPassword(Account account, string password)
        {
            account.Password = password;
            Save(account);
        }

        public static string GetBearer(Account account) => account.Bearer;

        public static void SetBearer(Account account, string bearer)
        {
            account.Bearer = bearer;
            Save(account);
        }

        public static string GetRefresh(Account account) => account.Refresh;

        public static void SetRefresh(Account account, string refresh)
        {
            account.Refresh = refresh;
            Save(account);
        }

        public static string GetCustomerId(Account account) => account.CustomerId;

        public static void SetCustomerId(Account account, string customerId)
        {
            account.CustomerId = customerId;
            Save(account);
        }

        public static string GetCardNumberSuffix(Account account) => account.CardNumberSuffix;

        public static void SetCardNumberSuffix(Account account, string cardNumberSuffix)
        {
            account.CardNumberSuffix = cardNumberSuffix;
            Save(account);
        }

        static void Save(Account account) => Store.AddOrUpdateValue(Key(account.Username), account);
    }

    public class Account
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Bearer { get; set; }
        public string Refresh { get; set; }
        public string CustomerId { get; set; }
        public string CardNumberSuffix { get; set; }
    }
}
