/*
 * Turns language, region and software category values into display text by looking up a resource
 * key built from a fixed prefix plus the value's ToString() text.
 */
using System;
using System.Diagnostics;
using BranoZa.Common;
using BranoZa.Components.Core;

namespace BranoZa.Components.Common
{
	public class TranslationHelper
	{
		public static string Translate(Language language)
		{
			return GetString("Language_", language.ToString());
		}

		public static string Translate(BranoZaRegion region)
		{
			return GetString("Region_", region.ToString());
		}

        public static string Translate(BranoZa.Common.SoftwareCenter.SoftwareCategory category)
        {
            var ret = GetString("PluginInfoCategory_", category.ToString());
            // GetString yields an empty string for untranslated keys, so categories fall back to
            // their raw name.
            if (string.IsNullOrEmpty(ret))
            {
                ret = category.ToString();
            }

            return ret;
        }

		protected static string GetString(string prefix, string name)
		{
			var key = prefix + name;
			var ret = ResourceService.GetString(key);
			// Null or empty lookups are traced and become an empty string.
			if (String.IsNullOrEmpty(ret))
			{
				Trace.WriteLine(String.Format("{0} is not Translated.", key));
				ret = "";
			}
			return ret;
		}
	}
}
