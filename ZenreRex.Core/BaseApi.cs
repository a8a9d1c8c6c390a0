/*
 * Sends every API request over one shared HttpClient and turns every outcome into an ApiResult
 * instead of an exception. CallApi first chooses between the offline cache and the network, then
 * builds the URL from the ServerModel, attaches the bearer token and the version header, maps the
 * response status, and stores cacheable successes in OfflineCacheModel. GetImage keeps a separate
 * byte cache on top of CallApi. The token is static, so all instances share one login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using Plugin.Connectivity;
using ZenreRex.Core.Models.Authentication;
using ZenreRex.Core.Resx;
using ZenreRex.Core.SQL;
using ZenreRex.Core.SQL.Models;

namespace ZenreRex.Core
{
    /// <summary>
    /// The HTTP layer: builds the URL from the server, sends the token, maps every outcome to an
    /// ApiStatusCode and throws no exceptions. In offline mode or without a connection, cacheable
    /// calls are answered from the offline cache, which they fill while UseOfflineCache is on.
    /// </summary>
    public abstract class BaseApi
    {
        protected ServerModel _server = ServerModel.Empty();
        /// <summary>
        /// Static, so a token set by Login on one instance is sent by every instance.
        /// </summary>
        protected static string _token;
        /// <summary>
        /// The client itself never times out; each call's limit comes only from the cancellation
        /// token in CallApi.
        /// </summary>
        static readonly HttpClient Client = new HttpClient(new NativeMessageHandler()) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public bool UseOfflineCache { get; set; }

        public void SetServer(ServerModel server)
        {
            _server = server;
        }

        protected static bool IsOffline => SimpleStorage.OfflineModus || !CrossConnectivity.Current.IsConnected;

        string Url(string route, string param)
        {
            // Example: Url u, Port 443, EntryPoint "/api/", route "status" and param "?x=1" give
            // "u:443/api/status?x=1".
            var entryPoint = (_server.EntryPoint ?? "").Trim('/');
            return $"{_server.Url}:{_server.Port}/{entryPoint}/{route}{param}";
        }

        /// <summary>
        /// Calls the route; authorized sends the token, cacheable lets the offline cache answer and
        /// keep the answer, withoutVersion leaves out the negotiated version (for the calls made
        /// before it is known). A null timeout is SimpleStorage.API_TIMEOUT.
        /// </summary>
        protected async Task<ApiResult> CallApi(string route, HttpMethod method, string param, object body, bool authorized, bool cacheable, bool withoutVersion, TimeSpan? timeout)
        {
            // Method, route and query together form the key, e.g. "GET status?unit=A", so the same
            // route with other parameters is cached separately; the offline read and the later
            // store use the same key.
            string cacheKey = method + " " + route + param;
            // Offline, a cacheable call never touches the network: it returns the stored body as
            // Ok, or Offline with a no-connection message when nothing was stored.
            if (cacheable && IsOffline)
            {
                var cached = await OfflineCacheModel.Find(cacheKey);
                return cached == null
                    ? new ApiResult(ApiStatusCode.Offline, new[] { new UIMessage(AppResources.ERROR_NO_DATA_CONNECTION) })
                    : new ApiResult(ApiStatusCode.Ok) { Content = cached.Value };
            }
            // Without a server address or port no URL can be built, so ParamsMissing is returned
            // before any network call.
            if (string.IsNullOrEmpty(_server?.Url) || string.IsNullOrEmpty(_server.Port))
                return new ApiResult(ApiStatusCode.ParamsMissing);

            try
            {
                using (var request = new HttpRequestMessage(method, Url(route, param)))
                using (var cancel = new System.Threading.CancellationTokenSource(timeout ?? SimpleStorage.API_TIMEOUT))
                {
                    if (body != null)
                        request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                    if (authorized && _token != null)
                        request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _token);
                    if (!withoutVersion)
                        request.Headers.Add("X-Api-Version", _server.ApiVersion.ToString());
                    using (var response = await Client.SendAsync(request, cancel.Token))
                    {
                        var result = new ApiResult(StatusOf(response)) { Content = await response.Content.ReadAsStringAsync() };
                        // For a failure the body is tried as a list of UIMessage; if it has
                        // another shape or reads as null, the existing Message stays.
                        if (result.StatusCode != ApiStatusCode.Ok)
                        {
                            try { result.Message = deserialize<List<UIMessage>>(result.Content) ?? result.Message; }
                            catch (Exception) { }
                        }
                        else if (cacheable && UseOfflineCache)
                        {
                            // Only successful cacheable answers are stored, and only while
                            // UseOfflineCache is on; an existing entry is updated in place, so
                            // each key keeps one row with the latest body and time.
                            var cached = await OfflineCacheModel.Find(cacheKey);
                            if (cached == null)
                                await new OfflineCacheModel(DateTime.Now, cacheKey, result.Content).Insert();
                            else
                            {
                                cached.CacheDate = DateTime.Now;
                                cached.Value = result.Content;
                                await cached.Update();
                            }
                        }
                        return result;
                    }
                }
            }
            catch (Exception)
            {
                // No answer in time, or none at all: the server can't be reached.
                return new ApiResult(ApiStatusCode.TimeOut, new[] { new UIMessage(AppResources.PROBLEM_WITH_SERVER) });
            }
        }

        /// <summary>
        /// The server's X-ApiStatus header wins when it names an ApiStatusCode; otherwise the HTTP
        /// status is mapped, and codes not listed, such as 401 or 500, become BadRequest.
        /// </summary>
        static ApiStatusCode StatusOf(HttpResponseMessage response)
        {
            if (response.Headers.TryGetValues("X-ApiStatus", out var values)
                && Enum.TryParse(values.First(), out ApiStatusCode status))
                return status;
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                case HttpStatusCode.Created:
                case HttpStatusCode.NoContent:
                    return ApiStatusCode.Ok;
                case HttpStatusCode.NotFound:
                    return ApiStatusCode.NotFound;
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.GatewayTimeout:
                    return ApiStatusCode.TimeOut;
                case HttpStatusCode.ServiceUnavailable:
                    return ApiStatusCode.ServiceUnavailable;
                case HttpStatusCode.NotImplemented:
                    return ApiStatusCode.ApiNotSupported;
                default:
                    return ApiStatusCode.BadRequest;
            }
        }

        /// <summary>
        /// Loads an image; fromCache answers from the image cache where it holds one, saveToCache
        /// keeps what the server sends. Null where there is none.
        /// </summary>
        protected async Task<byte[]> GetImage(string route, string param, string query, bool fromCache, bool saveToCache, TimeSpan timeout)
        {
            // The key keeps the query, so a changed "?t=" timestamp on a user image makes a new
            // cache entry.
            string key = route.Replace("{param}", param) + query;
            var cached = await CacheModel.FindAsync(key);
            // Read as (fromCache and an image is cached) or IsOffline: offline always answers from
            // the cache, even when fromCache is false, and gives null when nothing is cached.
            if (fromCache && cached?.bValue != null || IsOffline)
                return cached?.bValue;
            var result = await CallApi(route.Replace("{param}", param), HttpMethod.Get, query, null, true, false, false, timeout);
            // A failed or empty answer falls back to the stored bytes, so a failed refresh still
            // returns the last image, or null.
            if (result.StatusCode != ApiStatusCode.Ok || string.IsNullOrEmpty(result.Content))
                return cached?.bValue;
            // The image arrives as a JSON string of Base64 text and is decoded here to raw bytes.
            var bytes = Convert.FromBase64String(deserialize<string>(result.Content));
            if (saveToCache)
            {
                if (cached == null)
                    await new CacheModel(DateTime.Now, key, bytes).Insert();
                else
                {
                    cached.CacheDate = DateTime.Now;
                    cached.bValue = bytes;
                    await cached.Update();
                }
            }
            return bytes;
        }

        /// <summary>
        /// Throws on malformed JSON; Call and Login catch that and turn it into DataFailure.
        /// </summary>
        protected T deserialize<T>(string content)
        {
            return JsonConvert.DeserializeObject<T>(content);
        }
    }
}
