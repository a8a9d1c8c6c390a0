/*
 * Stacks a DocumentList above a WorkflowItemsList in the base page's zero-padded FormLayout, and
 * both bind to the page's context.
 */
using Xamarin.Forms;
using ZenreRex.Core.Pages.Base;

namespace ZenreRex.Core.Pages.Workflow
{
    class WorkflowItemsPage : NavigationBasePage
    {
		public WorkflowItemsPage()
		{
			var docsList = new DocumentList();
			// The document list is shown only while the context's IsDocument is true.
			docsList.SetBinding(IsVisibleProperty, "IsDocument");

			var wflist = new WorkflowItemsList();
			FormLayout.Padding = new Thickness(0, 0, 0, 0);

			FormLayout.Children.Add(docsList);
			FormLayout.Children.Add(wflist);
		}
	}
}
