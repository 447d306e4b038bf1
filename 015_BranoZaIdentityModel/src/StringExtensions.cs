using System;
using System.Collections.Generic;
using System.Linq;

namespace BranoZa.IdentityModel
{
    public static class StringExtensions
    {
        public static string PickLetterOrDigit(this string s, int length)
        {
            var cs = new List<char>();

            if (!string.IsNullOrEmpty(s))
            {
                var rs = s.ToCharArray();
                int l = 0;
                foreach (var r in rs)
                {
                    if (r == '-')
                    {
                        l++;
                        cs.Add(r);
                    }

                    if (char.IsNumber(r))
                    {
                        l++;
                        cs.Add(r);
                    }

                    if ('a' <= r && r <= 'z')
                    {
                        l++;
                        cs.Add(r);
                    }

                    if ('A' <= r && r <= 'Z')
                    {
                        l++;
                        cs.Add(r);
                    }

                    if (l > length - 1)
                        break;
                }
            }

            var n = length - cs.Count;
            if (n > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    cs.Add('%');
                }
            }

            return new string(cs.ToArray());
        }
    }

    static class Extensions
    {
        internal static FunctionType ToFunctionType(this object o)
        {
            var result = FunctionType.Unknown;
            try
            {
                result = (FunctionType)Convert.ToByte(o);
            }
            catch (Exception)
            {
            }

            return result;
        }

        internal static byte ToByte(this string s)
        {
            byte value = 0x23; //存在しない値
            try
            {
                value = Convert.ToByte(s);
            }
            catch (Exception)
            {
            }

            return value;
        }

        internal static string ToLicenseStatusID(this string status)
        {
            if (string.Compare(status, "Active", true) == 0)
                return "1";

            if (string.Compare(status, "Inactive", true) == 0)
                return "2";

            return "0";
        }

        internal static string ToLicenseStatus(this string id)
        {
            if (id == "1")
                return "Active";

            if (id == "2")
                return "Inactive";

            return null;
        }

        internal static string IndexOf(this string[] ss, int index)
        {
            if (ss == null)
                return null;

            if (ss.Length <= index)
                return null;

            return ss[index];
        }
        internal static string ToPackageID(this string package)
        {
            if (string.Compare(package, "Basic", true) == 0)
            {
                return ((byte)1).ToString();
            }
            else if (string.Compare(package, "Sign", true) == 0)
            {
                return ((byte)2).ToString();
            }
            else if (string.Compare(package, "UV", true) == 0)
            {
                return ((byte)3).ToString();
            }
            else if (string.Compare(package, "Textile", true) == 0)
            {
                return ((byte)4).ToString();
            }

            return ((byte)0).ToString();
        }

        internal static RvwPackage ToPackage(this string id)
        {
            var result = RvwPackage.None;
            byte i = 0;
            if (byte.TryParse(id, out i))
            {
                try
                {
                    result = (RvwPackage)i;
                }
                catch (Exception)
                {
                    result = RvwPackage.None;
                }
            }

            return result;
        }
        internal static string ToOptionID(this string option)
        {
            if (string.Compare(option, "ClipDivision", true) == 0)
            {
                return ((byte)1).ToString();
            }
            else if (string.Compare(option, "VDP", true) == 0)
            {
                return ((byte)2).ToString();
            }
            else if (string.Compare(option, "StepRepeat", true) == 0)
            {
                return ((byte)3).ToString();
            }
            else if (string.Compare(option, "Nesting", true) == 0)
            {
                return ((byte)4).ToString();
            }
            else if (string.Compare(option, "Composing", true) == 0)
            {
                return ((byte)5).ToString();
            }
            else if (string.Compare(option, "SpotColorImport", true) == 0)
            {
                return ((byte)6).ToString();
            }
            else if (string.Compare(option, "ServerSupport", true) == 0)
            {
                return ((byte)7).ToString();
            }
            else if (string.Compare(option, "TextureLibrary", true) == 0)
            {
                return ((byte)8).ToString();
            }
            else if (string.Compare(option, "MetallicTextureLibrary", true) == 0)
            {
                return ((byte)9).ToString();
            }
            else if (string.Compare(option, "SpoolerExtension", true) == 0)
            {
                return ((byte)10).ToString();
            }

            return ((byte)0).ToString();
        }

        internal static RvwOption ToOption(this string id)
        {
            var result = RvwOption.None;

            byte i = 0;
            if (byte.TryParse(id, out i))
            {
                try
                {
                    result = (RvwOption)i;
                }
                catch (Exception)
                {
                    result = RvwOption.None;
                }
            }

            return result;
        }
    }
}
