/*
 * Read model of an application: IDs for the workflow, creator, applicant and approver, flags for
 * whether it can be deleted or worked on, remarks from both sides, display texts and optional
 * dates.
 */
using System;

namespace NormeLin.ApiModel.Application
{
    public class ApplicationModel
    {
        public int ID { get; set; }

        public int WorkflowID { get; set; }

        public int Typ { get; set; }

        public int CreationEmployeeID { get; set; }

        public int ApplicantID { get; set; }

        public int ApproverID { get; set; }

        public bool IsDeletable { get; set; }

        /// <summary>
        /// Unlike the other properties this one is virtual, so a subclass can override how
        /// IsWorkable is read or stored.
        /// </summary>
        public virtual bool IsWorkable { get; set; }

        /// <summary>
        /// Nullable, as are the other dates here, so null stands for a date that is not set.
        /// </summary>
        public DateTime? DecisionAt { get; set; }

        public string RemarkApplicant { get; set; }

        public string RemarkApprover { get; set; }

        public string FullStatusText { get; set; }

        public string ContextDataComplete { get; set; }

        public string FullTitle { get; set; }

        public string AntragsReason { get; set; }

        public DateTime? CreationDate { get; set; }

        public DateTime? WirkungszeitraumStart { get; set; }

        public DateTime? WirkungszeitraumEnd { get; set; }
    }
}
