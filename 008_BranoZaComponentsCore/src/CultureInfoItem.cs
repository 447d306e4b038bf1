using System.Globalization;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// A culture as a list item, shown by its native name.
    /// </summary>
    public class CultureInfoItem
    {
        public CultureInfoItem(CultureInfo cultureInfo)
        {
            CultureInfo = cultureInfo;
        }

        public CultureInfo CultureInfo { get; private set; }

        public override string ToString()
        {
            return CultureInfo.NativeName;
        }
    }
}
