/*
 * Backs the settings screen: it lets the user sign in again, opens the register,
 * forgotten-password, terms and privacy destinations, and clears the locally saved card. Every
 * command is built anew each time its property is read, so the setters raise change events for
 * SignInCommand and RemoveCard to make the view fetch a fresh command whose CanExecute is
 * evaluated again. The constructor seeds Username and the card text from ISettings, and RemoveCard
 * writes back to the same settings.
 */
using Acr.UserDialogs;
using FreshMvvm;
using PelveBex.Helpers;
using PelveBex.Pages;
using System;
using System.Text.RegularExpressions;

namespace PelveBex.PageModels
{
    /// <summary>
    /// Settings screen; it covers re-signing in, links to register and the legal pages, and
    /// removing the saved card.
    /// </summary>
    public class SettingsPageModel : FreshBasePageModel
    {
        public string Instructions => "To use My PelveBex we need you to sign in using the email address and password you registered with. Unless you change your password (or phone) this is a one time thing.";

        private string _username;

        public string Username
        {
            get => _username;
            set
            {
                if (string.Equals(_username, value, StringComparison.Ordinal))
                {
                    return;
                }

                _username = value;
                // Raising SignInCommand makes the bound view read a new Command, whose CanExecute
                // then evaluates CanSignIn against the new username.
                RaisePropertyChanged(nameof(CanSignIn));
                RaisePropertyChanged(nameof(SignInCommand));
                RaisePropertyChanged(nameof(Username));
            }
        }

        private string _password = "";

        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                {
                    return;
                }

                _password = value;
                // This is the same refresh as for Username; for example, with a valid email,
                // typing the eighth password character turns CanSignIn true and enables the
                // button.
                RaisePropertyChanged(nameof(CanSignIn));
                RaisePropertyChanged(nameof(SignInCommand));
                RaisePropertyChanged(nameof(Password));
            }
        }

        private string _savedCard;

        public string SavedCard
        {
            get => _savedCard;
            set
            {
                if (string.Equals(_savedCard, value, StringComparison.Ordinal))
                {
                    return;
                }

                _savedCard = value;
                // RemoveCard is raised so its CanExecute is re-read from the new SavedCard text.
                RaisePropertyChanged(nameof(RemoveCard));
                RaisePropertyChanged(nameof(SavedCard));
            }
        }

        private string _message;

        public string Message
        {
            get => _message;
            set
            {
                if (string.Equals(_message, value, StringComparison.Ordinal))
                {
                    return;
                }

                _message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        public string Version => "Version 1.15";
        
        /// <summary>
        /// The pattern is case-insensitive and anchored at both ends, so the whole Username must
        /// match and not just part of it.
        /// </summary>
        public Regex EmailValidRegex { get; } = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);


        private readonly IAuthentication _authentication;
        private readonly IUserDialogs _userDialogs;
        private readonly ISettings _settings;

        public SettingsPageModel(IUserDialogs userDialogs, IAuthentication authentication, ISettings settings)
        {
            this._userDialogs = userDialogs;
            this._authentication = authentication;
            this._settings = settings;

            // This goes through the setter, so change events for CanSignIn and SignInCommand also
            // fire during construction.
            Username = _settings.Username;
            // A card is only shown as saved when a customer id exists; the suffix alone does not
            // count.
            SavedCard = !string.IsNullOrWhiteSpace(_settings.CustomerId) ? $"Card number ending {_settings.CardNumberSuffix}" : "No saved card";
        }
        
        /// <summary>
        /// This is the same rule as SignInPageModel, and Username may be null here if the settings
        /// hold none.
        /// </summary>
        private bool CanSignIn =>
                !string.IsNullOrWhiteSpace(Username) &&
                EmailValidRegex.IsMatch(Username) &&
                8 <= Password.Length;


        /// <summary>
        /// CurrentPage must be a SettingsPage, because the entry fields are reached through the
        /// concrete page type; any other page makes the cast throw.
        /// </summary>
        public Xamarin.Forms.Command FocusEmailCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((SettingsPage)CurrentPage).EmailEntry.Focus();
            });

        public Xamarin.Forms.Command FocusPasswordCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((SettingsPage)CurrentPage).PasswordEntry.Focus();
            });

        public Xamarin.Forms.Command RegisterCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                // The current Username is passed as init data to the register page.
                await CoreMethods.PushPageModel<RegisterPageModel>(Username, modal: false, animate: true);
            });

        public Xamarin.Forms.Command ForgotCommand =>
            new Xamarin.Forms.Command(() =>
            {
                Xamarin.Forms.Device.OpenUri(new Uri("https://www.stallportal.example/account/ForgotPassword"));
            });

        public Xamarin.Forms.Command TermsCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                await CoreMethods.PushPageModel<TermsAndConditionsPageModel>(animate: true);
            });

        public Xamarin.Forms.Command PrivacyCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                await CoreMethods.PushPageModel<PrivacyPageModel>(animate: true);
            });

        /// <summary>
        /// This clears only the locally stored customer id and card suffix.
        /// </summary>
        public Xamarin.Forms.Command RemoveCard =>
            new Xamarin.Forms.Command(() =>
            {
                // With both values blanked, the SavedCard assignment below raises RemoveCard, and
                // the new command's CanExecute finds no customer id and disables the button.
                _settings.CustomerId = "";
                _settings.CardNumberSuffix = "";
                SavedCard = "No saved card";
                _userDialogs.Alert("Your card has been removed.", "Card Removed");
            }, () => !string.IsNullOrWhiteSpace(_settings.CustomerId));

        /// <summary>
        /// Unlike the sign-in page, success here leaves navigation unchanged.
        /// </summary>
        public Xamarin.Forms.Command SignInCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                // The network check comes before validation, so an offline attempt ends here
                // without calling Login.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    await CurrentPage.DisplayAlert("No Network", "Sorry, we don't appear to have a network connection. Please check the signal is getting through.", "OK");
                    return;
                }

                // This is checked again because Execute can be invoked without CanExecute being
                // consulted first.
                if (CanSignIn)
                {
                    var isSuccess = false;
                    var message = "";

                    using (_userDialogs.Loading("Signing in..."))
                    {
                        (isSuccess, message) = await _authentication.Login(Username, Password);
                    }

                    // The Login message is shown on success and on failure alike, and the loading
                    // dialog has already closed at the end of the using block.
                    await CurrentPage.DisplayAlert(isSuccess ? "Success" : "Oh Noes", message, "OK");

                    if (isSuccess)
                    {
                        // The password is cleared only on success, so a failed attempt can be
                        // retried without retyping it.
                        Password = "";
                    }
                }
            }, () => CanSignIn);
    }
}
