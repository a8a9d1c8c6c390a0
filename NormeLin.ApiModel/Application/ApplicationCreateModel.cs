/*
 * Input for creating an application: an employee, a period from DatumVon to DatumBis, an absence
 * ID, HalberTag, a list of Vertreter IDs, a workflow template ID and free text, keyed by SyncID.
 */
using System;
using System.Collections.Generic;

namespace NormeLin.ApiModel.Application
{
    public class ApplicationCreateModel
    {
        public Guid SyncID { get; set; }
        public int EmployeeID { get; set; }
        public DateTime DatumVon { get; set; }
        public DateTime DatumBis { get; set; }
        public int AbsenceID { get; set; }
        public int HalberTag { get; set; }
        public IEnumerable<int> Vertreter { get; set; }
        public int workflowTemplateID { get; set; }
        public string Text { get; set; }
    }
}
