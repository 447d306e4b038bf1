/*
 * Abstract base for content states; each subclass must implement its own Clone.
 */
using System;

namespace BranoZa.Components.Core
{
    public abstract class ContentStatus : ICloneable
    {
        public abstract object Clone();
    }
}
