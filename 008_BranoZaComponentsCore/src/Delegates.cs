/*
 * Declares a parameterless callback and a two-argument comparison predicate.
 */
namespace BranoZa.Components.Core
{
    public delegate void Thunk();
    public delegate bool Equal<T, U>(T a, U b);
}
