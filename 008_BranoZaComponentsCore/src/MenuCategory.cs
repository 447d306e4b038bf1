/*
 * Menu categories, each a distinct number from 0 for Top to 6 for Context.
 */
using System;

namespace BranoZa.Components.Core
{
    [Flags]
    public enum MenuCategory
    {
        Top        = 0,
        File       = 1,
        Edit       = 2,
        View       = 3,
        Tool       = 4,
        Help       = 5,
        Context    = 6,
    }
}
