using System;
using System.Collections;
using System.Collections.Generic;

namespace BranoZa.IdentityModel
{
    public static class LicenseKey
    {
        public static string Create(License license)
        {
            var packageName = license.PackageName.ToPackageID();
            var option1 = license.Options.IndexOf(0).ToOptionID();
            var option2 = license.Options.IndexOf(1).ToOptionID();
            var option3 = license.Options.IndexOf(2).ToOptionID();
            var option4 = license.Options.IndexOf(3).ToOptionID();
            var option5 = license.Options.IndexOf(4).ToOptionID();
            var status = license.Status.ToLicenseStatusID();
            var machineName = StringExtensions.PickLetterOrDigit(license.MachineName, 3);


            var s = packageName + option1 + option2 + option3 + option4 + option5 + status + machineName;
            int n = 17 - s.Length;
            if (n > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    s += '%';
                }
            }

            var key = Encode(s);

            return key;
        }

        public static Hashtable Read(string s)
        {
            var result = Decode(s);
            return result;
        }

        private static string Encode(string s)
        {
            var randm = new Random((int)(DateTime.Now.Ticks / 23));
            var publishid = (byte)randm.Next(0, 255);

            var result = Key.Encode(s, (byte)FunctionType.Activate, publishid);
            return result;
        }

        private static Hashtable Decode(string s)
        {
            var result = Key.Decode(s);
            var dt = DateTime.SpecifyKind(DateTime.Parse(result["Creation"].ToString()), DateTimeKind.Utc);

            var s1 = (string)result["ID"];

            string package = null;
            string[] options = null;
            string status = null;
            string machineName = null;

            try
            {
                var id = s1;
                if (id != null && id.Length >= 7)
                {
                    var RvwPackage = id.Substring(0, 1).ToPackage();
                    if (RvwPackage != RvwPackage.None)
                        package = RvwPackage.ToString();

                    List<string> pp = new List<string>();
                    for (int i = 1; i < 6; i++)
                    {
                        var RvwOption = id.Substring(i, 1).ToOption();
                        if (RvwOption != RvwOption.None)
                            pp.Add(RvwOption.ToString());
                    }
                    options = pp.ToArray();

                    status = id.Substring(6, 1).ToLicenseStatus();
                    var l = id.Length - 7;
                    machineName = id.Substring(7, l).Replace("%", string.Empty);
                }
            }
            catch (Exception)
            {
            }

            var license = new License
            {
                Creation = dt,
                PackageName = package,
                Options = options,
                Status = status,
                MachineName = machineName,
            };
            var pid1 = result["PublishID"].ToString();

            return new Hashtable
            {
                { "PublishID", pid1 },
                { "License", license },
            };
        }
    }
}
