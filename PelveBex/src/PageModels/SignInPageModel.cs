/*
 * Backs the sign-in form, where Username and Password feed CanSignIn. Each change re-raises
 * SignInCommand so the view rebinds to a fresh command whose enabled state matches the current
 * values. SignInCommand checks connectivity, logs in through the authentication service under a
 * loading overlay and reports the outcome in an alert. On success it switches the root navigation
 * to the main container. Init prefills the email, and the focus and forgot-password commands serve
 * the page's entries and an external reset page.
 */
using Acr.UserDialogs;
using FreshMvvm;
using PelveBex.Helpers;
using PelveBex.Pages;
using System;
using System.Text.RegularExpressions;

namespace PelveBex.PageModels
{
    public class SignInPageModel : FreshBasePageModel
    {
        public string Instructions => "To use My PelveBex we need you to sign in using the email address and password you registered with. Unless you change your password (or phone) this is a one time thing.";

        private string _username = "";

        /// <summary>
        /// Ordinal-equal values are ignored; otherwise the getter-built SignInCommand is re-raised
        /// so its CanExecute is re-read.
        /// </summary>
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
                RaisePropertyChanged(nameof(CanSignIn));
                RaisePropertyChanged(nameof(SignInCommand));
                RaisePropertyChanged(nameof(Password));
            }
        }

        
        public Regex EmailValidRegex { get; } = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);

        private readonly IAuthentication _authentication;
        private readonly IUserDialogs _userDialogs;

        public SignInPageModel(IUserDialogs userDialogs, IAuthentication authentication)
        {
            this._userDialogs = userDialogs;
            this._authentication = authentication;
        }

        public override void Init(object initData)
        {
            Username = (string)initData;
        }
        
        /// <summary>
        /// No common-password screen applies here. The whitespace check shields IsMatch from a null
        /// Username, for instance after Init with null.
        /// </summary>
        private bool CanSignIn =>
                !string.IsNullOrWhiteSpace(Username) &&
                EmailValidRegex.IsMatch(Username) &&
                8 <= Password.Length;


        /// <summary>
        /// Casts CurrentPage to SignInPage, so it works only while that page is current.
        /// </summary>
        public Xamarin.Forms.Command FocusEmailCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((SignInPage)CurrentPage).EmailEntry.Focus();
            });

        public Xamarin.Forms.Command FocusPasswordCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((SignInPage)CurrentPage).PasswordEntry.Focus();
            });

        public Xamarin.Forms.Command ForgotCommand =>
            new Xamarin.Forms.Command(() =>
            {
                // Hands the password reset to the device's browser rather than to an in-app page.
                Xamarin.Forms.Device.OpenUri(new Uri("https://www.stallportal.example/account/ForgotPassword"));
            });

        public Xamarin.Forms.Command SignInCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    // Offline failures show an alert here, while the registration page writes the
                    // same text to its Message property.
                    await CurrentPage.DisplayAlert("No Network", "Sorry, we don't appear to have a network connection. Please check the signal is getting through.", "OK");
                    return;
                }

                if (CanSignIn)
                {
                    var isSuccess = false;
                    var message = "";

                    using (_userDialogs.Loading("Signing in..."))
                    {
                        (isSuccess, message) = await _authentication.Login(Username, Password);
                    }

                    await CurrentPage.DisplayAlert(isSuccess ? "Success" : "Oh Noes", message, "OK");

                    if (isSuccess)
                    {
                        // Only the root container is swapped; unlike registration, nothing is
                        // popped afterwards.
                        CoreMethods.SwitchOutRootNavigation(NavigationContainerNames.MainContainer);
                    }
                }
            }, () => CanSignIn);
    }
}
