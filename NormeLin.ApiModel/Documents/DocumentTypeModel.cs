/*
 * Describes a document type by numeric ID and text, with an optional NewCount.
 */
using System.Web;

namespace NormeLin.ApiModel.Documents
{
    public class DocumentTypeModel
    {
        public int ID { get; set; }

        public string Description { get; set; }

        public int? NewCount { get; set; }
    }
}
