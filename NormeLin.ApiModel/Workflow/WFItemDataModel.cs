/*
 * Describes one input field of a workflow item, ordered by SortIndex, with a string value and
 * read-only and required flags.
 */
using System.Collections.Generic;
using System.Web;

namespace NormeLin.ApiModel.Workflow
{
    public class WFItemDataModel
    {
        public int ID { get; set; }

        public string Label { get; set; }

        public string Key { get; set; }

        public int SortIndex { get; set; }

        public string Value { get; set; }

        public bool ReadOnly { get; set; }

        public bool Requiered { get; set; }

        /// <summary>
        /// ItemData is a string dictionary and may be null.
        /// </summary>
        public Dictionary<string, string> ItemData { get; set; }

        public string DataType { get; set; }
    }
}
