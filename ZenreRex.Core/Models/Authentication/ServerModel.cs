/*
 * Holds one server's address parts and API version. The default constructor and Empty() give empty
 * strings, secure set to true and an Unkonwn version.
 */
using System;

namespace ZenreRex.Core.Models.Authentication
{
    public class ServerModel
    {
        public string Url { get; set; }
        public string EntryPoint { get; set; }
        public string Port { get; set; }
        public bool Secure { get; set; }
        public SUPPORTED_API ApiVersion {get;set;}

        /// <summary>
        /// Derived from Url text alone, case-insensitively, and independent of the Secure flag.
        /// </summary>
        public bool isHTTPs { get { return Url.ToLower().Contains("https"); } }

        public ServerModel() : this("", "", "", true)
        { }

        public ServerModel(string url, string entryPoint, string port, bool secure, SUPPORTED_API apiversion = SUPPORTED_API.Unkonwn)
        {
            Url = url;
            EntryPoint = entryPoint;
            Port = port;
            Secure = secure;
            ApiVersion = apiversion;
        }

        public override string ToString()
        { return String.Format("[Server: Url={0}, EntryPoint={1}, Port={2}, Secure={3}, ApiVersion={4}]", Url, EntryPoint, Port, Secure.ToString(), ApiVersion); }

        public static ServerModel Empty()
        { return new ServerModel(); }
    }
}
