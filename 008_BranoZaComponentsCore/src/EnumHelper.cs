using System;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// Typed wrapper over Enum.Parse.
    /// </summary>
    public static class EnumHelper<TEnum>
    {
        /// <summary>
        /// Accepts a member name or a number; anything else throws as Enum.Parse does.
        /// </summary>
        public static TEnum Parse(string value)
        {
            return (TEnum)Enum.Parse(typeof(TEnum), value);
        }
    }
}
