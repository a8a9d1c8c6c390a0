/*
 * Bit flags for access rights: List 1, Details 2, Modify 4, Create 8, Delete 16, Execute 32. All
 * other members are named unions of these, so combined rights format under their composite names.
 */
using System;

namespace NormeLin.Net.Security.Contract.Enums
{
	[Flags]
	public enum RightsCode
	{
		Empty = 0,
		List = 1,
		Details = 1 << 1,
		/// <summary>
		/// Read is 3, both List and Details; CanDo and IsDenied reject it as a mixed code.
		/// </summary>
		Read = 1 << 1 | List, // Read
		/// <summary>
		/// Rights.Allowed adds Details to any value that contains Modify.
		/// </summary>
		Modify = 1 << 2, // , Modify -> Lesen -> Liste
		ListModify = Modify | List,
		DetailsModify = Modify | Details,
		ReadModify = Modify | Read,
		Create = 1 << 3, // , Create (hinzufügen)
		ListCreate = Create | List,
		DetailsCreate = Create | Details,
		ReadCreate = Create | Read,
		Write = Create | Modify,
		ListWrite = Create | Modify | List,
		DetailsWrite = Create | Modify | Details,
		ReadWrite = Create | Modify | Read,
		Delete = 1 << 4, // , Delete (löschen)
		ListDelete = Delete | List,
		DetailsDelete = Delete | Details,
		ReadDelete = Delete | Read,
		ModifyDelete = Delete | Modify,
		ListModifyDelete = Delete | Modify | List,
		DetailsModifyDelete = Delete | Modify | Details,
		ReadModifyDelete = Delete | Modify | Read,
		CreateDelete = Delete | Create,
		ListCreateDelete = Delete | Create | List,
		DetailsCreateDelete = Delete | Create | Details,
		ReadCreateDelete = Delete | Create | Read,
		/// <summary>
		/// WriteDelete is 28; Rights.CanChange is true when any of these bits is allowed and not
		/// denied.
		/// </summary>
		WriteDelete = Delete | Create | Modify,
		ListWriteDelete = Delete | Create | Modify | List,
		DetailsWriteDelete = Delete | Create | Modify | Details,
		ReadWriteDelete = Delete | Create | Modify | Read, // res Implizit Liste, Lesen, Verändern, Neu, Löschen
		Execute = 1 << 5,
		ListExecute = Execute | List,
		DetailsExecute = Execute | Details,
		ReadExecute = Execute | Read,
		ModifyExecute = Execute | Modify,
		ListModifyExecute = Execute | Modify | List,
		DetailsModifyExecute = Execute | Modify | Details,
		ReadModifyExecute = Execute | Modify | Read,
		CreateExecute = Execute | Create,
		ListCreateExecute = Execute | Create | List,
		DetailsCreateExecute = Execute | Create | Details,
		ReadCreateExecute = Execute | Create | Read,
		WriteExecute = Execute | Create | Modify,
		ListWriteExecute = Execute | Create | Modify | List,
		DetailsWriteExecute = Execute | Create | Modify | Details,
		ReadWriteExecute = Execute | Create | Modify | Read,
		DeleteExecute = Execute | Delete,
		ListDeleteExecute = Execute | Delete | List,
		DetailsDeleteExecute = Execute | Delete | Details,
		ReadDeleteExecute = Execute | Delete | Read,
		ModifyDeleteExecute = Execute | Delete | Modify,
		ListModifyDeleteExecute = Execute | Delete | Modify | List,
		DetailsModifyDeleteExecute = Execute | Delete | Modify | Details,
		ReadModifyDeleteExecute = Execute | Delete | Modify | Read,
		CreateDeleteExecute = Execute | Delete | Create,
		ListCreateDeleteExecute = Execute | Delete | Create | List,
		DetailsCreateDeleteExecute = Execute | Delete | Create | Details,
		ReadCreateDeleteExecute = Execute | Delete | Create | Read,
		/// <summary>
		/// AnyChanges is 60, every bit except List and Details.
		/// </summary>
		AnyChanges = Execute | Delete | Create | Modify, // Anything What change
		ListWriteDeleteExecute = Execute | Delete | Create | Modify | List,
		DetailsWriteDeleteExecute = Execute | Delete | Create | Modify | Details,
		/// <summary>
		/// FullAccess is 63, all six bits. HasFullAccess also requires that no bit at all is
		/// denied.
		/// </summary>
		FullAccess = Execute | Delete | Create | Modify | Read
	}
}
