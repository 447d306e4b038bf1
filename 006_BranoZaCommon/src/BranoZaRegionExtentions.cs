/*
 * Folds a list of BranoZaRegion flags into one uint with bitwise OR; a null or empty list yields
 * 0, and duplicate entries change nothing.
 */
using System.Collections.Generic;

namespace BranoZa.Common
{
    public static class BranoZaRegionExtentions
    {
        public static uint ToFlag(this List<BranoZaRegion> list)
        {
            if (list == null)
            {
                return 0;
            }
            BranoZaRegion result = (BranoZaRegion)0;
            foreach (var v in list)
            {
                result |= v;
            }
            return (uint)result;
        }
    }
}
