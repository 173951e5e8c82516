/*
 * Base page model that signs in again when the app resumes if the stored bearer token is blank or
 * has expired, showing a loading dialog while the login call runs.
 */
using PelveBex.Helpers;
using FreshMvvm;
using Stripe;
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace PelveBex.PageModels
{
    public class AppStateAwareBasePageModel : FreshBasePageModel, IAppStateAware
    {
        private readonly ISettings _settings;

        public AppStateAwareBasePageModel(ISettings settings)
        {
            _settings = settings;
        }

        public async Task OnResumeApplicationAsync()
        {
            // && binds tighter than ||, so an expiry of DateTime.MinValue never counts as expired
            // and only a blank token triggers sign-in in that case.
            if(string.IsNullOrWhiteSpace(_settings.Bearer) ||
                _settings.Expiry != DateTime.MinValue && _settings.Expiry < DateTime.UtcNow)
            {
                using(FreshIOC.Container.Resolve<IUserDialogs>().Loading("Signing in...")) {
                    await FreshIOC.Container.Resolve<IAuthentication>().Login(null, null);
                }
            }
        }
    }
}
