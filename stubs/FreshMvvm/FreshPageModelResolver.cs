// Stand-in for FreshMvvm's page model resolution, which no package registry serves.
// A page model ...PageModels.X.FooPageModel (or ...ViewModel) gets the page ...Pages.X.FooPage.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        static readonly ConditionalWeakTable<Page, FreshBasePageModel> Models = new ConditionalWeakTable<Page, FreshBasePageModel>();

        public static Page ResolvePageModel<T>() where T : FreshBasePageModel => ResolvePageModel<T>(null);

        public static Page ResolvePageModel<T>(object initData) where T : FreshBasePageModel
        {
            var pageModel = (FreshBasePageModel)FreshIOC.Container.Resolve(typeof(T));
            return ResolvePageModel(pageModel, initData);
        }

        public static Page ResolvePageModel(FreshBasePageModel pageModel, object initData)
        {
            var modelType = pageModel.GetType();
            var pageName = modelType.AssemblyQualifiedName
                .Replace("PageModel", "Page")
                .Replace("ViewModel", "Page");
            var pageType = Type.GetType(pageName)
                ?? throw new InvalidOperationException($"No page {pageName.Split(',')[0]} for {modelType.Name}.");
            // A page may take optional arguments; it is built with their defaults.
            var ctor = pageType.GetConstructors().First(c => c.GetParameters().All(p => p.IsOptional));
            // FreshMvvm builds the page through its container, so registered services fill the
            // page's constructor; nothing is injected here.
            var page = (Page)ctor.Invoke(ctor.GetParameters().Select(p => p.DefaultValue).ToArray());
            Models.AddOrUpdate(page, pageModel);
            pageModel.WireEvents(page);
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(page, pageModel);
            pageModel.Init(initData);
            page.BindingContext = pageModel;
            return page;
        }

        public static FreshBasePageModel GetModel(this Page page)
        {
            return Models.TryGetValue(page, out var model) ? model : page.BindingContext as FreshBasePageModel;
        }
    }
}
