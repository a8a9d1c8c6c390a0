/*
 * Reads the operating system facts for the log header straight from the runtime on every access;
 * nothing is cached, so each property reflects the running process.
 */
using System;
using System.Runtime.InteropServices;

namespace NormeLin.Net.Logging
{
    /// <summary>
    /// The operating system the log header names.
    /// </summary>
    internal static class OSInfo
    {
        public static string Edition => RuntimeInformation.OSDescription;
        public static string Name => Environment.OSVersion.Platform.ToString();
        public static Version Version => Environment.OSVersion.Version;
        public static string ServicePack => Environment.OSVersion.ServicePack;
    }
}
