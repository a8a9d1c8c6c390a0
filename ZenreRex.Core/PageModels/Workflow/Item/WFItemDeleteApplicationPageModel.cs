/*
 * Shows a confirmation page for withdrawing an application. After the base Init has stored the
 * item, Init appends a label, a spacer and a button to the page's content stack. The button's
 * click handler asks the server to delete the item's ID. On an Ok status the page pops with
 * "Reload", and the workflow items page answers that by fetching its lists again.
 */
using System;
using FreshMvvm;
using NormeLin.Net.Workflow.Contract.Enums;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Base;
using ZenreRex.Core.Pages.Workflow.Item;
using ZenreRex.Core.Resx;
using Xamarin.Forms;

namespace ZenreRex.Core.PageModels.Workflow.Item
{
    internal class WFItemDeleteApplicationPageModel : WFItemBasePageModel
    {
        public override void Init(object initData)
        {
            base.Init(initData);
            // Without an item no controls are added. The casts expect the bound page to be a
            // WFItemBasePage.
            if (DataModel != null)
            {
                var label = Form.Label(AppResources.WITHOUT_FURTHER_INPUT, 17);
                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(label);
                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(Form.Spacer(20));
                var button = Form.Button("Löschen");
                button.Clicked += CommandClick;
                ((WFItemBasePage)CurrentPage).StackLayoutContent.Add(button);
            }
        }
        public async void CommandClick(object sender, EventArgs e)
        {
            HUD.Display("");
            // For the delete entry built in WorkflowItemsPageModel, DataModel.ID holds the task's
            // application ID.
            var response = await FreshIOC.Container.Resolve<IApi>().DeleteApplication(DataModel.ID); 
            HUD.DisplayServerResponse(response, true);
            if (response.StatusCode == ApiStatusCode.Ok)
            {
                await CoreMethods.PopPageModel("Reload");
            }
        }
    }
}
