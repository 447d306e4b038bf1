using System;

namespace BranoZa.IdentityModel
{
    /// <summary>
    /// Represents an unique ID for a device.
    /// </summary>
    public class License
    {
        public string ID { get; set; }
        public DateTime Creation { get; set; }
        public string BrivaVoId { get; set; }
        public string Status { get; set; }
        public string GSN { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string CpuId { get; set; }
        public string MacAddress { get; set; }
        public string MachineName { get; set; }
        public string PackageName { get; set; }
        public string[] Options { get; set; } = null;

        public static bool operator ==(License x, License y)
        {
            // ReferenceEquals avoids calling this operator again. Two nulls are equal, and one
            // null against a licence is not.
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            return x.Equals(y);
        }

        public static bool operator !=(License x, License y)
        {
            return !(x == y);
        }

        public override bool Equals(object obj)
        {
            License l = obj as License;

            if (l == null) return false;

            return Equals(l);
        }

        public bool Equals(License l)
        {
            // If parameter is null, return false.
            if (l == null)
                return false;

            if (Creation != l.Creation)
                return false;

            // Null and an empty array count as different. Elements are compared in order, so the
            // same options in another order are not equal.
            if (Options == null)
            {
                if (l.Options != null)
                    return false;
            }
            else
            {
                if (l.Options == null)
                    return false;
                if (Options.Length != l.Options.Length)
                    return false;

                for (int i = 0; i < Options.Length; i++)
                {
                    if (Options[i] != l.Options[i])
                        return false;
                }
            }

            // ID and GSN take no part in equality.
            return this.BrivaVoId == l.BrivaVoId &&
                this.Status == l.Status &&
                this.ModelName == l.ModelName &&
                this.SerialNumber == l.SerialNumber &&
                this.CpuId == l.CpuId &&
                this.MacAddress == l.MacAddress &&
                this.MachineName == l.MachineName &&
                this.PackageName == l.PackageName;
        }

        public override int GetHashCode()
        {
            // Only Creation feeds the hash. Equals compares Creation, so equal licences always
            // hash alike.
            return Creation.GetHashCode();
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // DeclaredOnly lists only properties declared on the runtime type. Each is written as
            // a "name<tab>value" line, with null shown as "null".
            foreach (System.Reflection.PropertyInfo pi in this.GetType().GetProperties(
               System.Reflection.BindingFlags.DeclaredOnly |
               System.Reflection.BindingFlags.Public |
               System.Reflection.BindingFlags.Instance))
            {
                object propertyValue = pi.GetValue(this, null);
                sb.AppendLine(string.Format("{0}\t{1}", pi.Name, propertyValue == null ? "null" : propertyValue.ToString()));
            }

            return sb.ToString();
        }
    }
}
