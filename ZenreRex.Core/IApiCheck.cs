using System;
using System.Threading.Tasks;
using ZenreRex.Core.Models.Authentication;

namespace ZenreRex.Core
{
    /// <summary>
    /// The calls made before an API version is known.
    /// </summary>
    public interface IApiCheck
    {
        void SetServer(ServerModel server);
        Task<ApiResult> CheckSecurity(bool secure);
        Task<ApiResult> CheckServer(bool useOffline);
        void GetBranding();
        Task<byte[]> GetAppLogo(bool fromCache = false);
        Task<DateTimeOffset> GetServerTime();
    }
}
