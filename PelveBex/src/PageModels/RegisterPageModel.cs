/*
 * Backs a registration form where five bound fields feed the CanRegister check. Every change to
 * one of those fields re-raises RegisterCommand, so the view fetches a fresh command whose enabled
 * state matches the new values. RegisterCommand runs in a fixed order: network check,
 * common-password screen, account creation, then sign-in, all through the injected authentication
 * service. A loading overlay from the dialogs service is shown around each remote call. Local
 * rejections land in Message, remote outcomes are shown in an alert, and success replaces the root
 * navigation with the main container.
 */
using Acr.UserDialogs;
using FreshMvvm;
using PelveBex.Helpers;
using PelveBex.Pages;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Page = Xamarin.Forms.Page;

namespace PelveBex.PageModels
{
    public class RegisterPageModel : FreshBasePageModel
    {
        public string Banner => "My PelveBex";

        public string Instructions => "To use My PelveBex we first need you to register using your first and last names, email address, and a password.";

        /// <summary>
        /// Each field setter ignores ordinal-equal values. It then raises RegisterCommand as well
        /// as CanRegister: the command getter builds a new Command, so the re-read binding picks up
        /// one whose CanExecute uses the current field values.
        /// </summary>
        public string FirstName
        {
            get => _firstName;
            set
            {
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _firstName = value;
                RaisePropertyChanged(nameof(CanRegister));
                RaisePropertyChanged(nameof(RegisterCommand));
                RaisePropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lastName = value;
                RaisePropertyChanged(nameof(CanRegister));
                RaisePropertyChanged(nameof(RegisterCommand));
                RaisePropertyChanged(nameof(LastName));
            }
        }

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
                RaisePropertyChanged(nameof(CanRegister));
                RaisePropertyChanged(nameof(RegisterCommand));
                RaisePropertyChanged(nameof(Username));
            }
        }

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
                RaisePropertyChanged(nameof(CanRegister));
                RaisePropertyChanged(nameof(RegisterCommand));
                RaisePropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Must be true for CanRegister to pass, alongside the four text fields.
        /// </summary>
        private bool _agree;

        public bool Agree
        {
            get => _agree;
            set
            {
                if (_agree == value)
                {
                    return;
                }

                _agree = value;
                RaisePropertyChanged(nameof(CanRegister));
                RaisePropertyChanged(nameof(RegisterCommand));
                RaisePropertyChanged(nameof(Agree));
            }
        }

        /// <summary>
        /// Receives the network and common-password rejections from RegisterCommand; results of the
        /// remote calls go to an alert instead.
        /// </summary>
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

        private bool _isSigninVisible;

        public bool IsSigninVisible
        {
            get => _isSigninVisible;
            set
            {
                if (_isSigninVisible == value)
                {
                    return;
                }

                _isSigninVisible = value;
                RaisePropertyChanged(nameof(IsSigninVisible));
            }
        }

        public Regex EmailValidRegex { get; } = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);

        private string _firstName = "";
        private string _lastName = "";
        private string _username = "";
        private string _password = "";
        private readonly IUserDialogs _userDialogs;
        private readonly IAuthentication _authentication;
        /// <summary>
        /// Compared against Password ignoring case, so 'PASSWORD' is rejected the same as
        /// 'password'.
        /// </summary>
        private readonly string[] _commonPasswords = new[]
        {
            "123456789",
            "12345678",
            "1234567890",
            "password",
            "987654321",
            "qwertyuiop",
            "18atcskd2w",
            "1q2w3e4r",
            "87654321",
            "55555555",
            "3rjs1la7qe",
            "goooogle",
            "1q2w3e4r5t",
            "12345qwe",
            "zxcvbnm,",
            "1q2w3e4r",
            "PelveBex"
        };

        public RegisterPageModel(IUserDialogs userDialogs, IAuthentication authentication)
        {
            this._userDialogs = userDialogs;
            this._authentication = authentication;
        }

        /// <summary>
        /// Casts the init data to string, so callers must pass a string or null; it prefills
        /// Username.
        /// </summary>
        public override void Init(object initData)
        {
            Username = (string)initData;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            
            // The sign-in link shows only when this page sits in the authentication navigation
            // container.
            IsSigninVisible = CurrentNavigationServiceName == NavigationContainerNames.AuthenticationContainer;
        }

        /// <summary>
        /// The null/whitespace check on Username runs before the regex, so IsMatch never sees null.
        /// Password needs eight or more characters, so 'abc12345' passes and 'abc1234' does not.
        /// </summary>
        private bool CanRegister =>
                !string.IsNullOrWhiteSpace(FirstName) &&
                !string.IsNullOrWhiteSpace(LastName) &&
                !string.IsNullOrWhiteSpace(Username) &&
                EmailValidRegex.IsMatch(Username) &&
                8 <= Password.Length && Agree;

        /// <summary>
        /// Each focus command casts CurrentPage to RegisterPage, so it works only while that page
        /// is current; another page type throws InvalidCastException.
        /// </summary>
        public Xamarin.Forms.Command FocusFirstCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((RegisterPage)CurrentPage).FirstEntry.Focus();
            });

        public Xamarin.Forms.Command FocusLastCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((RegisterPage)CurrentPage).LastEntry.Focus();
            });

        public Xamarin.Forms.Command FocusEmailCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((RegisterPage)CurrentPage).EmailEntry.Focus();
            });

        public Xamarin.Forms.Command FocusPasswordCommand =>
            new Xamarin.Forms.Command(() =>
            {
                ((RegisterPage)CurrentPage).PasswordEntry.Focus();
            });

        public Xamarin.Forms.Command SignInCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                // Hands the typed email to SignInPageModel as init data, where its Init prefills
                // Username.
                await CoreMethods.PushPageModel<SignInPageModel>(Username, modal: false, animate: true);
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

        public Xamarin.Forms.Command RegisterCommand =>
            new Xamarin.Forms.Command(async () =>
            {
                // Connectivity is checked first, so an offline tap reports through Message before
                // any other check runs.
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    Message = "Sorry, we don't appear to have a network connection. Please check the signal is getting through.";
                    return;
                }

                // A password of one repeated character after lowercasing also counts as common:
                // 'AaAaAaAa' gives only 'a'. An empty password has zero distinct characters,
                // passes this test and is stopped by CanRegister instead.
                if (_commonPasswords.Any(p => p.Equals(Password, StringComparison.OrdinalIgnoreCase)) ||
                    Password.ToLower().ToCharArray().Distinct().Count() == 1)
                {
                    Message = "Sadly the password you have chosen is too common, please provide a more secure password.";
                    return;
                }
                
                // Rechecked inside the action since Command.Execute does not itself consult
                // CanExecute.
                if (CanRegister)
                {
                    var isSuccess = false;
                    var message = "";

                    using (_userDialogs.Loading("Registering...")) 
                    {
                        (isSuccess, message) = await _authentication.Register(FirstName, LastName, Username, Password);
                    }

                    // Sign-in only follows a successful registration, and its result overwrites
                    // isSuccess and message, so the alert reports whichever call ran last.
                    if (isSuccess)
                    {
                        using (_userDialogs.Loading("Registered, signing in..."))
                        {
                            (isSuccess, message) = await _authentication.Login(Username, Password);
                        }
                    }

                    await CurrentPage.DisplayAlert(isSuccess ? "Success" : "Oh Noes", message, "OK");

                    if (isSuccess)
                    {
                        // Swaps the root to the main container, then pops the navigation stack
                        // back to its root page.
                        CoreMethods.SwitchOutRootNavigation(NavigationContainerNames.MainContainer);
                        await CoreMethods.PopToRoot(true);
                    }
                }
            }, () => CanRegister);
    }
}
