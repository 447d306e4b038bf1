/*
 * Three size choices: Small, Normal and Large.
 */
namespace BranoZa.Components.Core
{
    public enum SizeType
    {
        Small,
        Normal,
        Large,
    }
}
