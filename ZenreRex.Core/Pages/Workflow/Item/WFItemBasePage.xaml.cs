/*
 * Shows a workflow item's details: callers add views through StackLayoutContent, and on each
 * appearance the title comes from the bound page model's DataModel and detail rows without text
 * are hidden.
 */
using ZenreRex.Core.PageModels.Workflow;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZenreRex.Core.Pages.Workflow.Item
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WFItemBasePage : Base.NavigationBasePage
    {
        /// <summary>
        /// Returns the live Children collection, so adding or removing views here changes the
        /// displayed layout directly.
        /// </summary>
        public IList<View> StackLayoutContent => StackLayoutMain.Children;

        public WFItemBasePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A null BindingContext skips the title, but a BindingContext of another type makes
            // the cast throw InvalidCastException.
            if (((PageModels.Workflow.Item.WFItemBasePageModel)this.BindingContext)?.DataModel != null)
                this.Title = ((PageModels.Workflow.Item.WFItemBasePageModel)this.BindingContext).DataModel.Title;

            // An empty value hides both the value label and its caption, so no caption shows
            // alone.
            if(string.IsNullOrEmpty(this.RemarkApplicant.Text))
            {
                this.RemarkApplicant.IsVisible = this.RemarkApplicantTitle.IsVisible = false;
            }
            if (string.IsNullOrEmpty(this.WFResponsibility.Text))
            {
                this.WFResponsibility.IsVisible = this.WFResponsibilityTitle.IsVisible = false;
            }
            if (string.IsNullOrEmpty(this.ExecutionLastAt.Text))
            {
                this.ExecutionLastAt.IsVisible = this.ExecutionLastAtTitle.IsVisible = false;
            }
            if (string.IsNullOrEmpty(this.ExecutionLastBy.Text))
            {
                this.ExecutionLastBy.IsVisible = this.ExecutionLastByTitle.IsVisible = false;
            }
        }

    }
}
