/*
 * Bundles task user data, a command key and command user data, each a sequence of
 * TaskNewDataModel.
 */
using System.Collections.Generic;
using System.Web;

namespace NormeLin.ApiModel.Workflow
{
    public class TaskExecuteModel
    {
        public IEnumerable<TaskNewDataModel> TaskUserData { get; set; }

        public string CommandKey { get; set; }

        public IEnumerable<TaskNewDataModel> CommandUserData { get; set; }
    }
}
