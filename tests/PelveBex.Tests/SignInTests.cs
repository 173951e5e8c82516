/*
 * Drives the register and sign-in flows through text-based Session objects on a shared Server,
 * asserting on returned screen text and on the accumulated Output log. Some tests open a second
 * Session so that an account made by one session is seen by the other, and some read a fresh
 * Settings object to check what was persisted.
 */
using System;
using PelveBex.Helpers;
using Xunit;

namespace PelveBex.Tests
{
    /// <summary>
    /// Under xUnit, classes in the "app" collection never run in parallel with each other, and they
    /// receive the collection's shared Server fixture.
    /// </summary>
    [Collection("app")]
    public class SignInTests
    {
        private readonly Server _server;
        private readonly Session _session;

        /// <summary>
        /// xUnit builds a new instance for each test, so each fact gets its own Session while the
        /// server is shared.
        /// </summary>
        public SignInTests(Server server)
        {
            _server = server;
            _session = new Session(server);
        }

        [Fact]
        public void RegisterSignsInAndOpensTheMainTabs()
        {
            _session.Start();
            var screen = _session.Register("ann.register@example.com");

            Assert.Contains("! Success: You're signed in.", _session.Output);
            Assert.Contains("=== PelveBexPage: My PelveBex", screen);
            Assert.Contains("tabs: 0 Home*  1 Favourites  2 Search", screen);
            Assert.Equal("ann.register@example.com", new Settings().Username);
        }

        [Fact]
        public void RegisterRefusesCommonPasswordsTakenEmailsAndNoNetwork()
        {
            _session.Start();
            _session.Register("ann.taken@example.com");

            var other = new Session(_server);
            other.Start();
            // Submitting with a common password and merely retyping another common one into the
            // Password field are both expected to show the same warning.
            Assert.Contains("the password you have chosen is too common", other.Register("bob@example.com", "PASSWORD"));
            Assert.Contains("the password you have chosen is too common", other.Type("Password", "zzzzZZZZ"));

            other.Type("Password", "Tuatara#2024");
            other.Do("offline");
            // With the device offline, the register tap is expected to report no network rather
            // than reach the server.
            Assert.Contains("we don't appear to have a network connection", other.Tap("button Register"));

            other.Do("online");
            // This differs from the registered address only in letter case, yet it must still be
            // refused as taken.
            other.Type("Email", "ANN.TAKEN@example.com");
            var screen = other.Tap("button Register");
            Assert.Contains("! Oh Noes: Sorry, that email address is already registered.", other.Output);
            Assert.Contains("=== RegisterPage", screen);
        }

        [Fact]
        public void SignInWithAWrongPasswordStaysThenTheRightOneOpensTheMainTabs()
        {
            _session.Start();
            _session.Register("ann.signin@example.com");

            var phone = new Session(_server);
            phone.Start();
            phone.Tap("button Already registered? Sign in");
            phone.Type("Email", "ann.signin@example.com");
            phone.Type("Password", "Kakapo#2024");
            var screen = phone.Tap("button Sign in");
            Assert.Contains("! Oh Noes: Sorry, that email address and password weren't recognised.", phone.Output);
            Assert.Contains("=== SignInPage", screen);

            // The correct password is the one these tests type after calling Register with no
            // password argument.
            phone.Type("Password", "Tuatara#2024");
            Assert.Contains("=== PelveBexPage", phone.Tap("button Sign in"));
        }

        [Fact]
        public void SettingsSignsInAgain()
        {
            _session.StartSignedIn();
            _session.Tap("toolbar Settings");
            _session.Type("Password", "Tuatara#2024");
            // Only output after this mark is checked, so the success message from StartSignedIn
            // can't satisfy the assertion.
            var mark = _session.Output.Length;
            var screen = _session.Tap("button Sign in");

            Assert.Contains("! Success: You're signed in.", _session.Output.Substring(mark));
            Assert.Contains("=== SettingsPage", screen);
        }

        [Fact]
        public void HomeSignsInByItselfWithTheStoredAccountAfterARestart()
        {
            _session.StartSignedIn();
            new Settings().Bearer = "";
            var mark = _session.Output.Length;

            Assert.Contains("=== PelveBexPage", _session.Start());
            Assert.Contains("> loading: Signing in...", _session.Output.Substring(mark));
            Assert.False(string.IsNullOrEmpty(new Settings().Bearer));
        }

        [Fact]
        public void ResumeSignsInAgainWhenTheTokenHasExpired()
        {
            _session.StartSignedIn();
            var settings = new Settings();
            var bearer = settings.Bearer;
            // With the expiry moved a minute into the past, resume is expected to fetch a new
            // token with a future expiry.
            settings.Expiry = DateTime.UtcNow.AddMinutes(-1);

            _session.Do("resume");

            Assert.NotEqual(bearer, settings.Bearer);
            Assert.True(settings.Expiry > DateTime.UtcNow);
        }
    }
}
