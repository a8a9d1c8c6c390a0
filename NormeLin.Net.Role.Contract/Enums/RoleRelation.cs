/*
 * Kinds of relation to a role, with values spaced in steps of ten.
 */
namespace NormeLin.Net.Role.Contract.Enums
{
	public enum RoleRelation
	{
		Owner = 0,
		RecursiveApprover = 10,
		Substitute = 20
	}
}
