using System;

namespace BranoZa.IdentityModel
{
    public static class IdentityKey
    {
        public static string Create(Identity id)
        {
            var v1 = StringExtensions.PickLetterOrDigit(id.ModelName, 7);
            var v2 = StringExtensions.PickLetterOrDigit(id.SerialNumber, 7);
            var v3 = StringExtensions.PickLetterOrDigit(id.MachineName, 3);
            var v = v1 + v2 + v3;

            int n = 17 - v.Length;
            if (n > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    v += '%';
                }
            }

            var function = (byte)id.Function;
            byte publishId = 0xff;
            if (!byte.TryParse(id.PublishID, out publishId))
            {
                publishId = 0xff;
            }

            return Encode(v, function, publishId);
        }

        public static Identity Read(string s)
        {
            return Decode(s);
        }

        private static string Encode(string s, byte function, byte publishid)
        {
            var result = Key.Encode(s, function, publishid);
            return result;
        }

        private static Identity Decode(string s)
        {
            var result = Key.Decode(s);

            var dt = DateTime.SpecifyKind(DateTime.Parse(result["Creation"].ToString()), DateTimeKind.Utc);

            FunctionType method = ((object)result["Function"]).ToFunctionType();

            var s1 = (string)result["ID"];
            var s2 = s1.Substring(0, 7).Replace("%", string.Empty);
            var s3 = s1.Substring(7, 7).Replace("%", string.Empty);
            var s4 = s1.Substring(14, 3).Replace("%", string.Empty);

            var PublishID = result["PublishID"].ToString();

            return new Identity
            {
                Creation = dt,
                Function = method,
                ModelName = s2,
                SerialNumber = s3,
                MachineName = s4,
                PublishID = PublishID
            };
        }
    }
}
