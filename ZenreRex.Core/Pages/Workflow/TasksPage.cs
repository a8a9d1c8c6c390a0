/*
 * Shows a single TasksList in the base page's FormLayout, with the padding set to zero so the list
 * reaches the edges.
 */
using Xamarin.Forms;
using ZenreRex.Core.Pages.Workflow;
using ZenreRex.Core.Pages.Base;

namespace ZenreRex.Core.Pages.Workflow
{
	class TasksPage : MasterDetailBasePage
    {
		public TasksPage() : base(false)
		{
			var tasksList = new TasksList();
			FormLayout.Padding = new Thickness(0, 0, 0, 0);
			
			FormLayout.Children.Add(tasksList);
		}
	}
}
