/*
 * News categories numbered 0 (Media) to 6 (Misc); not flags, so one value names one category.
 */
using System.Xml.Serialization;

using BranoZa.Common;


namespace BranoZa.Common.HotNews
{
    public enum NewsCategoryCode
    {
        Media,
        Equipment,
        Tool,
        Software,
        Material,
        Education,
        Misc
    }
}
