/*
 * Extension helpers that turn values into other forms: a colour into hex text, strings into
 * booleans or integer lists, and a setting list into one value by id. They also cut strings to a
 * length and test whether an access request matches a granted entry. Each helper is independent
 * and keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NormeLin.ApiModel.Access;
using NormeLin.ApiModel.Systems;
using ZenreRex.Core.Controls;
using ZenreRex.Core.SQL;
using Xamarin.Forms;

namespace ZenreRex.Core.Extensions
{
	public static class DataType
	{
		/// <summary>
		/// Scales each 0–1 channel to 0–255 and truncates it, leaving out alpha; (1, 0.5, 0) gives
		/// 255, 127, 0, so "FF7F00".
		/// </summary>
		public static string ToHex(this Color color)
		{
			return ((int)(color.R * 255)).ToString("X2") + ((int)(color.G * 255)).ToString("X2") + ((int)(color.B * 255)).ToString("X2");
		}

		public static string LimitLength(this string source, int maxLength)
		{
			if (source.Length <= maxLength)
				return source;
			return source.Substring(0, maxLength);
		}

		/// <summary>
		/// True only when an entry with the same Key exists and at least one of the six flags is
		/// set on both that entry and the request.
		/// </summary>
		public static bool IsAllowed(this List<AccessModel> accessList, AccessModel access)
		{
			AccessModel existing = accessList.Find(s => s.Key.Equals(access.Key));
			if (existing != null && (existing.Flag.Create && access.Flag.Create || existing.Flag.Delete && access.Flag.Delete
			|| existing.Flag.DetailView && access.Flag.DetailView || existing.Flag.Execute && access.Flag.Execute
			|| existing.Flag.ListView && access.Flag.ListView || existing.Flag.Modify && access.Flag.Modify))
				return true;
			return false;
		}

        /// <summary>
        /// Returns the first matching Value, or an empty string when no id matches.
        /// </summary>
        public static string GetSetting(this IEnumerable<ApplicationSetting> settings, int id)
        {

            foreach (ApplicationSetting item in settings)
            {
                if (item.ID == id)
                    return item.Value;
            }
            return "";
        }

		/// <summary>
		/// Any non-empty text other than "true" in any letter case gives false, not the default.
		/// </summary>
		public static bool ToBool(this string s, bool defaultBool = false)
		{
			if (!string.IsNullOrEmpty(s))
			{
				s = s.ToLower();
				return s == "true";
			}
			else
				return defaultBool;
		}

		/// <summary>
		/// "1;;2" gives [1, 2]. A single entry that is not an integer, as in "1;x", makes the whole
		/// result empty.
		/// </summary>
		public static List<int> ToIntList(this string s)
		{
			try
			{
				if (!string.IsNullOrEmpty(s))
				{
					return s.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();
				}
				else
					return new List<int>();
			}
			catch
			{
				return new List<int>();
			}
		}
	}
}
