/*
 * Contract for finding users and logging them in, reporting success as a bool with an out IUser;
 * two members take an optional transaction that defaults to null.
 */
using NormeLin.Net.Users.Contract.DataClasses;

namespace NormeLin.Net.Users.Contract.Interfaces
{
    public interface IUserFactory
    {
        bool TryGetUser(string identityName, out IUser user, System.Data.IDbTransaction transaction = null);
        string GetUserPasswortChangeToken(IdData employeeID, System.Data.IDbTransaction transaction = null);
        bool TryLogin(string name, string password, out IUser user);
        bool TryLogin(int ticket, out IUser user);
    }
}
