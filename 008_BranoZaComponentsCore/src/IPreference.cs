/*
 * A preference supplies a Setting, its panel and a sort order, and is comparable.
 */
using System;

namespace BranoZa.Components.Core
{
    public interface IPreference : IComparable<IPreference>
    {
        Setting Setting { get; }
        PreferencePanel PreferencePanel { get; }
        int PreferenceOrder { get; }
    }
}
