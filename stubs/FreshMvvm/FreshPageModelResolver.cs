// Stand-in for FreshMvvm's page resolution (FreshMvvm is not served here): XxxPageModel is shown by
// the page XxxPage of the Pages namespace beside PageModels.
using System;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel
        {
            return ResolvePageModel<T>(initData, null);
        }

        internal static Page ResolvePageModel<T>(object initData, FreshBasePageModel previous) where T : FreshBasePageModel
        {
            var pageModel = FreshIOC.Container.Resolve<T>();
            var pageTypeName = typeof(T).FullName.Replace("PageModel", "Page");
            var pageType = typeof(T).Assembly.GetType(pageTypeName)
                ?? throw new InvalidOperationException($"No page {pageTypeName} for {typeof(T).Name}");
            var page = (Page)FreshIOC.Container.Resolve(pageType);

            pageModel.PreviousPageModel = previous;
            pageModel.CurrentNavigationServiceName = previous?.CurrentNavigationServiceName;
            pageModel.WireEvents(page);
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(page, pageModel);

            // Init comes before the binding context: the pages bind members that read what Init sets.
            pageModel.Init(initData);
            page.BindingContext = pageModel;
            return page;
        }
    }
}
