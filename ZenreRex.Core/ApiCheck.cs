using FreshMvvm;
using NormeLin.ApiModel.Common;
using NormeLin.Net.Common.Contract.Enums;

using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;

using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZenreRex.Core
{
    /// <summary>
    /// Wraps the endpoints used before an API version is known: the security check, version
    /// negotiation, branding, the logo and server time.
    /// </summary>
    public class ApiCheck : BaseApi, IApiCheck
    {
        private const string API_GET_SECURITY = "security";
        private const string API_GET_VERSION = "version";
        private const string API_GET_BRANDING = "home";
        private const string API_GET_BRANDING_LOGO = "home/logo/{param}";

        public async Task<ApiResult> CheckSecurity(bool secure)
        {
            // The result is returned whatever its content; the parse below only decides whether
            // messages are attached.
            var res = await CallApi(API_GET_SECURITY, HttpMethod.Get, "?secure=" + secure, null, false, false, true, null);

            try
            {
                // A body that does not parse as a list of UIMessage lands in the catch and the
                // call keeps its own status.
                var uiMessages = deserialize<System.Collections.Generic.List<UIMessage>>(res.Content);
                if (uiMessages != null && uiMessages.Count > 0)
                {
                    // Distinct drops duplicate messages before they reach the caller.
                    res.Message = uiMessages.Distinct();
                }
            }
            catch (Exception)
            {
                // A body without messages (e.g. a technical page of the web server) adds none; a
                // failed check stays failed.
            }

            return res;
        }

        /// <summary>
        /// Checks the API-version the endpoint supports and moreover adds a corresponding API-interface to the FreshMVVM IoC-container
        /// </summary>
        /// <param name="useOffline">If it is <c>true</c> the connection will not be checked. However, the corresponding API-interface
        /// will still be added</param>
        /// <returns></returns>
        public async Task<ApiResult> CheckServer(bool useOffline)
        {
            var res = new ApiResult(ApiStatusCode.ParamsMissing);

            // Without a URL and port nothing can be called, so the current API is reset and the
            // ParamsMissing result goes back unchanged.
            if (_server.Url == "" || _server.Port == "")
            {
                SimpleStorage.CurrentApi = SUPPORTED_API.Unkonwn;
                return res;
            }
            // Reset first so a failed negotiation never leaves the previous version on the server
            // object.
            _server.ApiVersion = SUPPORTED_API.Unkonwn;
            // Offline mode skips the network and registers a client for the version already held
            // in SimpleStorage.CurrentApi.
            if (!useOffline)
            {
                //throws no exceptions, all is handled inside the function
                res = await CallApi(API_GET_VERSION, HttpMethod.Get, "", null, false, false, true, null);
                if (res.StatusCode == ApiStatusCode.Ok)
                {
                    //API-version worked, look up the highest version that is supported by server and client
                    try
                    {
                        // Picks the highest SUPPORTED_API value also listed in the server's reply;
                        // Unkonwn means no overlap.
                        var highestApiVersion = Extensions.Enum<SUPPORTED_API>.HighestMatching(deserialize<string[]>(res.Content));
                        if (highestApiVersion == SUPPORTED_API.Unkonwn)
                        {
                            res.StatusCode = ApiStatusCode.ApiNotSupported;
                        }
                        else
                        {
                            // Server and version are stored only after a match, so registration
                            // below uses the freshly negotiated values.
                            _server.ApiVersion = highestApiVersion;
                            SimpleStorage.CurrentServer = _server;
                            SimpleStorage.CurrentApi = _server.ApiVersion;
                        }
                    }
                    catch (Exception)
                    {
                        // An unreadable version list is reported as a data failure, not as a
                        // missing version.
                        res.StatusCode = ApiStatusCode.DataFailure;
                    }
                }
            }

            // When negotiation fails while online, the version still in SimpleStorage is
            // registered anyway.
            if (SimpleStorage.CurrentApi != SUPPORTED_API.Unkonwn)
            {
                // A version without a case here registers nothing new, and the Resolve below
                // returns whatever IApi was registered before.
                switch (SimpleStorage.CurrentApi)
                {
                    case SUPPORTED_API.V2:
                        FreshIOC
                            .Container
                            .Register<IApi, ApiV2>();
                        break;
                    case SUPPORTED_API.V3:
                        FreshIOC
                            .Container
                            .Register<IApi, ApiV3>();
                        break;
                    case SUPPORTED_API.V4:
                        FreshIOC
                            .Container
                            .Register<IApi, ApiV4>();
                        break;
                    case SUPPORTED_API.V5:
                        FreshIOC
                            .Container
                            .Register<IApi, ApiV5>();
                        break;
                    case SUPPORTED_API.V6:
                        FreshIOC
                            .Container
                            .Register<IApi, ApiV6>();
                        break;

                }
                // The resolved client gets the stored server, which stays unchanged when
                // negotiation failed.
                FreshIOC
                    .Container
                    .Resolve<IApi>()
                    .SetServer(SimpleStorage.CurrentServer);
            }

            return res;
        }

        /// <summary>
        /// Fire-and-forget: callers cannot await this, and a failed call leaves AppManufacturer
        /// untouched.
        /// </summary>
        public async void GetBranding()
        {
            var result = await CallApi(API_GET_BRANDING, HttpMethod.Get, "", null, false, false, false, null);

            if (result.StatusCode == ApiStatusCode.Ok)
            {
                var homeModel = deserialize<HomeModel[]>(result.Content);
                // Only the first entry's manufacturer is used; an empty array changes nothing.
                if (homeModel.Length > 0)
                {
                    SimpleStorage.AppManufacturer = homeModel[0].Manufacturer;
                }
            }
        }

        public async Task<byte[]> GetAppLogo(bool fromCache = false)
        {
            // The logo id comes from the DeviceImage value's name; the 30-second span is passed to
            // GetImage along with the cache flag.
            return await GetImage(API_GET_BRANDING_LOGO, ClientsBlob.DeviceImage.ToString(), "", fromCache, true, new TimeSpan(0, 0, 30));
        }

        public async Task<DateTimeOffset> GetServerTime()
        {
            var res = await CallApi("Home/System/DateTimeLocal", HttpMethod.Get, "", null, false, false, false, null);

            if (res.StatusCode == ApiStatusCode.Ok)
            {
                var time = deserialize<DateTimeOffset>(res.Content);
                SimpleStorage.ServerDateTime = time;

                return time;
            }

            // MinValue marks failure; SimpleStorage.ServerDateTime is only updated on success.
            return DateTimeOffset.MinValue;
        }
    }
}
