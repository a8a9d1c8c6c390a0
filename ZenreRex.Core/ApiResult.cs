using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZenreRex.Core
{
    /// <summary>
    /// Outcome of an API call.
    /// </summary>
    public enum ApiStatusCode
    {
        Unknown,
        Ok,
        BadRequest,
        NotFound,
        ServiceUnavailable,
        TimeOut,
        Offline,
        ParamsMissing,
        DataFailure,
        ApiNotSupported,
        SetNewPasswort,
        ChangePassword
    }

    /// <summary>
    /// The API versions the client speaks; stored as int.
    /// </summary>
    public enum SUPPORTED_API
    {
        Unkonwn = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6
    }

    /// <summary>
    /// Result of an API call: the status, the server's messages and the body.
    /// </summary>
    public class ApiResult
    {
        public ApiResult() : this(ApiStatusCode.Unknown)
        {
        }

        public ApiResult(ApiStatusCode statusCode) : this(statusCode, new UIMessage[0])
        {
        }

        public ApiResult(ApiStatusCode statusCode, IEnumerable<UIMessage> message)
        {
            StatusCode = statusCode;
            Message = message;
        }

        public ApiStatusCode StatusCode { get; set; }
        public IEnumerable<UIMessage> Message { get; set; }
        public string Content { get; set; }
    }

    /// <summary>
    /// A message of the server for the user.
    /// </summary>
    public class UIMessage
    {
        public UIMessage()
        {
        }

        public UIMessage(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public override bool Equals(object obj) => obj is UIMessage other && other.Text == Text;

        public override int GetHashCode() => Text?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Branding of the server's start page.
    /// </summary>
    public class HomeModel
    {
        public string Manufacturer { get; set; }
        public JObject ThemeColors { get; set; }
    }
}
