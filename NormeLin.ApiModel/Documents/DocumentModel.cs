/*
 * Carries one document entry for the API: a string ID, an optional workflow link, nullable
 * timestamps and a favorite flag.
 */
using System;
using System.Web;

namespace NormeLin.ApiModel.Documents
{
    public class DocumentModel
    {
        public string ID { get; set; }

        public int? WorkflowID { get; set; }

        public string Description { get; set; }

        public DateTime? CreatedDate { get; set; }

        public DateTime? ReadByEmployee { get; set; }

        public DateTime? ListByEmployee { get; set; }

        public bool IsFavorite { get; set; }
    }
}
