/*
 * Shows a workflow item's commands as buttons, with an optional remark field, and sends the chosen
 * command to the API. OnAppearing builds the remark field and buttons from the page model's
 * DataModel. Each button's ClassId carries the command key that CommandClick posts. After a
 * successful post the page pops with "Reload".
 */
using System;
using System.Linq;
using FreshMvvm;
using NormeLin.ApiModel.Workflow;
using ZenreRex.Core.Controls;
using ZenreRex.Core.Dependencies;
using ZenreRex.Core.Extensions;
using ZenreRex.Core.PageModels.Workflow.Item;
using ZenreRex.Core.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenreRex.Core.Pages.Workflow.Item
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WFItemCommandsPage : WFItemBasePage
	{
		public WFItemCommandsPage()
		{
			// The remark joins the base page's details instead of replacing them; the command
			// buttons follow it.
			var details = Content;
			InitializeComponent();
			Content = details;
			StackLayoutContent.Add(RemarkLayout);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			var data = BindingContext as WFItemCommandsPageModel;
			if (data.DataModel == null) 
				return;
			
			if (data.DataModel.UserData != null && data.DataModel.UserData.Count() > 0) {
				foreach (var i in data.DataModel.UserData) {
					// The key is matched ignoring case, but ClassId keeps the key as the data
					// spells it, so the post echoes that exact key.
					if (i.Key.Equals("BEMERKUNG",StringComparison.CurrentCultureIgnoreCase)) 
					{
						EditRemark.IsVisible = true;
						LabelRemark.IsVisible = true;
						EditRemark.ClassId = i.Key;

					}
				}
			}

			foreach (var data_i in data.DataModel.Commands)
            {
				// A page that appears again keeps the buttons it already shows.
				if (StackLayoutContent.Any(v => v is Button && v.ClassId == data_i.Key))
					continue;

				var execute = Form.Button(data_i.Label);
				execute.ClassId = data_i.Key;
				execute.TextColor = data_i.Color.FromHexApi();
				// All buttons share one handler and are told apart only by ClassId.
				execute.Clicked += CommandClick;
				this.StackLayoutContent.Add(execute);

			}
   		}

		public async void CommandClick(object sender, EventArgs e)
		{
			var data = this.BindingContext as WFItemCommandsPageModel;
			if (data.DataModel == null)
				return;

			HUD.Display();
			Button button = sender as Button;
			TaskExecuteModel datax = new TaskExecuteModel();
			// The remark is attached only when the field was shown; otherwise TaskUserData stays
			// unset.
			if (EditRemark.IsVisible)
				datax.TaskUserData = new System.Collections.Generic.List<TaskNewDataModel>
                {
					new TaskNewDataModel{Key = EditRemark.ClassId, Value=EditRemark.Text}
				};
			datax.CommandKey = button.ClassId;


			var api = FreshMvvm.FreshIOC.Container.Resolve<IApi>();

			var result = await api.PostExcuteCommand(data.DataModel.WorkflowID, data.DataModel.ID, datax);

			HUD.DisplayServerResponse(result, true);

			// On any other status the page stays open, so the user can retry.
			if (result.StatusCode == ApiStatusCode.Ok) {
				
				await data.CoreMethods.PopPageModel("Reload");
			}


		}


	}
}
