/*
 * Placeholder page that forwards as soon as it first appears: store product data opens the store
 * page with that data, and anything else opens the settings page.
 */
using AutoMapper;
using PelveBex.Models;
using FreshMvvm;

namespace PelveBex.PageModels
{
    public class DummyPageModel : FreshBasePageModel
    {
        private object _data;
        private bool _isFirstAppearance = true;

        public override void Init(object initData)
        {
            _data = initData;           
        }

        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Any later appearance, such as returning after the pushed page is popped, pops this
            // page as well, so it does not stay on screen.
            if (_isFirstAppearance)
            {
                _isFirstAppearance = false;

                if (_data != null && _data is StoreProductModel)
                {
                    await CoreMethods.PushPageModel<StorePageModel>(_data, false, true);
                }
                else
                {
                    await CoreMethods.PushPageModel<SettingsPageModel>(true);
                }
            }
            else
            {
                await CoreMethods.PopPageModel(false, true);
            }
        }
    }
}
