/*
 * Two fixed negative user IDs, kept apart as named enum members.
 */
namespace NormeLin.Net.Users.Contract.Enums {
  public enum ReservedUserIDs {
    InternalProcessUserID = -876543211,
    SystemSupportUserID = -876543210
  }
}
