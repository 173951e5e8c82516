// Stand-in for FreshMvvm's FreshBasePageModel (FreshMvvm is not served here), written from its callers
// in this repository.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>
    /// Base of every page model: knows its page, its core methods and the page model that pushed it.
    /// </summary>
    public class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Page CurrentPage { get; set; }

        public PageModelCoreMethods CoreMethods { get; set; }

        /// <summary>
        /// The name of the navigation container this page model was first shown in.
        /// </summary>
        public string CurrentNavigationServiceName { get; set; }

        public FreshBasePageModel PreviousPageModel { get; set; }

        public virtual void Init(object initData)
        {
        }

        /// <summary>
        /// Receives what the page model pushed after this one hands back when it is popped.
        /// </summary>
        public virtual void ReverseInit(object returnedData)
        {
        }

        protected virtual void ViewIsAppearing(object sender, EventArgs e)
        {
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void WireEvents(Page page)
        {
            page.Appearing += ViewIsAppearing;
        }
    }
}
