/*
 * Read-only view of a user: a security key string and a user name.
 */
namespace NormeLin.Net.Users.Contract.Interfaces
{
    public interface IUser
    {
        string GlobalSecurityKey { get; }
        string UserName { get; }
    }
}
