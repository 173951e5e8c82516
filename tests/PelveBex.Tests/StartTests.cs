/*
 * Checks the first screen after start and the two legal pages reachable from it, using back to
 * return.
 */
using Xunit;

namespace PelveBex.Tests
{
    [Collection("app")]
    public class StartTests
    {
        private readonly Session _session;

        public StartTests(Server server)
        {
            _session = new Session(server);
        }

        [Fact]
        public void StartsOnTheRegisterPageAndOpensTheLegalPages()
        {
            var screen = _session.Start();
            Assert.Contains("=== RegisterPage: Register", screen);
            Assert.Contains("button Already registered? Sign in", screen);

            screen = _session.Tap("button Terms and conditions");
            Assert.Contains("=== TermsAndConditionsPage", screen);
            Assert.Contains("These User Terms were last dated 12 December 2017", screen);
            // Back from the terms page is expected to return to the register page.
            Assert.Contains("=== RegisterPage", _session.Do("back"));

            _session.Tap("button Privacy statement");
            // A link followed inside the privacy page is expected to be handed to the browser and
            // logged in Output, while the privacy page stays on screen.
            screen = _session.Do("web https://www.vendor-portal.example/account/updateprofile");
            Assert.Contains("> browser: https://www.vendor-portal.example/account/updateprofile", _session.Output);
            Assert.Contains("=== PrivacyPage", screen);
            Assert.Contains("30th May 2018", screen);
        }
    }
}
