/*
 * Describes a workflow command with key, label, color, message, a NotProcessing flag and its own
 * user data items.
 */
using System.Collections.Generic;
using System.Web;

namespace NormeLin.ApiModel.Workflow
{
    public class WFCommandModel
    {
        public string UserMessage { get; set; }

        public bool NotProcessing { get; set; }

        public string Key { get; set; }

        public string Label { get; set; }

        public string Color { get; set; }

        public IEnumerable<WFItemDataModel> UserData { get; set; }
    }
}
