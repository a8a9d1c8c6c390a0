/*
 * Generic enum helpers over T: case-insensitive parsing, defined-name and defined-value checks,
 * and a pick of the last matching API version from a list of names.
 */
using System;

namespace ZenreRex.Core.Extensions
{
    public static class Enum<T>
    {
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static Boolean IsDefined(string name)
        {
            return Enum.IsDefined(typeof(T), name);
        }

        public static Boolean IsDefined(T value)
        {
            return Enum.IsDefined(typeof(T), value);
        }

        /// <summary>
        /// Reverses the caller's array in place and then walks it. The upper-cased name is checked
        /// against T, and the original name is parsed as SUPPORTED_API.
        /// </summary>
        public static SUPPORTED_API HighestMatching(string[] names)
        {
            Array.Reverse(names);
            foreach (string supported_Api in names)
            {
                if (IsDefined(supported_Api.ToUpper()))
                {
                    return ParseEnum<SUPPORTED_API>(supported_Api);
                }
            }
            return SUPPORTED_API.Unkonwn;
        }
    }
}
