// Stand-in for Plugin.Permissions, which no package registry serves: the phone's permission
// dialog. The phone stand-in says which permissions the user grants when asked.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown, Camera, Location, Photos, Storage
    }

    public enum PermissionStatus
    {
        Unknown, Denied, Granted
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public class Permissions
    {
        readonly HashSet<Permission> _granted = new HashSet<Permission>();

        /// <summary>The permissions the user grants when the app asks for them.</summary>
        public HashSet<Permission> UserGrants { get; } = new HashSet<Permission>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(_granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Unknown);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            foreach (var permission in permissions.Where(UserGrants.Contains))
                _granted.Add(permission);
            return Task.FromResult(permissions.ToDictionary(p => p, p => _granted.Contains(p) ? PermissionStatus.Granted : PermissionStatus.Denied));
        }
    }

    public static class CrossPermissions
    {
        public static Permissions Current { get; } = new Permissions();
    }
}
