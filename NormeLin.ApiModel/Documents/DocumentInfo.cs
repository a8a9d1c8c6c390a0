using System;
using System.Web;

namespace NormeLin.ApiModel.Documents
{
	/// <summary>
	/// Equality compares only ID, so two infos with different descriptions but the same ID are
	/// equal.
	/// </summary>
	public class DocumentInfo: IEquatable<DocumentInfo>
	{
        public int ID { get; set; }

        public string Description { get; set; }

        public int EmployeeID  { get; set; }

        public string EmployeeName { get; set; }

        public DateTime CreatedDate { get; set; }

        public int DocumentTypeID { get; set; }

        public int? ContextYear { get; set; }

        public int? ContextMonth { get; set; }

		/// <summary>
		/// Returns false for null, true for the same reference, otherwise compares IDs; the hash
		/// code and Equals(object) follow the ID as well.
		/// </summary>
		public bool Equals(DocumentInfo other)
		{
			if (other is null)
				return false;

			if (object.ReferenceEquals(this, other))
				return true;

			return this.ID == other.ID;
		}

		public override bool Equals(object obj) => Equals(obj as DocumentInfo);

		public override int GetHashCode() => ID.GetHashCode();
	}
}
