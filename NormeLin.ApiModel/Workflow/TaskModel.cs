/*
 * Describes a workflow task for the API, with status, context employee, dates, and optional user
 * data and command lists.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using NormeLin.Net.Common.Contract.Enums;
using NormeLin.Net.Workflow.Contract.Enums;
using NormeLin.ApiModel.Common;

namespace NormeLin.ApiModel.Workflow
{
    public class TaskModel
    {
        /// <summary>
        /// Extends the ID, Key and Value of TaskNewDataModel with who created the entry, when, and
        /// a ValueType string.
        /// </summary>
        public class Userdata: TaskNewDataModel
        {
            public DateTime ErzeugtAm { get; set; }

            public string ErzeugtVon { get; set; }


            public string ValueType { get; set; }
        }

        public class Command
        {
            public string Key { get; set; }

            public string Label { get; set; }
        }

        public string ID { get; set; }

        public string Status { get; set; }

        public int WorkflowID { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public bool? Optional { get; set; }

        public string TaskSource { get; set; }

        public string Type { get; set; }

        public int ItemTyp { get; set; }

        /// <summary>
        /// With DefaultValueHandling.Ignore, Newtonsoft.Json leaves UserData and Commands out when
        /// they are null, so clients must treat a missing list like an empty one.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<Userdata> UserData { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<Command> Commands { get; set; }

        public int ContextMitarbeiterID { get; set; }

        public string ContextMitarbeiterName { get; set; }

        public int AntragID { get; set; }

        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// NotAfter is nullable while CreatedAt is not, so an unset CreatedAt holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? NotAfter{ get; set; }


        /// <summary>
        /// Returns Title, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
