/*
 * Holds one key-value entry with a numeric ID.
 */
using System.Web;

namespace NormeLin.ApiModel.Workflow
{
    public class TaskNewDataModel
    {
        public int ID { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
