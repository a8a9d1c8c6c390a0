/*
 * Mutable implementation of IUser: both properties have public setters, while the interface
 * exposes only getters.
 */
using NormeLin.Net.Users.Contract.Interfaces;

namespace NormeLin.Net.Users.Contract.DataClasses
{
    public class FlyUser : IUser
    {
        public string GlobalSecurityKey
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }
    }
}
