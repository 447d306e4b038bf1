/*
 * Converts between a list of NewsCategory values and their bitwise OR as a UInt32 flag.
 */
using System;
using System.Collections.Generic;

namespace BranoZa.Common.News
{
    public static class NewsCategoryExtentions
    {
        /// <summary>
        /// A null or empty list gives 0, and duplicates do not change the result, so values 1, 4
        /// and 4 give 5.
        /// </summary>
        public static UInt32 ToFlag(this List<NewsCategory> categoryList)
        {
            if (categoryList == null)
            {
                return (UInt32)0;
            }

            NewsCategory flag = (NewsCategory)(UInt32)0;
            foreach (var category in categoryList)
            {
                flag |= category;
            }
            return (UInt32)flag;
        }

        public static List<NewsCategory> ToList(this NewsCategory categoryFlag)
        {
            List<NewsCategory> list = new List<NewsCategory>();
            UInt32 flag = (UInt32)categoryFlag;
            // Adds each defined value that shares any bit with the flag, in Enum.GetValues order;
            // undefined bits are dropped and a defined zero value is never added. The unboxing
            // casts need NewsCategory's underlying type to be UInt32, or they throw
            // InvalidCastException.
            foreach (var value in Enum.GetValues(typeof(NewsCategory)))
            {
                if ((flag & (UInt32)value) != 0)
                {
                    var category = (NewsCategory)Enum.ToObject(typeof(NewsCategory), (UInt32)value);
                    list.Add(category);
                }
            }

            return list;
        }
    }
}
