// Stand-in for FreshMvvm's FreshBasePageModel, which no package registry serves. Written from
// the project's calls: the page, the core methods, Init, ReverseInit and the appearing hook.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public abstract class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Page CurrentPage { get; set; }
        public FreshBasePageModel PreviousPageModel { get; set; }
        public IPageModelCoreMethods CoreMethods { get; set; }
        /// <summary>The name of the navigation container this page model's page stands in.</summary>
        public string CurrentNavigationServiceName { get; set; }

        public virtual void Init(object initData)
        {
        }

        /// <summary>Takes the data a page pushed after this one hands back when it is popped.</summary>
        public virtual void ReverseInit(object returnedData)
        {
        }

        protected virtual void ViewIsAppearing(object sender, EventArgs e)
        {
        }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e)
        {
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void WireEvents(Page page)
        {
            page.Appearing += (s, e) => ViewIsAppearing(s, e);
            page.Disappearing += (s, e) => ViewIsDisappearing(s, e);
        }
    }
}
