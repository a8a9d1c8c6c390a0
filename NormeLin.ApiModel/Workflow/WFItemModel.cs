/*
 * Describes one workflow item with its ItemType, internal WorkflowStatus, execution dates and last
 * user, blocking and action flags, and its input fields and commands.
 */
using System;
using System.Collections.Generic;
using NormeLin.Net.Workflow.Contract.Enums;

namespace NormeLin.ApiModel.Workflow
{
	public class WFItemModel
	{
        public int ID { get; set; }

        public int WorkflowID { get; set; }

        public ItemType Typ { get; set; }

        public string Title { get; set; }

        public WorkflowStatus InternerStatus { get; set; }

        public bool IsExecutable { get; set; }

        public DateTime? ExecutionNotAfter { get; set; }

        public DateTime? ExecutionLastAt { get; set; }

        /// <summary>
        /// ExecutionLastBy and both execution dates are nullable and stay null until set.
        /// </summary>
        public int? ExecutionLastBy { get; set; }

        public bool IsCurrentlyBlocking { get; set; }

        public string StatusText { get; set; }

        public bool ActionRequiered { get; set; }

        public IEnumerable<WFItemDataModel> UserData { get; set; }

        public IEnumerable<WFCommandModel> Commands { get; set; }
    }
}
